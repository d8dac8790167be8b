// Rule tests of the run's flow (issue 7): the launch from the touch pad, dragging the hero bar (and its stun), skill mode,
// and the march to the next stage after a card. The few objects these rules need are built here with SceneKit.
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using EZObjectPools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

public class FlowTests
{
    static bool Shown(string name) { return Harness.Find(name) != null; }

    static Harness Open()
    {
        Harness h = new Harness();
        PlayerLoop.RegisterScene("FlowTest", Build);
        SceneManager.LoadScene("FlowTest");
        h.Run("wait 0.1");
        return h;
    }

    static void Build()
    {
        GameObject cam = Obj("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        Obj("PlayerInfo", null, typeof(PlayerInfo));
        Obj("IapManager", null, typeof(IapManager));
        Obj("StageManager", null, typeof(StageManager));
        Transform pre = PrefabRoot("prefabs");

        GameObject ball = Obj("Ball", pre, typeof(Ball), typeof(CircleCollider2D));
        ball.GetComponent<Ball>().collider2D = ball.GetComponent<CircleCollider2D>();
        GameObject block = Obj("Block", pre, typeof(Block));
        Obj("sprite", block.transform, typeof(SpriteRenderer));
        Set(block.GetComponent<Block>(), "sprites", new Sprite[0]);
        GameObject pools = Obj("pools", null, typeof(ObjectPoolManager));
        foreach (GameObject t in new[] { ball, block })
        {
            EZObjectPool p = Obj(t.name, pools.transform, typeof(EZObjectPool)).GetComponent<EZObjectPool>();
            p.Template = t; p.PoolName = t.name; p.AutoResize = true;
        }

        GameObject hero = Obj("Mage", pre, typeof(CharacterHealth));
        Obj("sprite", hero.transform, typeof(SpriteRenderer), typeof(RotateLocalZ));
        hero.GetComponent<Character>().stunBingBingObj = Obj("stun", hero.transform);
        Obj("heroes", null, typeof(CharacterSpawnManager)).GetComponent<CharacterSpawnManager>().mageSrc = hero;

        GameObject monster = Obj("Slime", pre, typeof(Enemy), typeof(EnemyHealth));
        monster.GetComponent<Enemy>().collider2Ds = new Collider2D[0];
        EnemyManager em = Obj("enemies", null, typeof(EnemyManager)).GetComponent<EnemyManager>();
        em.Slime_1 = em.Golem_1 = em.Skeleton_1 = em.Goblin_1 = em.Mimic_1 = monster;

        var row = new BlockLine { Slotlist = Enumerable.Repeat(BlockType.NORMAL, 8).ToList() };
        var map = new blockLineList { BlockLineList = new List<BlockLine> { row } };
        Obj("blocks", null, typeof(BlockManager)).GetComponent<BlockManager>().blockStageList = Enumerable.Repeat(map, 15).ToList();

        GameObject barGo = Obj("characterBarGroup", null, typeof(CharacterBarGroup), typeof(BoxCollider2D), typeof(CharacterBarPositionLimit));
        barGo.transform.position = new Vector3(0f, -3.5f, 0f);
        CharacterBarGroup bar = barGo.GetComponent<CharacterBarGroup>();
        bar.characterList = new List<Character>();
        bar.barList = new List<Transform>();
        bar.magicBarSrc = Obj("bar", pre);
        Set(bar, "barTrans", barGo.transform);

        Transform canvas = Canvas("Canvas");
        TouchManager touch = UI("touchManager", canvas, typeof(TouchManager)).GetComponent<TouchManager>();
        touch.ballShootTouch = UI("ballShootTouch", canvas, typeof(TouchPanel));
        TouchPad pad = UI("touchPad", touch.ballShootTouch.transform, typeof(TouchPad)).GetComponent<TouchPad>();
        touch.ballShootTouch.GetComponent<TouchPanel>().touchPad = pad;

        GameObject skillGroup = UI("skillUIGroup", canvas, typeof(SkillUIGroup));
        skillGroup.GetComponent<SkillUIGroup>().buttons = new[] { SkillButton("skillButton", skillGroup.transform) };
        skillGroup.GetComponent<SkillUIGroup>().buttons2 = new[] { SkillButton("skillButton2", skillGroup.transform) };
        skillGroup.SetActive(false);

        StageClearPopup scp = UI("stageClear", canvas, typeof(StageClearPopup)).GetComponent<StageClearPopup>();
        scp.backImage = Image("back", scp.gameObject.transform);
        scp.bannerTrans = (RectTransform)UI("banner", scp.gameObject.transform).transform;
        scp.cardTrans01 = (RectTransform)(scp.card01 = MakeCard("card01", scp.gameObject.transform)).gameObject.transform;
        scp.cardTrans02 = (RectTransform)(scp.card02 = MakeCard("card02", scp.gameObject.transform)).gameObject.transform;
        scp.cardTrans03 = (RectTransform)(scp.card03 = MakeCard("card03", scp.gameObject.transform)).gameObject.transform;
        scp.gameObject.SetActive(false);

        UIManager ui = Obj("UIManager", canvas, typeof(UIManager)).GetComponent<UIManager>();
        foreach (string f in new[] { "blackScreen", "bloodScreen", "whiteScreen" }) Set(ui, f, Image(f, canvas));
        Set(ui, "skillUIGroup", skillGroup);
        Set(ui, "swipeToSkillText", UI("swipeToSkillText", canvas));
        Set(ui, "dockTrans", UI("dock", canvas).transform);
        Set(ui, "touchManager", touch);
        ui.tutorialObj = UI("tutorial", canvas);
        ui.scp = scp;
        ui.stageClearObj = scp.gameObject;

        GameManager gm = Obj("GameManager", null, typeof(GameManager), typeof(LineRenderer)).GetComponent<GameManager>();
        gm.mainCamera = cam.transform;
        gm.lineRenderer = gm.GetComponent<LineRenderer>();
        gm.characterBarGroup = bar;
        gm.touchPad = pad;
        gm.skillUIGroup = skillGroup.GetComponent<SkillUIGroup>();
        gm.backTree = Obj("backTree", null, typeof(BackTree)).GetComponent<BackTree>();
        gm.stageLoops = new[] { Obj("ground", null, typeof(StageLoop)).GetComponent<StageLoop>() };
    }

    static CharacterSkillButton SkillButton(string name, Transform parent)
    {
        Button b = Button(name, parent, null);
        CharacterSkillButton s = b.gameObject.AddComponent<CharacterSkillButton>();
        s.myTopImage = Image("top", b.gameObject.transform);
        s.myBottomImage = Image("bottom", b.gameObject.transform);
        b.onClick.AddListener(s.Fire);
        return s;
    }

    static Card MakeCard(string name, Transform parent)
    {
        GameObject go = UI(name, parent, typeof(Image), typeof(Button), typeof(Card));
        Card c = go.GetComponent<Card>();
        c.myMaskImage = Image("mask", go.transform);
        c.insideImage = Image("inside", go.transform);
        c.emblumImg = Image("emblum", go.transform);
        c.cardText = Text("text", go.transform);
        go.GetComponent<Button>().onClick.AddListener(c.SelectCard);
        return c;
    }

    [Fact]
    public void TouchPad_PullAimsLineReleaseLaunchesTapStarts()
    {
        using (Harness h = Open())
        {
            GameManager gm = GameManager.Instance;
            TouchPanel panel = Harness.Find("ballShootTouch").GetComponent<TouchPanel>();
            Assert.Equal(0f, Time.timeScale);

            // A pull 192 px (one world unit) down draws the aim line 1.5 units straight up from the ball.
            PointerEventData e = new PointerEventData(null) { position = new Vector2(540f, 960f) };
            panel.OnPointerDown(e);
            e.position = new Vector2(540f, 768f);
            panel.OnDrag(e);
            h.Run("wait 0.05");
            Vector3 from = gm.lineRenderer.GetPosition(0), to = gm.lineRenderer.GetPosition(1);
            Assert.Equal(0f, to.x - from.x, 3);
            Assert.Equal(1.5f, to.y - from.y, 3);

            panel.OnPointerUp(e);
            Assert.True(gm.isBallShoot && gm.isNowPlaying && Time.timeScale == 1f);
            Assert.False(gm.startBall.rigidbody2D.isKinematic);
            Assert.False(Shown("ballShootTouch"));
            Assert.Equal(Vector3.zero, gm.lineRenderer.GetPosition(1));

            // Ready again (as after a march): a tap without a drag starts the run too.
            gm.isBallShoot = false;
            gm.ReadyGame();
            h.Run("click ballShootTouch");
            Assert.True(gm.isBallShoot && Time.timeScale == 1f && !Shown("ballShootTouch"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void Drag_MovesBarSidewaysWithinScreenNotWhileStunned()
    {
        using (Harness h = Open())
        {
            h.Run("click ballShootTouch");
            Transform bar = GameManager.Instance.characterBarGroup.gameObject.transform;
            Character hero = GameManager.Instance.characterBarGroup.characterList[0];

            h.Run("drag touchManager 216 300");   // 216 px = 1.125 world units; y is ignored
            Assert.Equal(1.125f, bar.position.x, 3);
            Assert.Equal(-3.5f, bar.position.y, 3);

            GameManager.Instance.characterBarGroup.Stun(0.5f);
            h.Run("drag touchManager -216 0");
            Assert.Equal(1.125f, bar.position.x, 3);
            Assert.True(hero.stunBingBingObj.activeSelf);
            h.Run("wait 0.5", "drag touchManager 1000 0");
            Assert.Equal(2.8125f, bar.position.x, 3);   // the screen's right edge
            Assert.False(hero.stunBingBingObj.activeSelf);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void SwipeUp_WithChargedSkill_SlowsTimeAndSkillButtonFiresIt()
    {
        using (Harness h = Open())
        {
            h.Run("click ballShootTouch");
            Character hero = GameManager.Instance.characterBarGroup.characterList[0];
            h.Run("drag touchManager 0 400");
            Assert.Equal(1f, Time.timeScale);   // nothing charged: no skill mode

            hero.AddSkillCoolTime(1000f);
            h.Run("wait 0.1");
            Assert.True(Shown("swipeToSkillText"));
            h.Run("drag touchManager 0 400", "wait 0.2");
            Assert.True(Time.timeScale < 0.1f && Shown("skillButton") && !Shown("skillButton2"));
            Assert.False(Shown("swipeToSkillText"));

            h.Run("click skillButton", "wait 0.5");
            Assert.Equal(0f, hero.SkillCoolRatio());
            Assert.True(Time.timeScale == 1f && !Shown("skillUIGroup"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void Card_StartsMarchToNewBricksAndMonster_RunSaved()
    {
        using (Harness h = Open())
        {
            Enemy first = EnemyManager.Instance.bossEnemy;
            BlockManager.Instance.AllBlockDestroy();
            UIManager.Instance.StageClear();
            h.Run("wait 2");
            Harness.Find("card01").GetComponent<Card>().SetCard(CARDTYPE.BALLCOUNT);
            h.Run("click card01", "wait 1.5");
            Assert.False(Shown("backTree"));   // put away for the march

            h.Run("wait 2.5");
            Assert.Equal(8, BlockManager.Instance.spawnBlockList.Count(b => b.activeSelf));
            Assert.NotSame(first, EnemyManager.Instance.bossEnemy);
            Assert.True(Shown("backTree") && Shown("ballShootTouch") && !Shown("stageClear"));
            Assert.Equal(3, (int)GameManager.Instance.BALLCOUNT);   // the card's ball and the march's
            Assert.Equal(3, ObscuredPrefs.GetInt("savedBallCount"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
