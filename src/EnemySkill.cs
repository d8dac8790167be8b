/*
 * Base for enemy skills: EnemyType picks one at random and calls Skill.
 */
using UnityEngine;

abstract public class EnemySkill : MonoBehaviour {

    abstract public void Skill();
}
