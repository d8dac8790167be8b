// The heroes' skills and the monsters, played from the start: the hero chosen on the menu's cards, a
// launch, then the heroes' skills and the monsters' skills through the game scene's builder and the player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Player;

public class SkillMonsterTests
{
    static int Count<T>() { return Object.FindObjectsOfType(typeof(T)).Length; }

    [Fact]
    public void HeroSkills_ChargeSwipeTapCutSceneEffect_EveryHero()
    {
        using (Harness h = NewRun())
        {
            GameManager gm = GameManager.Instance;
            Character mage = gm.characterBarGroup.characterList[0];
            Enemy monster = EnemyManager.Instance.bossEnemy;
            monster.enemyHealth.SetMaxHp(1000f); // a monster that lasts while the skill charges
            h.Run("drag ballShootTouch 0 -300");
            Assert.Contains("skillGauge [on] fill 0.00", h.Run("show slots[0]"));
            Play(h, 90f, () => mage.SkillCoolRatio() >= 1f, false);
            h.Run("wait 0.1");
            Assert.Contains("swipeToSkillText [on] \"Swipe up to use the skill\"", h.Run("show swipeToSkillText"));
            Assert.DoesNotContain("skillGauge [on] fill", h.Run("show slots[0]"));   // the gauge full

            // The monster found on the screen, and the hero kept under it.
            Action<Character> under = hero =>
            {
                string shown = h.Run("show") + h.Run("show CharacterBarGroup");
                float dx = At(shown, Regex.Escape(monster.name)).Single().x - At(shown, Regex.Escape(hero.name)).Last().x;
                h.Run(string.Format(CultureInfo.InvariantCulture, "drag touchManager {0} 0", dx));
            };
            under(mage);

            // A swipe up: the black screen, time slowed almost to a stop, the charged hero's button.
            h.Run("drag touchManager 0 400", "wait 0.2");
            Assert.True(Time.timeScale < 0.1f && Shown("blackScreen") && Shown("buttons[0]") && !Shown("buttons2[0]"));
            float hp = Hp(monster);
            h.Run("click buttons[0]", "wait 0.1");
            Assert.True(mage.SkillCoolRatio() < 1f);   // the charge spent
            Assert.Single(Object.FindObjectsOfType(typeof(SkillCutScene)));
            Assert.False(Shown("skillUIGroup"));
            for (int i = 0; i < 10; i++) under(mage);
            h.Run("wait 1");
            Assert.True(Hp(monster) < hp);   // the fire rockets hit
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Object.FindObjectsOfType(typeof(SkillCutScene)));
            Assert.Empty(PlayerLoop.Errors);

            // Every hero joins beside the mage, under the monster, fires each of his skills (its cut scene shown; the monster
            // hurt but by the buff, the heal and the joker's and elementalist's draws, whose meteors may miss) and leaves.
            Harness.Find("BallDeadZone").SetActive(false); // balls stay in play, so time runs on
            monster.GetComponent<EnemyType>().StopAllCoroutines();   // the monster casts no more, so it stays in reach
            foreach (CHARACTERTYPE type in Enum.GetValues(typeof(CHARACTERTYPE)))
            {
                if (type == CHARACTERTYPE.CHARACTERTYPE_END) continue;
                gm.AddCharacter(type);
                monster.enemyHealth.SetMaxHp(1000f);
                Character hero = gm.characterBarGroup.characterList.Last();
                h.Run("wait 1");
                int cuts = 0;
                foreach (Action skill in hero.skillAmount == SKILLAMOUNT.TWO ? new Action[] { hero.Skill, hero.Skill2 } : new Action[] { hero.Skill })
                {
                    hero.AddSkillCoolTime(1000f);
                    skill();
                    h.Run("wait 0.1");
                    cuts += Count<SkillCutScene>();
                    for (int i = 0; i < 10; i++) under(hero);
                    h.Run("wait 2");
                }
                Assert.Equal(hero.skillAmount == SKILLAMOUNT.TWO ? 2 : 1, cuts);
                Assert.True(Hp(monster) < 1000f || type == CHARACTERTYPE.MUSICIAN || type == CHARACTERTYPE.HEALER || type == CHARACTERTYPE.JOKER || type == CHARACTERTYPE.ELEMENTALMASTER, type + " hurts the monster");
                Assert.Equal(1f, Time.timeScale);
                Assert.Empty(PlayerLoop.Errors);
                gm.characterBarGroup.RemoveCharacter(hero);
                h.Run("wait 2");
            }

            // The druid's smoke went with him; the shared effect still plays for others.
            ParticleManager.Instance.ParticleBurst("Smoke", 20, Vector3.zero, Quaternion.identity);
            Assert.True(Any<ParticleSystem>(p => p.name.StartsWith("Smoke")));
        }
    }

    // The necromancer's bone wall: a ball that falls past the heroes bounces back up off it while it stands.
    [Fact]
    public void NecroBoneWall_BouncesBallsThatPassTheHeroesBackUp()
    {
        using (Harness h = NewRun())
        {
            GameManager gm = GameManager.Instance;
            Harness.Find("BallDeadZone").SetActive(false); // the launched ball stays in play, so time runs on
            h.Run("drag ballShootTouch 0 -300");
            gm.AddCharacter(CHARACTERTYPE.NECRO);
            Character necro = gm.characterBarGroup.characterList.Last();
            necro.AddSkillCoolTime(1000f);
            necro.Skill();
            h.Run("drag touchManager -2000 0", "wait 1.6");

            GameObject go;
            ObjectPoolManager.TryGetNextObject("Ball", new Vector3(2f, -3.5f, 0f), Quaternion.identity, out go);
            Ball ball = go.GetComponent<Ball>();
            ball.Fire(Vector3.down);
            h.Run("wait 0.3");
            Assert.True(go.activeSelf && ball.rigidbody2D.velocity.y > 0f && ball.transform.position.y > -5f);
            h.Run("wait 5");
            Assert.DoesNotContain(Object.FindObjectsOfType(typeof(BoxCollider2D)), b => b.name.StartsWith("BoneWall"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    static bool Any<T>(Func<T, bool> which = null) { return Object.FindObjectsOfType(typeof(T)).Cast<T>().Any(which ?? (x => true)); }

    // What each monster skill leaves behind while it is cast.
    static readonly Dictionary<Type, Func<Enemy, bool>> Signs = new Dictionary<Type, Func<Enemy, bool>>
    {
        { typeof(SlimeFire), e => Any<SlimeMucusBall>() }, { typeof(SlimeRadialFire), e => Any<SlimeMucusBall>() },
        { typeof(SlimeSpawnMini), e => Any<EnemySlime_mini>() }, { typeof(SlimeSpawnHpMucus), e => Any<SlimeHpMucus>() },
        { typeof(GolemRadialFire), e => Count<GolemRockBall>() == 3 }, { typeof(GolemShockWave), e => Any<ParticleCollision>() },
        { typeof(GolemCharge), e => Any<EnemyCharge>() }, { typeof(GolemDefence), e => Any<GolemDefenceSkill>() },
        { typeof(MimicCharge), e => Any<EnemyCharge>() }, { typeof(MimicInvincible), e => e.isInvincible },
        { typeof(MimicJunkOpen), e => Any<MimicJunkSpawner>() }, { typeof(MimicAlterEgo), e => Any<MimicAlterEgoObject>() },
        { typeof(SkeletonThrowSward), e => Any<SkeletonSwardBall>() }, { typeof(SkeletonCharge), e => Any<EnemyCharge>() },
        { typeof(SkeletonShield), e => Any<SkeletonShieldSkill>() }, { typeof(SkeletonSpawnMini), e => Any<EnemySkeleton_mini>() },
        { typeof(GoblinThorwRock), e => Any<EnemyBall>(b => b.name.StartsWith("GoblinRock")) },
        { typeof(GoblinThorwBomb), e => Any<EnemyBall>(b => b.name.StartsWith("GoblinBomb")) },
        { typeof(GoblinRocket), e => Any<GoblinRocketObj>() }, { typeof(GoblinGold), e => Any<GoldGoblinObject>() },
    };

    [Fact]
    public void Monsters_EachKindMovesCastsHurtsStuns_HeroDiesLeavesBar_KillEndsStage()
    {
        using (Harness h = NewRun())
        {
            GameManager gm = GameManager.Instance;
            CharacterBarGroup bar = gm.characterBarGroup;
            gm.AddCharacter(CHARACTERTYPE.WARRIOR);
            Character warrior = bar.characterList[1];
            Harness.Find("BallDeadZone").SetActive(false); // the launched ball stays in play, so time runs on
            h.Run("drag ballShootTouch 0 300");            // launched down, away from the monsters
            bool hurt = false, stunned = false;
            Action<float, Func<bool>> run = (seconds, sign) =>
            {
                bool seen = false;
                for (float t = 0f; t < seconds; t += 0.1f)
                {
                    h.Run("wait 0.1");
                    seen |= sign();
                    hurt |= h.Run("show dockTrans").Contains("healthGauge [on] fill");   // a hero's health gauge dropped
                    stunned |= bar.isMoveStop;
                }
                Assert.True(seen);
            };

            Enemy boss = null;
            foreach (ENEMYTYPE type in new[] { ENEMYTYPE.SLIME_4, ENEMYTYPE.MIMIC_4, ENEMYTYPE.SKELETON_4, ENEMYTYPE.GOBLIN_4, ENEMYTYPE.GOLEM_4 })
            {
                EnemyManager.Instance.AllInActiveEnemy();
                StageManager.Instance.Reset();
                EnemyManager.Instance.SpawnEnemy(type);
                boss = EnemyManager.Instance.bossEnemy;
                boss.enemyHealth.SetMaxHp(1000f);
                h.Run("wait 2");
                Vector3 at = boss.transform.position;
                run(2f, () => boss.transform.position != at);   // it moves
                EnemyType kind = boss.GetComponent<EnemyType>();
                foreach (EnemySkill skill in boss.GetComponents<EnemySkill>())
                {
                    kind.StopAllCoroutines();   // no cast of its own meanwhile
                    skill.Skill();
                    run(5f, () => Signs[skill.GetType()](boss));
                    bar.HealMyCharacter(1f);   // the party kept alive for the next skill
                }
                kind.StopAllCoroutines();
                foreach (EnemyType mini in Object.FindObjectsOfType(typeof(EnemyType)).Cast<EnemyType>().Where(m => m != kind).ToList())
                {
                    Vector3 from = mini.transform.position;
                    run(2f, () => mini.transform.position != from);
                }
                Assert.Empty(PlayerLoop.Errors);
            }
            Assert.True(hurt && stunned);

            // A hero at almost no HP falls to the golem's charge and leaves the bar; the other stays.
            h.Run("wait 0.5");   // the last heal done
            warrior.health.SetHp(0.01f);
            boss.GetComponent<EnemyType>().StopAllCoroutines();
            boss.GetComponent<GolemCharge>().Skill();
            run(5f, () => warrior.isDie);
            Assert.Equal(new[] { CHARACTERTYPE.MAGE }, bar.characterList.Select(c => c.myType));

            // The monster killed: the stage is cleared and its cards come up.
            boss.HurtDamagePercent(1f);
            h.Run("wait 3");
            Assert.True(gm.isStageClear && Shown("stageClearObj"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
