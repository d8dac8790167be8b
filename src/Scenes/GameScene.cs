// Builds the objects of the run's scene, GameScene (build index 1), as the engine's loader would.
using System;
using EZObjectPools;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class GameScene
{
    /// <summary>
    /// The managers are created before anything wired to them, and the hero, monster, pool and UI
    /// builders all hang their pools under the one ObjectPoolManager made here.
    /// </summary>
    public static void Build()
    {
        // Every template below (balls, bricks, bars, explosion, cut scene, damage text) is
        // parented under this root, and the pools are handed these templates to clone.
        Transform prefabs = PrefabRoot("Prefabs");

        GameObject cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        // With an identity rotation the camera looks along +z, so at z -10 it sees the field built
        // at z 0.
        cam.transform.position = new Vector3(0f, 0f, -10f);

        GameManager gm = Obj("GameManager", null, typeof(GameManager), typeof(LineRenderer)).GetComponent<GameManager>();
        gm.mainCamera = cam.transform;
        // The line renderer was added to the GameManager's own object in the same Obj call.
        gm.lineRenderer = gm.GetComponent<LineRenderer>();
        Obj("StageManager", null, typeof(StageManager));
        BlockManager blocks = Obj("BlockManager", null, typeof(BlockManager)).GetComponent<BlockManager>();
        blocks.blockStageList = StageMaps.Load();
        // Kept equal to the number of maps StageMaps.Load returned, so it follows whatever map
        // list is loaded.
        blocks.randomRangeMax = blocks.blockStageList.Count;
        EnemyManager enemies = Obj("EnemyManager", null, typeof(EnemyManager)).GetComponent<EnemyManager>();
        CharacterSpawnManager spawn = Obj("CharacterSpawnManager", null, typeof(CharacterSpawnManager)).GetComponent<CharacterSpawnManager>();
        ObjectPoolManager pools = Obj("ObjectPoolManager", null, typeof(ObjectPoolManager)).GetComponent<ObjectPoolManager>();

        GameSceneHeroes.Build(prefabs, spawn, pools.transform);
        GameSceneMonsters.Build(prefabs, enemies, pools);
        Field(gm, prefabs);
        Pools(gm, prefabs, pools.transform);
        Interface(gm, prefabs, pools.transform);
    }

    // The play field: background, walls and the hero bar.
    static void Field(GameManager gm, Transform prefabs)
    {
        // A single StageLoop is the only entry of the loop array.
        gm.stageLoops = new[] { Obj("StageLoop", null, typeof(StageLoop)).GetComponent<StageLoop>() };
        gm.backTree = Obj("BackTree", null, typeof(BackTree)).GetComponent<BackTree>();
        // The walls are 0.6 thick at x ±3.1, so the field's inner edges lie at x ±2.8.
        Box("LeftWall", null, -3.1f, 0f, 0.6f, 12f);
        Box("RightWall", null, 3.1f, 0f, 0.6f, 12f);
        // The top wall's lower face is at y 4.2 (4.5 less half of 0.6); its tag is the only thing
        // here that sets it apart from the side walls.
        Box("TopWall", null, 0f, 4.5f, 7f, 0.6f).tag = "TopWall";
        // The dead zone spans y -6.5 to -5.5 across the 7-wide field, below the bar at y -3.8; as
        // a trigger it lets balls enter and raises OnTriggerEnter2D for BallDeadZone.
        BoxCollider2D deadZone = Box("BallDeadZone", null, 0f, -6f, 7f, 1f);
        deadZone.isTrigger = true;
        deadZone.gameObject.AddComponent<BallDeadZone>();
        Physics2D.IgnoreLayerCollision(BallLayer, BallLayer);

        // The bar group is kinematic: code moves it and the physics engine never pushes it, while
        // its trigger child still reports contacts.
        GameObject group = Obj("CharacterBarGroup", null, typeof(Rigidbody2D), typeof(CharacterBarGroup), typeof(CharacterBarPositionLimit));
        group.transform.position = new Vector3(0f, -3.8f, 0f);
        group.GetComponent<Rigidbody2D>().isKinematic = true;
        CharacterBarGroup bar = group.GetComponent<CharacterBarGroup>();
        // The hit box is a trigger child as wide as boxSizeX; its Player tag is what
        // EnemyBall.OnTriggerEnter2D checks before ending a shot.
        bar.collider2D = Box("Collider", group.transform, 0f, 0f, bar.boxSizeX, 1f);
        bar.collider2D.gameObject.tag = "Player";
        bar.collider2D.isTrigger = true;
        Set(bar, "barTrans", Obj("barTrans", group.transform).transform);
        Set(bar, "healParticleSrc", Obj("HealParticle", prefabs, typeof(ParticleSystem)));
        // One bar template per SKILLTYPE (magic, physics, both), each as wide as the bar and
        // carrying BrickBarCollision.
        bar.magicBarSrc = Bar("MagicBar", prefabs, bar.boxSizeX);
        bar.meleeBarSrc = Bar("MeleeBar", prefabs, bar.boxSizeX);
        bar.allBarSrc = Bar("AllBar", prefabs, bar.boxSizeX);
        gm.characterBarGroup = bar;
    }

    // Balls are kept on their own layer, which does not collide with itself (the project's layer settings).
    const int BallLayer = 8;

    /// <summary>
    /// The position is local: with a null parent it is the world position, under the bar group it
    /// is relative to the group.
    /// </summary>
    static BoxCollider2D Box(string name, Transform parent, float x, float y, float w, float h)
    {
        BoxCollider2D box = Obj(name, parent, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        box.transform.localPosition = new Vector3(x, y, 0f);
        box.size = new Vector2(w, h);
        return box;
    }

    /// <summary>
    /// Bar templates are 0.3-high triggers sitting at the prefab root's origin.
    /// </summary>
    static GameObject Bar(string name, Transform prefabs, float width)
    {
        BoxCollider2D box = Box(name, prefabs, 0f, 0f, width, 0.3f);
        box.isTrigger = true;
        box.gameObject.AddComponent<BrickBarCollision>();
        return box.gameObject;
    }

    // Every pool the scripts ask for, each an EZObjectPool child of the pool manager.
    static void Pools(GameManager gm, Transform prefabs, Transform pools)
    {
        // One explosion template, a kinematic trigger circle of radius 0.7, is shared by MageBall
        // and BlockBomb as their explosionSrc.
        GameObject explosion = Obj("Explosion", prefabs, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BlockBombExplosion));
        Trigger(explosion, 0.7f);

        // The plain Ball pool; CHARACTERTYPE_END marks its balls as belonging to no hero.
        Pool(pools, "Ball", BallPrefab("Ball", prefabs, typeof(Ball), CHARACTERTYPE.CHARACTERTYPE_END));
        // Each hero's pool is named by GetBallObjectPoolName, and the same string is resolved as
        // the class by Type.GetType, so pool MageBall gets a MageBall component; an empty name
        // means no pool for that type.
        foreach (CHARACTERTYPE type in Enum.GetValues(typeof(CHARACTERTYPE)))
        {
            string name = gm.GetBallObjectPoolName(type);
            if (name != string.Empty) Pool(pools, name, BallPrefab(name, prefabs, Type.GetType(name), type));
        }
        // Needs the loop above to have made a pool named MageBall; the explosion is set on the
        // template, so clones made from it carry it too.
        pools.Find("MageBall").GetComponent<EZObjectPool>().Template.GetComponent<MageBall>().explosionSrc = explosion;
        // ArcherBall.BallSkillNormal draws from this pool, and its balls count as the archer's.
        Pool(pools, "ArcherNormalBall", BallPrefab("ArcherNormalBall", prefabs, typeof(ArcherNormalBall), CHARACTERTYPE.ARCHER));
        // SkillFireBall asks for this pool by the name given in FireBall's comment.
        Pool(pools, "火球", Shot("FireBall", prefabs, typeof(FireBall)));

        Pool(pools, "Block", Brick("Block", prefabs, typeof(Block)));
        // The invincible brick uses the plain Block component; only its pool name and template
        // name differ from Block.
        Pool(pools, "Block_Invincible", Brick("Block_Invincible", prefabs, typeof(Block)));
        Pool(pools, "Block_Gold", Brick("Block_Gold", prefabs, typeof(BlockGold)));
        Pool(pools, "Block_Launcher", Brick("Block_Launcher", prefabs, typeof(BlockLauncher)));
        Pool(pools, "Block_RadialFire", Brick("Block_RadialFire", prefabs, typeof(BlockRadialFire)));
        Pool(pools, "Block_Teleport", Brick("Block_Teleport", prefabs, typeof(BlockTeleport)));
        // The bomb brick gets the shared explosion before its pool takes it as template.
        GameObject bomb = Brick("Block_Bomb", prefabs, typeof(BlockBomb));
        bomb.GetComponent<BlockBomb>().explosionSrc = explosion;
        Pool(pools, "Block_Bomb", bomb);

        // The bricks' fired shots are EnemyBalls tagged EnemyAttack, which BrickBarCollision
        // treats as shots that hurt the nearest hero.
        foreach (string name in new[] { "BlockFireObj", "BlockRadialFireObj" })
        {
            GameObject shot = Shot(name, prefabs, typeof(EnemyBall));
            shot.tag = "EnemyAttack";
            Pool(pools, name, shot);
        }
        // Coins are kinematic trigger circles of radius 0.15 tagged Coin.
        GameObject coin = Trigger(Obj("Coin", prefabs, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ShootObject)), 0.15f);
        coin.tag = "Coin";
        Pool(pools, "Coin", coin);
    }

    /// <summary>
    /// PoolName is the key ObjectPoolManager.TryGetNextObject is called with; AutoResize lets a
    /// pool grow rather than run dry when every object is in use.
    /// </summary>
    static void Pool(Transform pools, string name, GameObject template)
    {
        EZObjectPool pool = Obj(name, pools, typeof(EZObjectPool)).GetComponent<EZObjectPool>();
        pool.PoolName = name;
        pool.Template = template;
        pool.AutoResize = true;
    }

    // A trigger circle on a kinematic body: it meets colliders while code moves it.
    static GameObject Trigger(GameObject go, float radius)
    {
        go.GetComponent<Rigidbody2D>().isKinematic = true;
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.GetComponent<CircleCollider2D>().radius = radius;
        return go;
    }

    /// <summary>
    /// Hero ball templates go on layer 8 so they pass through each other, and their circle is
    /// assigned to Ball.collider2D.
    /// </summary>
    static GameObject BallPrefab(string name, Transform prefabs, Type type, CHARACTERTYPE charType)
    {
        GameObject go = Obj(name, prefabs, type, typeof(CircleCollider2D));
        go.layer = BallLayer;
        // The cast requires type to derive from Ball.
        Ball ball = (Ball)go.GetComponent(type);
        ball.collider2D = go.GetComponent<CircleCollider2D>();
        ((CircleCollider2D)ball.collider2D).radius = 0.15f;
        // myCharType is fixed on the template, so each pooled ball carries the hero it belongs to.
        ball.myCharType = charType;
        return go;
    }

    // A shot that flies as fired: a trigger (its Ball.collider2D left empty, so Ball.OnEnable keeps it one).
    static GameObject Shot(string name, Transform prefabs, Type type)
    {
        GameObject go = Obj(name, prefabs, type, typeof(CircleCollider2D));
        // Shots are triggers with the same 0.15 radius as hero balls.
        go.GetComponent<CircleCollider2D>().isTrigger = true;
        go.GetComponent<CircleCollider2D>().radius = 0.15f;
        return go;
    }

    static GameObject Brick(string name, Transform prefabs, Type type)
    {
        // Bricks are tagged Block and sized 0.56 by 0.6; their sprite lives on a child named
        // Sprite, wired into the brick's spriteRenderer field.
        GameObject go = Obj(name, prefabs, type, typeof(BoxCollider2D));
        go.tag = "Block";
        go.GetComponent<BoxCollider2D>().size = new Vector2(0.56f, 0.6f);
        Set(go.GetComponent(type), "spriteRenderer", Obj("Sprite", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        return go;
    }

    // The overlay canvas: the touch panels, the HUD, the skill UI and every popup, with UIManager on the canvas.
    static void Interface(GameManager gm, Transform prefabs, Transform pools)
    {
        Transform canvas = Canvas("Canvas");
        // UIManager sits on the canvas itself, and everything below is wired into it.
        UIManager ui = canvas.gameObject.AddComponent<UIManager>();

        TouchManager touch = UI("touchManager", canvas, typeof(TouchManager)).GetComponent<TouchManager>();
        Set(ui, "touchManager", touch);
        // GameManager and the shooting panel hold the same TouchPad, a child of the panel.
        touch.ballShootTouch = UI("ballShootTouch", canvas, typeof(TouchPanel));
        gm.touchPad = UI("touchPad", touch.ballShootTouch.transform, typeof(TouchPad)).GetComponent<TouchPad>();
        touch.ballShootTouch.GetComponent<TouchPanel>().touchPad = gm.touchPad;

        Transform hud = UI("mainUIObj", canvas).transform;
        Set(ui, "mainUIObj", hud.gameObject);
        ui.scoreText = Text("scoreText", hud);
        // These object names double as UIManager field names, and StageClear later finds three of
        // them under the HUD by name, so renaming one breaks both.
        foreach (string name in new[] { "ballCountText", "ballDamageText", "physicsDamageText", "magicDamageText", "magicTotal", "meleeTotal" })
            Set(ui, name, Text(name, hud));
        Set(ui, "swipeToSkillText", Text("swipeToSkillText", hud, "Swipe up to use the skill").gameObject);
        Button("Pause", hud, ui.Pause);
        Button("TutorialOpen", hud, ui.TutorialOpen);

        DockCharacter dock = UI("dockTrans", hud, typeof(DockCharacter)).GetComponent<DockCharacter>();
        Set(ui, "dockTrans", dock.transform);
        gm.dockCharacter = dock;
        // Three slots: DockCharacter.Reset fills one per hero on the bar and hides the rest, so at
        // most three heroes are shown.
        dock.slots = new CharacterInfo[3];
        for (int i = 0; i < 3; i++)
        {
            CharacterInfo info = UI("slots[" + i + "]", dock.transform, typeof(CharacterInfo)).GetComponent<CharacterInfo>();
            info.skillGauge = Image("skillGauge", info.transform);
            info.healthGauge = Image("healthGauge", info.transform);
            // The blink effect sits on the skill gauge's object and is stored in the slot's bci
            // field.
            Set(info, "bci", info.skillGauge.gameObject.AddComponent<BlinkColorImage>());
            dock.slots[i] = info;
        }

        // Full-screen overlay images, each wired to the UIManager field of the same name.
        foreach (string name in new[] { "blackScreen", "bloodScreen", "whiteScreen" })
            Set(ui, name, Image(name, canvas));

        SkillUIGroup skills = UI("skillUIGroup", canvas, typeof(SkillUIGroup)).GetComponent<SkillUIGroup>();
        // The skill UI starts hidden and is shared by UIManager and GameManager.
        skills.gameObject.SetActive(false);
        Set(ui, "skillUIGroup", skills.gameObject);
        gm.skillUIGroup = skills;
        // Two rows of three skill buttons each.
        skills.buttons = SkillButtons("buttons", skills.transform);
        skills.buttons2 = SkillButtons("buttons2", skills.transform);

        Set(ui, "skillCutPosition", UI("skillCutPosition", canvas).transform);
        // The cut scene is a template under the prefab root, used both as UIManager's skillCutSrc
        // and as the SkillCutScene pool's template.
        SkillCutScene cut = UI("SkillCutScene", prefabs, typeof(SkillCutScene), typeof(Animator)).GetComponent<SkillCutScene>();
        cut.bgImage = Image("bgImage", cut.transform);
        cut.charImgae = Image("charImgae", cut.transform);
        cut.anim = cut.GetComponent<Animator>();
        // Unscaled time lets the cut scene animate even when Time.timeScale is lowered or zero.
        cut.anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        Set(ui, "skillCutSrc", cut.gameObject);
        Pool(pools, "SkillCutScene", cut.gameObject);

        // The Text is on the same object, which GetComponentInChildren in DamageText.SetDamage
        // also finds.
        gm.damageTextSrc = UI("DamageText", prefabs, typeof(Text), typeof(DamageText));

        StageClear(ui, canvas, hud);
        ChangeCharacterPopup(ui, canvas);
        OneMore(ui, canvas);
        ScoreScene(ui, canvas, prefabs);

        // The pause popup starts hidden; its Pause button calls the same UIManager.Pause as the
        // HUD's.
        GameObject pause = UI("pausePopup", canvas);
        pause.SetActive(false);
        Set(ui, "pausePopup", pause);
        Button("Pause", pause.transform, ui.Pause);
        Button("GoHome", pause.transform, ui.GoHome);

        // tutorial is declared first so the click handler can capture it; it is assigned before
        // any click can run, and a click hides the tutorial object itself.
        GameObject tutorial = null;
        tutorial = Button("tutorialObj", canvas, () => tutorial.SetActive(false)).gameObject;
        ui.tutorialObj = tutorial;
        Set(ui, "touchBlockObj", Image("touchBlockObj", canvas).gameObject);
        Set(ui, "loadingObj", Image("loadingObj", canvas).gameObject);
    }

    static CharacterSkillButton[] SkillButtons(string name, Transform group)
    {
        CharacterSkillButton[] buttons = new CharacterSkillButton[3];
        for (int i = 0; i < 3; i++)
        {
            // The button is made without a listener because the CharacterSkillButton it calls does
            // not exist until the next line.
            Button b = Button(name + "[" + i + "]", group, null);
            CharacterSkillButton skill = b.gameObject.AddComponent<CharacterSkillButton>();
            b.onClick.AddListener(skill.Fire);
            // The bottom image is the button's own Image; the top image is a child.
            skill.myBottomImage = b.GetComponent<Image>();
            skill.myTopImage = Image("myTopImage", b.transform);
            buttons[i] = skill;
        }
        return buttons;
    }

    // The stage-clear popup: three cards that fly in, turn and are picked.
    static void StageClear(UIManager ui, Transform canvas, Transform hud)
    {
        StageClearPopup scp = UI("stageClearObj", canvas, typeof(StageClearPopup)).GetComponent<StageClearPopup>();
        scp.gameObject.SetActive(false);
        ui.stageClearObj = scp.gameObject;
        ui.scp = scp;
        scp.backImage = Image("backImage", scp.transform);
        scp.bannerTrans = (RectTransform)Text("bannerTrans", scp.transform, "Stage clear: pick a card").transform;
        Card[] cards = new Card[3];
        RectTransform[] rects = new RectTransform[3];
        for (int i = 0; i < 3; i++)
        {
            // Card objects are named card01 to card03, and each click runs that card's SelectCard.
            Button b = Button("card0" + (i + 1), scp.transform, null);
            Card card = b.gameObject.AddComponent<Card>();
            b.onClick.AddListener(card.SelectCard);
            card.insideImage = Image("insideImage", b.transform);
            card.myMaskImage = Image("myMaskImage", b.transform);
            card.cardText = Text("cardText", b.transform);
            card.emblumImg = Image("emblumImg", b.transform);
            // Each card keeps the HUD's stat texts, found by the names set in Interface.
            card.manaTrans = (RectTransform)hud.Find("magicDamageText");
            card.meleeTrans = (RectTransform)hud.Find("physicsDamageText");
            card.balldmgTrans = (RectTransform)hud.Find("ballDamageText");
            cards[i] = card;
            rects[i] = (RectTransform)b.transform;
        }
        // The three cards and their rects fill the popup's numbered fields in order.
        scp.card01 = cards[0];
        scp.card02 = cards[1];
        scp.card03 = cards[2];
        scp.cardTrans01 = rects[0];
        scp.cardTrans02 = rects[1];
        scp.cardTrans03 = rects[2];
    }

    // The hero card popup: the party's cards, the drawn card, and the Change/DontChange buttons.
    static void ChangeCharacterPopup(UIManager ui, Transform canvas)
    {
        ChangeCharacter cc = UI("changeCharacterPopup", canvas, typeof(ChangeCharacter)).GetComponent<ChangeCharacter>();
        cc.gameObject.SetActive(false);
        Set(ui, "changeCharacterPopup", cc.gameObject);
        // The same ChangeCharacter is held in two UIManager fields, one set by name and one
        // directly.
        Set(ui, "changeCharacterS", cc);
        ui.changeCharacter = cc;
        cc.backImg = Image("backImg", cc.transform);
        cc.chars = new CharacterCard[3];
        for (int i = 0; i < 3; i++)
        {
            Button b = Button("chars[" + i + "]", cc.transform, null);
            CharacterCard card = b.gameObject.AddComponent<CharacterCard>();
            b.onClick.AddListener(card.SelectChangeCharacter);
            card.myButton = b;
            card.myImage = b.GetComponent<Image>();
            card.bgImage = Image("bgImage", b.transform);
            card.maskImage = Image("maskImage", b.transform);
            card.textImage = Text("textImage", b.transform);
            card.emblemImg = Image("emblemImg", b.transform);
            cc.chars[i] = card;
        }
        // The drawn card carries its own Image beside DrawCard, with its picture parts as
        // children.
        Transform draw = UI("drawCard", cc.transform, typeof(Image), typeof(DrawCard)).transform;
        cc.drawCard = draw.GetComponent<DrawCard>();
        cc.drawCard.bgImage = Image("bgImage", draw);
        cc.drawCard.maskImage = Image("maskImage", draw);
        cc.drawCard.textImage = Text("textImage", draw);
        cc.drawCard.emblemImg = Image("emblemImg", draw);
        cc.dontChange = Button("dontChange", cc.transform, cc.DontChange);
        cc.change = Button("change", cc.transform, cc.Change);
    }

    // The one-more popup: a No and a Yes card.
    static void OneMore(UIManager ui, Transform canvas)
    {
        OneMorePopup om = UI("oneMorePopup", canvas, typeof(OneMorePopup)).GetComponent<OneMorePopup>();
        om.gameObject.SetActive(false);
        Set(ui, "oneMorePopup", om.gameObject);
        om.backGround = Image("backGround", om.transform);
        om.banner = (RectTransform)Text("banner", om.transform, "One more try?").transform;
        // Each answer card is its button's RectTransform; its mask image and text are children of
        // it.
        om.noCard = (RectTransform)Button("OneMoreNo", om.transform, om.OneMoreNo).transform;
        om.noImgMask = Image("noImgMask", om.noCard);
        om.noTextObject = Text("noTextObject", om.noCard, "No").gameObject;
        om.yesCard = (RectTransform)Button("OneMoreYes", om.transform, om.OneMoreYes).transform;
        om.yesImgMask = Image("yesImgMask", om.yesCard);
        om.yesTextObject = Text("yesTextObject", om.yesCard, "Yes: watch a video").gameObject;
    }

    // The score screen at the end of a run.
    static void ScoreScene(UIManager ui, Transform canvas, Transform prefabs)
    {
        GameObject score = UI("scoreSceneObj", canvas);
        score.SetActive(false);
        Set(ui, "scoreSceneObj", score);
        Button("LeaderBoardShow", score.transform, ui.LeaderBoardShow);
        Button("AchievementShow", score.transform, ui.AchievementShow);
        // UniShare rides on the Share button's object and is kept in UIManager.uniShare.
        ui.uniShare = Button("Share", score.transform, ui.Share).gameObject.AddComponent<UniShare>();
        ui.coinButton = Button("coinButton", score.transform, ui.ShowAdAndGetCoin);
        // The coin picture is a template under the prefab root, not a child of the score screen.
        ui.coinUISrc = Image("coinUI", prefabs).gameObject;
        // Sound and music each get an on and an off button, all four stored in UIManager.
        ui.soundOn = Button("soundOn", score.transform, ui.SoundOn).gameObject;
        ui.soundOff = Button("soundOff", score.transform, ui.SoundOff).gameObject;
        ui.musicOn = Button("musicOn", score.transform, ui.MusicOn).gameObject;
        ui.musicOff = Button("musicOff", score.transform, ui.MusicOff).gameObject;
        Button("GoHome", score.transform, ui.GoHome);
    }
}
