/*
 * Empty EnemyType subclass that needs an Enemy component beside it.
 */
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class EnemyMimic : EnemyType
{

}
