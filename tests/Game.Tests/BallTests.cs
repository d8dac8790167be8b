// Rule tests of the hero balls, the monster shots and the thief's blade, through the real classes. The few objects a
// rule needs are built here with SceneKit; a contact is the message the engine would send, called directly.
using System;
using System.Collections.Generic;
using System.Reflection;
using EZObjectPools;
using UnityEngine;
using Xunit;
using static Player;
using static SceneKit;

public class BallTests
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static BrickBarCollision s_Bar;
    static Collider2D s_Monster;   // a plain collider tagged "Enemy", for the ball's side of a hit

    // The heroes on a bar (its collider off: contacts are sent here), a GameManager whose Start does not run, the pools.
    // Scripts are added once their object sits under an inactive parent, so they wake in place.
    static CharacterBarGroup World(params CHARACTERTYPE[] heroes)
    {
        ResourcePrefabs.Register();
        Obj("PlayerInfo", null, typeof(PlayerInfo));
        GameObject ui = new GameObject("UIManager");
        ui.SetActive(false);
        UIManager u = ui.AddComponent<UIManager>();
        foreach (string f in new[] { "blackScreen", "bloodScreen", "whiteScreen" }) Set(u, f, Image(f, ui.transform));
        Set(u, "skillUIGroup", Obj("skillUIGroup", ui.transform));
        u.tutorialObj = Obj("tutorial", ui.transform);
        ui.SetActive(true);
        u.enabled = false;   // its Start wants the billing manager

        GameObject group = new GameObject("CharacterBarGroup");
        group.SetActive(false);
        group.transform.position = new Vector3(0f, -3f, 0f);
        CharacterBarGroup cbg = group.AddComponent<CharacterBarGroup>();
        cbg.characterList = new List<Character>();
        cbg.barList = new List<Transform>();
        foreach (CHARACTERTYPE type in heroes)
        {
            GameObject hero = Obj(type.ToString(), group.transform);
            Obj("sprite", hero.transform, typeof(SpriteRenderer), typeof(RotateLocalZ));
            hero.AddComponent<CharacterHealth>();
            hero.GetComponent<Character>().myType = type;
            cbg.characterList.Add(hero.GetComponent<Character>());
            cbg.barList.Add(Obj("bar", group.transform).transform);
        }
        GameObject bar = Obj("barCollider", group.transform, typeof(BoxCollider2D));
        bar.tag = "Player";
        bar.GetComponent<BoxCollider2D>().enabled = false;
        s_Bar = bar.AddComponent<BrickBarCollision>();
        group.SetActive(true);

        GameManager gm = Obj("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        gm.enabled = false;
        gm.mainCamera = Obj("Main Camera", null, typeof(Camera)).transform;
        gm.mainCamera.gameObject.tag = "MainCamera";
        gm.characterBarGroup = cbg;

        GameObject pools = new GameObject("pools");
        pools.SetActive(false);
        Pool(pools, "Coin", typeof(ShootObject));
        Pool(pools, "ArcherNormalBall", typeof(ArcherNormalBall), typeof(CircleCollider2D));
        Pool(pools, "KnifeBall", typeof(KnifeBall), typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().isTrigger = true;
        pools.AddComponent<ObjectPoolManager>();
        pools.SetActive(true);

        GameObject monster = Obj("monster", null, typeof(BoxCollider2D));
        monster.tag = "Enemy";
        monster.transform.position = new Vector3(2f, 4f, 0f);
        monster.GetComponent<BoxCollider2D>().enabled = false;
        s_Monster = monster.GetComponent<BoxCollider2D>();

        PlayerLoop.RunFor(1f);   // the heroes slide to their places on the bar
        return cbg;
    }

    static GameObject Pool(GameObject pools, string name, params Type[] components)
    {
        EZObjectPool p = Obj(name, pools.transform, typeof(EZObjectPool)).GetComponent<EZObjectPool>();
        p.Template = Obj(name, PrefabRoot("prefab"));
        foreach (Type c in components) p.Template.AddComponent(c);
        p.PoolName = name;
        p.AutoResize = true;
        return p.Template;
    }

    static T MakeBall<T>(CHARACTERTYPE type = CHARACTERTYPE.CHARACTERTYPE_END) where T : Ball
    {
        GameObject go = Obj(typeof(T).Name, null, typeof(CircleCollider2D), typeof(T));
        go.GetComponent<CircleCollider2D>().radius = 0.1f;
        T ball = go.GetComponent<T>();
        ball.myCharType = type;
        return ball;
    }

    static Enemy Monster(float hp, float x)
    {
        GameObject go = new GameObject("Enemy");
        go.SetActive(false);
        go.transform.position = new Vector3(x, 2f, 0f);
        go.tag = "Enemy";
        go.AddComponent<BoxCollider2D>().enabled = false;
        Enemy e = go.AddComponent<Enemy>();
        e.collider2Ds = new Collider2D[0];
        Set(go.AddComponent<EnemyHealth>(), "hpMax", hp);
        go.SetActive(true);
        return e;
    }

    static void Send(Component target, string message, object arg) { target.GetType().GetMethod(message, Any).Invoke(target, new[] { arg }); }

    // The other side of a contact, as the engine hands it to a ball.
    static Collision2D Hit(Collider2D other)
    {
        Collision2D c = new Collision2D();
        typeof(Collision2D).GetProperty("collider").SetValue(c, other);
        return c;
    }

    // The ball comes down onto the hero's place on the bar.
    static void Catch(Ball ball, Character hero)
    {
        ball.transform.position = hero.transform.position + new Vector3(0f, 0.3f, 0f);
        Send(s_Bar, "OnTriggerEnter2D", ball.GetComponent<Collider2D>());
    }

    [Fact]
    public void MonsterShot_HurtsNearestHero_EndsOnBarOrOffScreen_NeverEndsTheRun()
    {
        using (new Harness())
        {
            CharacterBarGroup cbg = World(CHARACTERTYPE.MAGE, CHARACTERTYPE.ARCHER);
            Character far = cbg.characterList[0], near = cbg.characterList[1];
            EnemyBall shot = MakeBall<EnemyBall>();
            shot.gameObject.tag = "EnemyAttack";
            shot.damage = 10f;
            shot.transform.position = near.transform.position + new Vector3(0f, 0.3f, 0f);
            shot.Fire(Vector3.down);   // as GoblinThorwRock fires it: addBallList left at true

            Send(s_Bar, "OnTriggerEnter2D", shot.GetComponent<Collider2D>());
            Send(shot, "OnTriggerEnter2D", s_Bar.GetComponent<Collider2D>());
            Assert.True(shot.gameObject.activeSelf);   // still there for the bar's own message
            PlayerLoop.RunFor(0.1f);
            Assert.Equal(0.9f, near.HealthRatio(), 3);
            Assert.Equal(1f, far.HealthRatio());
            Assert.False(shot.gameObject.activeSelf);

            GolemRockBall rock = MakeBall<GolemRockBall>();
            rock.Fire(Vector3.down);
            rock.transform.position = new Vector3(0f, -6.5f, 0f);
            PlayerLoop.RunFor(0.05f);
            Assert.False(rock.gameObject.activeSelf);

            // Had a shot joined the ball set, its leaving would have emptied the set: the heroes gone, the run over.
            Assert.NotNull(near.transform.parent);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void OwnHeroCatch_GrowsWarriorBall_SpeedsBarbarianBall_AddsArcherBall()
    {
        using (new Harness())
        {
            CharacterBarGroup cbg = World(CHARACTERTYPE.WARRIOR, CHARACTERTYPE.BABARIAN, CHARACTERTYPE.ARCHER);
            WarriorBall warrior = MakeBall<WarriorBall>(CHARACTERTYPE.WARRIOR);
            Catch(warrior, cbg.characterList[0]);
            Catch(warrior, cbg.characterList[0]);
            Assert.Equal(1.2f, warrior.transform.localScale.x, 3);
            Assert.Equal(1.4f, warrior.damage, 3);
            for (int i = 0; i < 5; i++) Catch(warrior, cbg.characterList[0]);
            Assert.Equal(1.5f, warrior.transform.localScale.x, 2);   // no bigger than that

            BabarianBall heavy = MakeBall<BabarianBall>(CHARACTERTYPE.BABARIAN);
            heavy.Fire(Vector3.up);
            Assert.Equal(heavy.moveSpeed * 0.25f, heavy.rigidbody2D.velocity.magnitude, 3);
            Catch(heavy, cbg.characterList[1]);
            Assert.Equal(heavy.moveSpeed, heavy.rigidbody2D.velocity.magnitude, 3);
            Assert.True(heavy.rigidbody2D.velocity.y > 0f);
            Assert.Equal(2f, heavy.damage);
            Catch(heavy, cbg.characterList[1]);
            Assert.Equal(2f, heavy.damage);   // once

            ArcherBall archer = MakeBall<ArcherBall>(CHARACTERTYPE.ARCHER);
            Catch(archer, cbg.characterList[2]);
            ArcherNormalBall extra = UnityEngine.Object.FindObjectOfType<ArcherNormalBall>();
            Assert.True(extra != null && extra.rigidbody2D.velocity.y > 0f);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void HealerBall_ChargedByMonsterHealsCatcher_MuseBallChargesSkills()
    {
        using (new Harness())
        {
            CharacterBarGroup cbg = World(CHARACTERTYPE.HEALER, CHARACTERTYPE.MUSICIAN);
            Character healer = cbg.characterList[0], musician = cbg.characterList[1];
            healer.health.SetHp(0.5f);
            HealerBall heal = MakeBall<HealerBall>(CHARACTERTYPE.HEALER);
            Catch(heal, healer);
            PlayerLoop.RunFor(0.5f);
            Assert.Equal(0.5f, healer.HealthRatio(), 3);   // not charged yet

            heal.OnCollisionEnter2D(Hit(s_Monster));
            Catch(heal, healer);
            PlayerLoop.RunFor(0.5f);
            Assert.Equal(0.55f, healer.HealthRatio(), 3);
            Catch(heal, healer);
            PlayerLoop.RunFor(0.5f);
            Assert.Equal(0.55f, healer.HealthRatio(), 3);   // one heal a charge

            // Every catch charges the catcher by one (the bar's own rule); the muse's ball by one more.
            float healerCharge = healer.skillCoolTotalTime;
            MuseBall muse = MakeBall<MuseBall>(CHARACTERTYPE.MUSICIAN);
            Catch(muse, musician);
            Assert.Equal(2f, musician.skillCoolTotalTime);
            Assert.Equal(healerCharge, healer.skillCoolTotalTime);
            muse.OnCollisionEnter2D(Hit(s_Monster));   // its hit on the monster charges every hero
            Assert.Equal(3f, musician.skillCoolTotalTime);
            Assert.Equal(healerCharge + 1f, healer.skillCoolTotalTime);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void MonsterHit_Critical_SuddenDeath_Freeze_Vines_StolenCoin()
    {
        using (new Harness())
        {
            World(CHARACTERTYPE.MAGE);
            Enemy a = Monster(10f, -2f), b = Monster(100f, -1f), c = Monster(100f, 0f), d = Monster(100f, 1f);

            BerserkerBall berserker = MakeBall<BerserkerBall>();
            berserker.criticalPercent = 100f;
            a.OnCollisionEnter2D(Hit(berserker.GetComponent<Collider2D>()));
            Assert.Equal(10f - berserker.damageRatio, Hp(a), 3);

            ElementalBall ice = MakeBall<ElementalBall>();
            b.OnCollisionEnter2D(Hit(ice.GetComponent<Collider2D>()));
            Assert.True(b.isStun);

            DruidBall druid = MakeBall<DruidBall>();
            druid.OnCollisionEnter2D(Hit(c.GetComponent<Collider2D>()));
            Assert.Equal(0.5f, c.slowRatio);

            ThiefBall thief = MakeBall<ThiefBall>();
            thief.OnCollisionEnter2D(Hit(s_Monster));
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<ShootObject>());

            PlayerLoop.RunFor(ice.stunTime + 0.1f);
            Assert.False(b.isStun);
            PlayerLoop.RunFor(2f - ice.stunTime);
            Assert.Equal(1f, c.slowRatio);   // the vines let go after two seconds

            ReaperBall reaper = MakeBall<ReaperBall>();
            reaper.deathPercent = 100f;
            d.OnCollisionEnter2D(Hit(reaper.GetComponent<Collider2D>()));
            Assert.True(d.isDie);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    // A rule a hero's skill adds beyond its first hit (SkillMonsterTests fires every skill): the thief's poison blade, flying by physics,
    // keeps hurting the monster for its duration.
    [Fact]
    public void ThiefBlade_PoisonsTheMonsterForItsDuration()
    {
        using (new Harness())
        {
            World();
            Enemy monster = Monster(100f, 0f);
            monster.GetComponent<BoxCollider2D>().enabled = true;
            Skill blade = Obj("THIEF", null, typeof(SkillKnife)).GetComponent<Skill>();
            blade.transform.position = new Vector3(0f, -3f, 0f);
            blade.Fire();
            for (int i = 0; i < 60 && Hp(monster) == 100f; i++) PlayerLoop.RunFor(0.05f);
            Assert.Equal(97f, Hp(monster), 3);
            PlayerLoop.RunFor(5f);
            Assert.Equal(79f, Hp(monster), 3);   // the hit, then six more every 0.5 s for 3 s, 3% each, then no more
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
