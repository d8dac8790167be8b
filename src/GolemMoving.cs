/*
 * Empty EnemyMoving subclass that needs an Enemy component beside it.
 */
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class GolemMoving : EnemyMoving
{

}
