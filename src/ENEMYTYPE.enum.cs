// The twenty monsters, four tiers of each kind, in EnemyManager.SpawnEnemy's order.
public enum ENEMYTYPE
{
    SLIME_1,
    SLIME_2,
    SLIME_3,
    SLIME_4,
    GOLEM_1,
    GOLEM_2,
    GOLEM_3,
    GOLEM_4,
    MIMIC_1,
    MIMIC_2,
    MIMIC_3,
    MIMIC_4,
    SKELETON_1,
    SKELETON_2,
    SKELETON_3,
    SKELETON_4,
    GOBLIN_1,
    GOBLIN_2,
    GOBLIN_3,
    GOBLIN_4
}
