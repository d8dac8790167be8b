/*
 * Goblin movement; it adds nothing to EnemyMoving.
 */
using UnityEngine;

public class GoblinMoving : EnemyMoving {


}
