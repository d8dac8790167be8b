// The game scene's hero prefabs: one per CHARACTERTYPE, each with the skill scripts its type names (and the amounts
// they deal or heal), and the effect prefabs those skills spawn.
using System;
using EZObjectPools;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class GameSceneHeroes
{
    /// <summary>
    /// The prefab root and the shared effect templates, filled in by Build before any Hero call;
    /// Hero copies the templates into the skill fields of each hero that carries the matching
    /// skill.
    /// </summary>
    static Transform root;
    static GameObject infoSrc, fighterFx, reaperFx, necroFx, meteor, blizzard, druidAttack;

    // A trigger collider on a kinematic body: it touches blocks and monsters while code moves it.
    public static GameObject Trigger(GameObject go)
    {
        // The object must already carry a Rigidbody2D and a Collider2D. It is returned unchanged,
        // so the call can sit inside Pool or an assignment.
        go.GetComponent<Rigidbody2D>().isKinematic = true;
        go.GetComponent<Collider2D>().isTrigger = true;
        return go;
    }

    /// <summary>
    /// The pool object and its PoolName both take the given name. AutoResize lets the pool grow
    /// when all its copies are in use.
    /// </summary>
    public static void Pool(Transform pools, string name, GameObject template)
    {
        EZObjectPool pool = Obj(name, pools, typeof(EZObjectPool)).GetComponent<EZObjectPool>();
        pool.PoolName = name;
        pool.Template = template;
        pool.AutoResize = true;
    }

    /// <summary>
    /// Order matters here: the info canvas and every effect template are made first, because Hero
    /// reads the static fields that hold them. Each Hero call then stores one hero prefab in its
    /// field on the spawn manager.
    /// </summary>
    public static void Build(Transform prefabRoot, CharacterSpawnManager spawn, Transform pools)
    {
        root = prefabRoot;
        infoSrc = Obj("CharacterInfoCanvas", root, typeof(RectTransform), typeof(CharacterInfo));
        CharacterInfo info = infoSrc.GetComponent<CharacterInfo>();
        info.skillGauge = Obj("SkillGauge", infoSrc.transform, typeof(RectTransform), typeof(Image), typeof(BlinkColorImage)).GetComponent<Image>();
        info.healthGauge = Obj("HealthGauge", infoSrc.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        Set(info, "bci", info.skillGauge.GetComponent<BlinkColorImage>());

        fighterFx = Obj("FighterSkill", root);
        reaperFx = Obj("GrimReaperSkill", root, typeof(Animator));
        necroFx = Obj("NecroFoot", root, typeof(Animator));
        // The body, the collider and the collision script go on a "Foot" child, not on the
        // NecroFoot object itself. Only the Animator sits on NecroFoot.
        Trigger(Obj("Foot", necroFx.transform, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(NecroFootCollision)));
        meteor = Trigger(Obj("Meteor", root, typeof(MeteorBall), typeof(CircleCollider2D)));
        blizzard = Obj("Blizzard", root, typeof(Blizzard));
        druidAttack = Trigger(Obj("DruidAttack", root, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(DruidFrontSkillAttack)));
        // Each ball type gets a template named after its type, for example "SwardBall", and a pool
        // of the same name that grows on demand.
        foreach (Type t in new[] { typeof(SwardBall), typeof(MultiShotBall), typeof(KnifeBall) })
            Pool(pools, t.Name, Trigger(Obj(t.Name, root, typeof(Rigidbody2D), typeof(CircleCollider2D), t)));

        // Each call names the character type, the stat kind its skill uses, and the skill scripts
        // to add, in the order given.
        spawn.mageSrc = Hero(CHARACTERTYPE.MAGE, SKILLTYPE.MAGIC, typeof(SkillFireBall));
        spawn.warriorSrc = Hero(CHARACTERTYPE.WARRIOR, SKILLTYPE.PHYSICS, typeof(SkillSward));
        spawn.archerSrc = Hero(CHARACTERTYPE.ARCHER, SKILLTYPE.PHYSICS, typeof(SkillMultiShot));
        spawn.thiefSrc = Hero(CHARACTERTYPE.THIEF, SKILLTYPE.PHYSICS, typeof(SkillKnife));
        spawn.musicanSrc = Hero(CHARACTERTYPE.MUSICIAN, SKILLTYPE.MAGIC, typeof(SkillMusician));
        spawn.healerSrc = Hero(CHARACTERTYPE.HEALER, SKILLTYPE.MAGIC, typeof(SkillHeal));
        spawn.fighterSrc = Hero(CHARACTERTYPE.FIGHTER, SKILLTYPE.PHYSICS, typeof(SkillFighter));
        spawn.grimReaperSrc = Hero(CHARACTERTYPE.GRIMREAPER, SKILLTYPE.MAGIC, typeof(SkillGrimReaper));
        spawn.druidSrc = Hero(CHARACTERTYPE.DRUID, SKILLTYPE.MAGIC, typeof(SkillDruid));
        spawn.elementalSrc = Hero(CHARACTERTYPE.ELEMENTALMASTER, SKILLTYPE.MAGIC, typeof(SkillElementalMaster));

        // The mage warrior's thrust hits what its box meets at the monster; his magic, a column above him, every 0.4 s.
        GameObject go = spawn.mageWarriorSrc = Hero(CHARACTERTYPE.MAGEWARRIOR, SKILLTYPE.ALL, typeof(SkillMageWarriorThrust), typeof(SkillMageWarriorMagic));
        // Two marks the hero as having two skills and sets the magic skill as the second one.
        Two(go, go.GetComponent<SkillMageWarriorMagic>());
        // The thrust box is 1.2 by 1.6, centred 1 unit above the hero. The magic box is 2 by 10,
        // centred 5 units up, so it spans from the hero's centre to 10 units above it. Both boxes
        // start disabled.
        HitBox(Obj("PhysicsCollision", go.transform, typeof(BoxCollider2D), typeof(MageWarriorPhysicsCollision)), 1f, new Vector2(1.2f, 1.6f));
        HitBox(Obj("MagicCollision", go.transform, typeof(BoxCollider2D), typeof(AudioSource), typeof(MageWarriorMagicCollision)), 5f, new Vector2(2f, 10f));

        // The berserker's blood skill is its second skill, and its main skill gets a damageRatio
        // of 0.4.
        go = spawn.berserkerSrc = Hero(CHARACTERTYPE.BERSERKER, SKILLTYPE.PHYSICS, typeof(SkillBerserker), typeof(SkillBerserkerBlood));
        Two(go, go.GetComponent<SkillBerserkerBlood>());
        go.GetComponent<SkillBerserker>().damageRatio = 0.4f;
        go = spawn.necroSrc = Hero(CHARACTERTYPE.NECRO, SKILLTYPE.MAGIC, typeof(SkillNecroWall), typeof(SkillNecroFoot));
        Two(go, go.GetComponent<SkillNecroFoot>());
        // The bone wall is a 5.6 by 0.3 box kept under the prefab root as a template. It is not
        // made a trigger, so it blocks rather than only detecting contact.
        GameObject wall = Obj("BoneWall", root, typeof(BoxCollider2D));
        wall.GetComponent<BoxCollider2D>().size = new Vector2(5.6f, 0.3f);
        go.GetComponent<SkillNecroWall>().wallSrc = wall;

        // Only the barbarian gets its own body and collider, added as extra components by Hero.
        // Trigger makes the body kinematic and the collider a trigger, and the collider then
        // starts disabled.
        go = spawn.babarianSrc = Hero(CHARACTERTYPE.BABARIAN, SKILLTYPE.PHYSICS, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SkillBabarian));
        Trigger(go).GetComponent<Collider2D>().enabled = false;
        SkillBabarian bab = go.GetComponent<SkillBabarian>();
        // The whirlwind child is created inactive. Its object and transform are both handed to the
        // skill.
        bab.whirlwindObj = Obj("Whirlwind", go.transform);
        bab.whirlwindObj.SetActive(false);
        bab.whirlwindTrans = bab.whirlwindObj.transform;
        // Find succeeds because Hero always creates a "Model" child under the hero.
        bab.myModelObj = go.transform.Find("Model").gameObject;

        // The joker carries six other skills next to its own. Because they sit on the same object,
        // Hero's wiring gives them the same effect prefabs and amounts as the heroes that own
        // those skills.
        go = spawn.jokerSrc = Hero(CHARACTERTYPE.JOKER, SKILLTYPE.ALL, typeof(SkillJoker), typeof(SkillFireBall), typeof(SkillHeal),
            typeof(SkillFighter), typeof(SkillGrimReaper), typeof(SkillNecroFoot), typeof(SkillElementalMaster));
        // The joker's own script becomes its main skill, set by field name.
        Set(go.GetComponent<Character>(), "mySkill", go.GetComponent<SkillJoker>());
        // The skills array holds every Skill component on the joker except SkillJoker, in the
        // order GetComponents returns them.
        go.GetComponent<SkillJoker>().skills = Array.FindAll(go.GetComponents<Skill>(), s => !(s is SkillJoker));
    }

    static GameObject Hero(CHARACTERTYPE type, SKILLTYPE status, params Type[] skills)
    {
        // The object is named after the enum value, for example "MAGE", and sits under the prefab
        // root. Its hierarchy is Model/Sprite, StunBingBing and SkillPS.
        GameObject go = Obj(type.ToString(), root, typeof(Character), typeof(CharacterHealth));
        Character c = go.GetComponent<Character>();
        c.myType = type;
        c.statusType = status;
        c.characterInfoCanvasSrc = infoSrc;
        Obj("Sprite", Obj("Model", go.transform).transform, typeof(SpriteRenderer), typeof(RotateLocalZ));
        c.stunBingBingObj = Obj("StunBingBing", go.transform);
        Obj("SkillPS", go.transform, typeof(ParticleSystem));
        // Skills are added in the order given. The GetComponent lookups below each find the first
        // component of their type, and only configure it when it is present.
        foreach (Type t in skills) go.AddComponent(t);

        SkillFighter f = go.GetComponent<SkillFighter>();
        // Every hero carrying SkillFighter gets damage 0.07, and every hero carrying SkillHeal
        // gets healAmount 0.33. The joker's copies get the same values.
        if (f) { f.fighterSkillSrc = fighterFx; f.damage = 0.07f; }
        SkillHeal heal = go.GetComponent<SkillHeal>();
        if (heal) heal.healAmount = 0.33f;
        SkillGrimReaper g = go.GetComponent<SkillGrimReaper>();
        if (g) g.grimReaperSkillEffect = reaperFx;
        SkillNecroFoot n = go.GetComponent<SkillNecroFoot>();
        if (n) n.skillEffectSrc = necroFx;
        SkillDruid d = go.GetComponent<SkillDruid>();
        if (d) d.druidAttackSrc = druidAttack;
        SkillElementalMaster e = go.GetComponent<SkillElementalMaster>();
        if (e) { e.meteorObjectSrc = meteor; e.blizzardObjectSrc = blizzard; }
        return go;
    }

    // A hero's skill area: a trigger box the given height above him, off until the skill turns it on.
    static void HitBox(GameObject go, float y, Vector2 size)
    {
        // The box is made a trigger and disabled, and the object is placed straight above its
        // parent at height y.
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
        box.enabled = false;
        go.transform.localPosition = new Vector3(0f, y, 0f);
    }

    static void Two(GameObject go, Skill second)
    {
        // The second skill is written by field name, through Set.
        go.GetComponent<Character>().skillAmount = SKILLAMOUNT.TWO;
        Set(go.GetComponent<Character>(), "mySkill2", second);
    }
}
