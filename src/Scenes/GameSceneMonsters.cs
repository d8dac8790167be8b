// The game scene's monster prefabs: one per ENEMYTYPE, four tiers of each kind, a higher tier casting more of its
// kind's skills; and the prefabs and pools those skills ask for.
using System;
using UnityEngine;
using static GameSceneHeroes;
using static SceneKit;

/// <summary>
/// The static fields hold templates that several kinds share. Build fills them before the tier
/// loop, because Wire reads them.
/// </summary>
public static class GameSceneMonsters
{
    // Each kind: its EnemyType, its mover, and its skills in the order the tiers add them (tier t casts the first t + 1).
    static readonly (string name, Type type, Type mover, Type[] skills)[] kinds =
    {
        ("Slime", typeof(EnemySlime), typeof(SlimeMoving), new[] { typeof(SlimeFire), typeof(SlimeRadialFire), typeof(SlimeSpawnMini), typeof(SlimeSpawnHpMucus) }),
        ("Golem", typeof(EnemyGolem), typeof(GolemMoving), new[] { typeof(GolemRadialFire), typeof(GolemShockWave), typeof(GolemCharge), typeof(GolemDefence) }),
        ("Mimic", typeof(EnemyMimic), typeof(MimicMoving), new[] { typeof(MimicCharge), typeof(MimicInvincible), typeof(MimicJunkOpen), typeof(MimicAlterEgo) }),
        ("Skeleton", typeof(EnemySkeleton), typeof(EnemyMoving), new[] { typeof(SkeletonThrowSward), typeof(SkeletonCharge), typeof(SkeletonShield), typeof(SkeletonSpawnMini) }),
        ("Goblin", typeof(EnemyGoblin), typeof(GoblinMoving), new[] { typeof(GoblinThorwRock), typeof(GoblinThorwBomb), typeof(GoblinRocket), typeof(GoblinGold) }),
    };

    static Transform root;
    static GameObject charge, slimeMini, skeletonMini, alterEgo, golemDefence, skeletonShield, junkSpawner;

    public static void Build(Transform prefabRoot, EnemyManager enemies, ObjectPoolManager pools)
    {
        root = prefabRoot;
        // A single charge template serves the golem, mimic and skeleton charge skills alike.
        charge = Shot("Charge", typeof(EnemyCharge));
        // Both minis have hpMax 3 and an EnemySpawn whose spawnType is SizeUp.
        slimeMini = Monster("SlimeMini", 3, typeof(EnemySlime_mini), typeof(SlimeMoving), typeof(EnemySpawn));
        skeletonMini = Monster("SkeletonMini", 3, typeof(EnemySkeleton_mini), typeof(EnemyMoving), typeof(EnemySpawn));
        slimeMini.GetComponent<EnemySpawn>().spawnType = skeletonMini.GetComponent<EnemySpawn>().spawnType = SPAWNTYPE.SizeUp;
        // The alter ego gets hp 3 but no mover and no EnemySpawn.
        alterEgo = Monster("MimicAlterEgo", 3, typeof(MimicAlterEgoObject));
        golemDefence = Obj("GolemDefence", root, typeof(GolemDefenceSkill));
        skeletonShield = Obj("SkeletonShield", root, typeof(CircleCollider2D), typeof(SkeletonShieldSkill));
        junkSpawner = Obj("JunkSpawner", root, typeof(MimicJunkSpawner));
        junkSpawner.GetComponent<MimicJunkSpawner>().junkSrc = new[] { Shot("Junk", typeof(ShootObject)) };

        foreach (var k in kinds)
            for (int tier = 1; tier <= 4; tier++)
            {
                // Tier monsters pass hp 0, so Monster leaves hpMax unset. The name is the kind
                // plus the tier, for example "Slime_3".
                GameObject go = Monster(k.name + "_" + tier, 0, k.type, k.mover, typeof(EnemySpawn));
                // Tier t adds skills 0 through t, capped by the list length. Tier 1 adds the first
                // two skills and tier 2 the first three. Tiers 3 and 4 both add all four, since i
                // < 4 stops the loop at index 3; Wire then tells those two apart by tier.
                for (int i = 0; i <= tier && i < k.skills.Length; i++) go.AddComponent(k.skills[i]);
                Wire(go, tier);
                // The monster is written to the EnemyManager field whose name matches the object
                // name, for example Goblin_1.
                Set(enemies, go.name, go);
            }

        Transform p = pools.transform;
        GameObject mucus = Shot("SlimeMucus", typeof(SlimeMucusBall), 10f);
        for (int i = 1; i <= 4; i++) Obj("Mucus" + i, mucus.transform); // SetMucus(slimeNumber) shows child slimeNumber
        Pool(p, "SlimeMucus", mucus);
        Pool(p, "GolemRock", Shot("GolemRock", typeof(GolemRockBall), 20f));
        Pool(p, "SkeletonSward", Shot("SkeletonSward", typeof(SkeletonSwardBall), 15f));
        Pool(p, "GoblinBomb", Shot("GoblinBomb", typeof(EnemyBall), 15f));
        // The rock pool takes its name from the rockName of Goblin_1's GoblinThorwRock. Every
        // goblin tier has that skill, since even tier 1 adds skills 0 and 1.
        Pool(p, enemies.Goblin_1.GetComponent<GoblinThorwRock>().rockName, Shot("GoblinRock", typeof(EnemyBall), 10f));
        GameObject rocket = Obj("GoblinRocket", root, typeof(GoblinRocketObj));
        rocket.GetComponent<GoblinRocketObj>().rocketAttackSrc = Shot("GoblinRocketAttack", typeof(EnemyGoblinBombAttack));
        Pool(p, "GoblinRocket", rocket);
        // GDO is a plain object with a circle collider. It is not made a trigger.
        Pool(p, "GDO", Obj("GDO", root, typeof(CircleCollider2D)));
        Pool(p, "GoldGoblin", Obj("GoldGoblin", root, typeof(BoxCollider2D), typeof(GoldGoblinObject)));
        Pool(p, "BrainHpMucus", HpMucus("BrainHpMucus"));
        Pool(p, "CandleHpMucus", HpMucus("CandleHpMucus"));
    }

    // A monster: tagged collider on a kinematic body (so contacts happen), Enemy, EnemyHealth (hp > 0 where no
    // spawner sets it), the given scripts, and a "Model" with the Animator and the body renderer EnemySpawn shows.
    static GameObject Monster(string name, int hp, params Type[] scripts)
    {
        GameObject go = Obj(name, root, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Enemy), typeof(EnemyHealth));
        go.tag = "Enemy";
        go.GetComponent<Rigidbody2D>().isKinematic = true;
        go.GetComponent<Enemy>().collider2Ds = go.GetComponents<Collider2D>();
        // The cast makes the value a float before it goes to the field-by-name setter.
        if (hp > 0) Set(go.GetComponent<EnemyHealth>(), "hpMax", (float)hp);
        foreach (Type t in scripts) go.AddComponent(t);
        Obj("Body", Obj("Model", go.transform, typeof(Animator)).transform, typeof(SkinnedMeshRenderer));
        return go;
    }

    // A monster's shot: tag "EnemyAttack", a trigger collider and a body without gravity; a ball shot hurts the hero it
    // meets by its damage (of 100 hp).
    static GameObject Shot(string name, Type script, float damage = 0f)
    {
        // A damage above zero needs the script to be a Ball, or GetComponent returns null. Charge,
        // Junk and GoblinRocketAttack pass no damage, so they skip that lookup.
        GameObject go = Trigger(Obj(name, root, typeof(Rigidbody2D), typeof(CircleCollider2D), script));
        go.tag = "EnemyAttack";
        if (damage > 0f) go.GetComponent<Ball>().startDamage = damage;
        go.GetComponent<Rigidbody2D>().gravityScale = 0f;
        return go;
    }

    static GameObject HpMucus(string name)
    {
        // This object does not go through Trigger, so its body stays dynamic: gravity and the
        // spawn impulse move it, and only the collider is a trigger.
        GameObject go = Obj(name, root, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SlimeHpMucus));
        go.GetComponent<Collider2D>().isTrigger = true;
        go.GetComponent<Rigidbody2D>().mass = 8f; // the spawn jump's impulse of 40 then lifts it about 5 units a second
        go.GetComponent<SlimeHpMucus>().modelTrans = Obj("Model", go.transform, typeof(SpriteRenderer)).transform;
        return go;
    }

    // Gives a monster's skills their prefabs and the objects they spawn from.
    static void Wire(GameObject go, int tier)
    {
        // "Model" always exists here, because Monster creates it. The Bag and Arm children hang
        // under it.
        Transform model = go.transform.Find("Model");
        SlimeFire sf = go.GetComponent<SlimeFire>();
        // slimeNumber equals the tier, from 1 to 4, which matches the Mucus1 to Mucus4 children of
        // the mucus shot.
        if (sf) sf.slimeNumber = tier;
        SlimeRadialFire sr = go.GetComponent<SlimeRadialFire>();
        if (sr) sr.slimeNumber = tier;
        SlimeSpawnMini sm = go.GetComponent<SlimeSpawnMini>();
        if (sm)
        {
            sm.slimeMini = slimeMini;
            // The inner Set's result is handed to the outer Set, so both bounds are written to the
            // same skill. The x bounds are -1.9 and 1.9, and the y bounds are -0.4 and -1.
            Set(Set(sm, "minWidthHeight", new Vector3(-1.9f, -0.4f, 0f)), "maxWidthHeight", new Vector3(1.9f, -1f, 0f));
        }
        SlimeSpawnHpMucus hm = go.GetComponent<SlimeSpawnHpMucus>();
        // The hp-mucus skill exists only on tiers 3 and 4, and only tier 4 sets isBrain.
        if (hm) hm.isBrain = tier == 4;
        GolemCharge gc = go.GetComponent<GolemCharge>();
        if (gc) gc.skillSrc = charge;
        GolemDefence gd = go.GetComponent<GolemDefence>();
        if (gd) gd.defenceObjSrc = golemDefence;
        MimicCharge mc = go.GetComponent<MimicCharge>();
        if (mc) mc.skillSrc = charge;
        MimicInvincible mi = go.GetComponent<MimicInvincible>();
        if (mi) mi.shieldIcon = Obj("ShieldIcon", go.transform).transform;
        MimicJunkOpen mj = go.GetComponent<MimicJunkOpen>();
        if (mj) mj.skillSrc = junkSpawner;
        MimicAlterEgo ma = go.GetComponent<MimicAlterEgo>();
        if (ma)
        {
            // The alter-ego skill exists on tiers 3 and 4. The shared template goes to the tier-4
            // field when is4 is set, and to the tier-3 field otherwise.
            ma.is4 = tier == 4;
            if (ma.is4) ma.mimicAlterEgo4Src = alterEgo; else ma.mimicAlterEgo3Src = alterEgo;
        }
        SkeletonCharge sc = go.GetComponent<SkeletonCharge>();
        if (sc) sc.skillSrc = charge;
        SkeletonShield ss = go.GetComponent<SkeletonShield>();
        if (ss) ss.skeletonShieldSrc = skeletonShield;
        SkeletonSpawnMini sk = go.GetComponent<SkeletonSpawnMini>();
        if (sk) sk.skeletonMiniSrc = skeletonMini;
        GoblinRocket gr = go.GetComponent<GoblinRocket>();
        // The bag child exists only on goblins with the rocket skill, which means tier 2 and up.
        if (gr) gr.bagObjTrans = Obj("Bag", model).transform;
        if (go.GetComponent<GoblinThorwRock>())
        {
            // One Arm transform is shared by the rock and bomb throws, both set by field name.
            Transform arm = Obj("Arm", model).transform;
            Set(go.GetComponent<GoblinThorwRock>(), "armTrans", arm);
            if (go.GetComponent<GoblinThorwBomb>()) Set(go.GetComponent<GoblinThorwBomb>(), "armTrans", arm);
        }
    }
}
