// Registers the prefabs that the scripts load through Resources (particles, shadows, hp bars) under their resource
// paths, in a container kept across scene loads.
using UnityEngine;
using UnityEngine.UI;
using static GameSceneHeroes;
using static SceneKit;

public static class ResourcePrefabs
{
    // Every particle ParticleManager loads: its Play*/SkillCharge prefabs and the ones it readies on Awake.
    static readonly string[] Particles =
    {
        "hit_blue", "EnemyDie", "Skull", "SkillReCharge", "chargeSkill", "explosion", "FireExplosion", "iceExplosion",
        "blockBreak", "blockHit", "HitBerserker", "BerserkerBlood", "Smoke", "EnemyHeal", "ShockWave", "ShockWave2",
        "GolemRockDust", "RockHit", "ShockHit", "SlimeMucusHit", "Note", "NoteRain",
    };

    public static void Register()
    {
        Transform root = PrefabRoot("ResourcePrefabs");
        Object.DontDestroyOnLoad(root.gameObject);

        foreach (string name in Particles)
            PlayerLoop.RegisterResource("Prefabs/Particles/" + name, Obj(name, root, typeof(ParticleSystem)));

        // The golem's shock wave runs down the field (ParticleCollision) and stuns the hero bar it meets.
        GameObject shock = root.Find("ShockWave2").gameObject;
        shock.AddComponent<ParticleCollision>();
        BoxCollider2D wave = shock.AddComponent<BoxCollider2D>();
        wave.isTrigger = true;
        wave.size = new Vector2(5f, 1f);

        PlayerLoop.RegisterResource("Prefabs/Shadow", Obj("Shadow", root, typeof(SpriteRenderer), typeof(EnemyShadow)));

        GameObject hpBar = Obj("HpBarCanvas", root, typeof(RectTransform), typeof(EnemyHpBar));
        EnemyHpBar bar = hpBar.GetComponent<EnemyHpBar>();
        Image top = Obj("hpBarTop", hpBar.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        Set(bar, "hpBottom", Obj("hpBottom", hpBar.transform, typeof(RectTransform)).transform);
        Set(bar, "hpBarBottom", Obj("hpBarBottom", hpBar.transform, typeof(RectTransform)).transform);
        Set(bar, "hpBarTop", top.rectTransform);
        Set(bar, "hpBarImage", top);
        PlayerLoop.RegisterResource("Prefabs/HpBarCanvas", hpBar);
    }
}
