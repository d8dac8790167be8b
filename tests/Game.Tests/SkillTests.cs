// A rule a hero's skill adds beyond its first hit (G4 fires every skill): the thief's poison blade keeps hurting the
// monster for its duration. The few objects the rule needs are built here with SceneKit, the blade flies by physics.
using System.Reflection;
using EZObjectPools;
using UnityEngine;
using Xunit;
using static SceneKit;

public class SkillTests
{
    static float Hp(EnemyHealth e) { return (float)typeof(EnemyHealth).GetField("hpNow", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(e); }

    [Fact]
    public void ThiefBlade_PoisonsTheMonsterForItsDuration()
    {
        using (new Harness())
        {
            Obj("PlayerInfo", null, typeof(PlayerInfo));
            GameObject ui = new GameObject("UIManager");
            ui.SetActive(false);
            UIManager u = ui.AddComponent<UIManager>();
            foreach (string f in new[] { "blackScreen", "bloodScreen", "whiteScreen" }) Set(u, f, Image(f, ui.transform));
            Set(u, "skillUIGroup", Obj("skillUIGroup", ui.transform));
            u.tutorialObj = Obj("tutorial", ui.transform);
            ui.SetActive(true);
            u.enabled = false;
            GameManager gm = Obj("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
            gm.enabled = false;
            gm.mainCamera = Obj("Main Camera", null, typeof(Camera)).transform;

            GameObject pools = new GameObject("pools");
            pools.SetActive(false);
            EZObjectPool pool = Obj("KnifeBall", pools.transform, typeof(EZObjectPool)).GetComponent<EZObjectPool>();
            pool.PoolName = "KnifeBall";
            pool.AutoResize = true;
            pool.Template = Obj("KnifeBall", PrefabRoot("prefabs"), typeof(KnifeBall), typeof(CircleCollider2D));
            pool.Template.GetComponent<CircleCollider2D>().isTrigger = true;
            pools.AddComponent<ObjectPoolManager>();
            pools.SetActive(true);

            GameObject go = new GameObject("Enemy");
            go.SetActive(false);
            go.transform.position = new Vector3(0f, 2f, 0f);
            go.tag = "Enemy";
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<Enemy>().collider2Ds = new Collider2D[0];
            EnemyHealth monster = Set(go.AddComponent<EnemyHealth>(), "hpMax", 100f);
            go.SetActive(true);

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
