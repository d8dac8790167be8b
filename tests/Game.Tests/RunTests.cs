// A new run, aiming, play, pause and a saved run, each played from the start as a player would: the hero chosen on
// the menu's cards, then touches, drags, the back key and waits, through the game scene's builder and the player loop;
// and the rules of the brick kinds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static Player;

public class RunTests
{
    [Fact]
    public void NewRun_HeroBricksMonsterTextsAndTutorial()
    {
        // The -390 drag focuses the warrior, so the party starts with him alone. The tutorial is
        // kept so that it can be tested here.
        using (Harness h = NewRun(browse: "drag touchCheck -390 0", keepTutorial: true))
        {
            CharacterBarGroup bar = GameManager.Instance.characterBarGroup;
            Assert.Equal(new[] { CHARACTERTYPE.WARRIOR }, bar.characterList.Select(c => c.myType));
            // A new run starts on map 0. Every slot of that map's lines that is not NONE must be
            // one Block in the scene, so the two counts are equal.
            Assert.Equal(0, BlockManager.Instance.blockNum);
            Assert.Equal(BlockManager.Instance.blockStageList[0].BlockLineList.Sum(l => l.Slotlist.Count(s => s != BlockType.NONE)),
                Object.FindObjectsOfType(typeof(Block)).Length);
            Assert.EndsWith("_1", EnemyManager.Instance.spawnEnemyType.ToString());
            Assert.True(EnemyManager.Instance.bossEnemy.gameObject.activeInHierarchy);
            // The HUD at the start shows score 0, ball count +1, ball damage 10, both multipliers
            // x1, and both totals 10.
            string hud = h.Run("show mainUIObj");
            foreach (string text in new[] { "scoreText [on] \"0\"", "ballCountText [on] \"+1\"", "ballDamageText [on] \"10\"",
                "physicsDamageText [on] \"x1\"", "magicDamageText [on] \"x1\"", "magicTotal [on] \"10\"", "meleeTotal [on] \"10\"" })
                Assert.Contains(text, hud);

            Assert.NotNull(Harness.Find("tutorialObj"));
            // A click hides the tutorial, and TutorialOpen brings it back.
            h.Run("click tutorialObj");
            Assert.Null(Harness.Find("tutorialObj"));
            h.Run("click TutorialOpen");
            Assert.NotNull(Harness.Find("tutorialObj"));
            Assert.Empty(PlayerLoop.Errors);

            // After a restart the run resumes in the game scene without the tutorial.
            h.Restart().Run("wait 2");
            Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
            Assert.Null(Harness.Find("tutorialObj"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void AimAndLaunch_AimLineThenBallsOneByOne()
    {
        using (Harness h = NewRun())
        {
            GameManager gm = GameManager.Instance;
            // The start ball plus two ups gives the three balls counted after the launch.
            gm.BallCountUp(); // as two ball cards would
            gm.BallCountUp();

            // A pull down on the play area aims up: the line runs 1.5 units from the ball, away from the pull.
            GameObject panel = Harness.Find("ballShootTouch");
            // Events go straight to the panel so that press, drag and release can each be checked
            // in turn.
            PointerEventData e = new PointerEventData(null) { position = new Vector2(540f, 960f) };
            ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(panel, x => x.OnPointerDown(e));
            e.position += new Vector2(0f, -300f);
            // The pull is 300 px down. After 0.1 s the aim line starts at the start ball and its
            // second point is 1.5 units higher.
            ExecuteEvents.ExecuteHierarchy<IDragHandler>(panel, x => x.OnDrag(e));
            h.Run("wait 0.1");
            Vector3 from = gm.lineRenderer.GetPosition(0), to = gm.lineRenderer.GetPosition(1);
            Assert.Equal(gm.startBall.transform.position.x, from.x, 3);
            Assert.Equal(1.5f, to.y - from.y, 3);

            // The release fires: the shoot flag is set, the launch panel is removed, and the
            // line's end is reset to zero.
            ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(panel, x => x.OnPointerUp(e));
            Assert.True(gm.isBallShoot);
            Assert.Null(Harness.Find("ballShootTouch"));
            Assert.Equal(Vector3.zero, gm.lineRenderer.GetPosition(1));
            // The waits add up to 0.05, 0.2 and 0.3 s after the release. The counts 1, 2, 3 fit
            // balls leaving about 0.12 s apart, at 0, 0.12 and 0.24 s.
            int[] counts = new[] { "wait 0.05", "wait 0.15", "wait 0.1" }.Select(w => { h.Run(w); return Balls().Count; }).ToArray();
            Assert.Equal(new[] { 1, 2, 3 }, counts);
            // Every ball in flight has its physics on.
            Assert.True(Balls().All(b => !b.rigidbody2D.isKinematic));
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void Play_BarBallBricksMonsterDamageAndCoins()
    {
        using (Harness h = NewRun())
        {
            Transform bar = GameManager.Instance.characterBarGroup.transform;
            // edge is the world x of the screen's right side. A 10-unit drag either way stops the
            // bar at +edge or −edge.
            float edge = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x;
            h.Run(Drag("touchManager", 10f), "wait 0.1");
            Assert.Equal(edge, bar.position.x, 3);
            h.Run(Drag("touchManager", -10f), "wait 0.1");
            Assert.Equal(-edge, bar.position.x, 3);
            // Dragging by edge from −edge brings the bar back to x 0, so the start ball falls onto
            // it.
            h.Run(Drag("touchManager", edge), "drag ballShootTouch 0 -300", "wait 0.6");

            // The neutral start ball fell on the mage, who sent it back up as his own ball.
            Ball ball = Assert.Single(Balls());
            Assert.IsType<MageBall>(ball);
            Assert.True(ball.rigidbody2D.velocity.y > 0f);

            // Bricks and coins are counted before play. Play must break some bricks, and the 1.5 s
            // wait after the clear must raise the coins.
            int bricks = Object.FindObjectsOfType(typeof(Block)).Length, coins = PlayerInfo.Instance.Coin;
            Play(h, 60f, () => GameManager.Instance.isStageClear);
            Assert.True(GameManager.Instance.isStageClear);
            Assert.NotEmpty(Object.FindObjectsOfType(typeof(DamageText)));
            Assert.True(Object.FindObjectsOfType(typeof(Block)).Length < bricks);
            h.Run("wait 1.5"); // the stage's end breaks the rest; coins fly to the heroes
            Assert.True(PlayerInfo.Instance.Coin > coins);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void PauseAndResumeByButtonOrBackKey_ThenHome()
    {
        using (Harness h = NewRun())
        {
            // A ball is in flight 0.2 s after the launch. It must not move during the 1 s pause,
            // and it must move within 0.1 s of the resume.
            h.Run("drag ballShootTouch 0 -300", "wait 0.2");
            Ball ball = Balls()[0];
            Vector3 at = ball.transform.position;
            h.Run("click Pause", "wait 1");
            Assert.NotNull(Harness.Find("pausePopup"));
            Assert.Equal(at, ball.transform.position);
            // The path picks the popup's own Pause button, which resumes, rather than the HUD's
            // button of the same name.
            h.Run("click Canvas/pausePopup/Pause", "wait 0.1");
            Assert.Null(Harness.Find("pausePopup"));
            Assert.NotEqual(at, ball.transform.position);

            // Each press of the back key toggles the pause, and the time scale goes to 0 and back
            // to 1.
            h.Run("key Escape");
            Assert.NotNull(Harness.Find("pausePopup"));
            Assert.Equal(0f, Time.timeScale);
            h.Run("key Escape");
            Assert.Null(Harness.Find("pausePopup"));
            Assert.Equal(1f, Time.timeScale);

            // Going home from the pause popup leaves no saved run behind.
            h.Run("key Escape", "click GoHome", "wait 1");
            Assert.Equal("mainScene", SceneManager.GetActiveScene().name);
            Assert.NotNull(Harness.Find("Play"));
            Assert.False(PlayerInfo.Instance.haveSavedFile);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void RunSavedAtAStage_ResumesAfterRestart()
    {
        using (Harness h = NewRun())
        {
            // The first stage played to its end, a card picked, and the march to the next stage, which saves the run.
            h.Run("drag ballShootTouch 0 -300");
            Play(h, 60f, () => GameManager.Instance.isStageClear);
            // The 3 s wait brings up the cards and the 8 s wait covers the march. The saved run is
            // then at stage 1.
            h.Run("wait 3", "click card01", "wait 8");
            Assert.Equal(1, StageManager.Instance.STAGENUMBER);
            string[] party = GameManager.Instance.characterBarGroup.characterList.Select(c => c.myType.ToString()).ToArray();
            // These values, taken before the restart, must all come back after it, along with a
            // score of 1 for the one stage cleared.
            int map = BlockManager.Instance.blockNum, balls = GameManager.Instance.BALLCOUNT;
            ENEMYTYPE monster = EnemyManager.Instance.spawnEnemyType;
            Assert.Empty(PlayerLoop.Errors);

            h.Restart().Run("wait 2");
            Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
            Assert.Equal(party, GameManager.Instance.characterBarGroup.characterList.Select(c => c.myType.ToString()));
            Assert.Equal(1, StageManager.Instance.STAGENUMBER);
            Assert.Equal(map, BlockManager.Instance.blockNum);
            Assert.Equal(monster, EnemyManager.Instance.spawnEnemyType);
            Assert.Equal(balls, (int)GameManager.Instance.BALLCOUNT);
            Assert.Contains("scoreText [on] \"1\"", h.Run("show scoreText"));
            Assert.NotNull(Harness.Find("ballShootTouch"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    // A ball from the start pool, fired at a spot and taken away once it has hit what is there.
    static void Hit(Harness h, Vector3 from, Vector3 dir)
    {
        // Turning the ball off after 0.1 s keeps it from bouncing on to other bricks, so each call
        // is one hit.
        GameObject go;
        ObjectPoolManager.TryGetNextObject("Ball", from, Quaternion.identity, out go);
        go.GetComponent<Ball>().Fire(dir);
        h.Run("wait 0.1");
        go.SetActive(false);
    }

    static Block BrickAt(int x, int y)
    {
        // FindObjectsOfType returns only active objects, so this gives null once the brick is
        // gone.
        return Object.FindObjectsOfType(typeof(Block)).Cast<Block>().FirstOrDefault(b => b.posX == x && b.posY == y);
    }

    [Fact]
    public void Bricks_EveryKindAnswersBallHitsByItsRule()
    {
        using (Harness h = NewRun())
        {
            // The launch with the bar aside (its ball falls away, kept in play so the run goes on), the monster and the
            // first map gone (as at a stage's end), and a map of every kind.
            Harness.Find("BallDeadZone").SetActive(false);
            // With BallDeadZone off, the ball the bar misses stays in play. The bar is moved 10
            // units left so it misses.
            h.Run(Drag("touchManager", -10f), "drag ballShootTouch 0 -300");
            EnemyManager.Instance.AllInActiveEnemy();
            BlockManager bm = BlockManager.Instance;
            // Each space-separated word is one row, and each character's index in the table string
            // is cast to a BlockType. The first row is row 0 and the last is row 4, as BrickAt
            // reads them.
            bm.blockStageList.Add(new blockLineList { BlockLineList = "3.5.i.t. ........ ........ ........ nbn.g.rl".Split(' ')
                .Select(r => new BlockLine { Slotlist = r.Select(c => (BlockType)".bn35gilrt".IndexOf(c)).ToList() }).ToList() });
            // The 3 s wait between clearing the old bricks and spawning the new map lets the
            // clearing finish.
            bm.AllBlockDestroy();
            h.Run("wait 3");
            bm.Spawn(bm.blockStageList.Count - 1);
            h.Run("wait 1.5");
            // Within 1.5 s of the spawn, some brick has fired a BlockFireObj shot.
            Assert.NotNull(Object.FindObjectsOfType(typeof(EnemyBall)).FirstOrDefault(s => s.name.StartsWith("BlockFireObj")));

            // A point half a unit below or above a tile, so a ball fired up or down from it
            // strikes that tile's brick.
            Func<int, int, Vector3> below = (x, y) => bm.GetPositionTile(x, y) + new Vector3(0f, -0.5f, 0f);
            Func<int, int, Vector3> above = (x, y) => bm.GetPositionTile(x, y) + new Vector3(0f, 0.5f, 0f);
            foreach (int x in new[] { 0, 1, 4, 6, 7 }) Hit(h, below(x, 4), Vector3.up);
            Assert.True(new[] { 0, 1, 2, 4, 6, 7 }.All(x => BrickAt(x, 4) == null)); // the bomb took its neighbour too
            // Besides the breaks, row 4's hits leave three coins and three BlockRadialFireObj
            // shots in play.
            Assert.Equal(3, Object.FindObjectsOfType(typeof(ShootObject)).Length);   // the gold brick's coins
            Assert.Equal(3, Object.FindObjectsOfType(typeof(EnemyBall)).Count(s => s.name.StartsWith("BlockRadialFireObj")));

            int coins = PlayerInfo.Instance.Coin;
            // The bar is dragged by the tile's x minus its own, so it sits under column 4 and the
            // falling coins reach the heroes within 3 s.
            h.Run(Drag("touchManager", bm.GetPositionTile(4, 4).x - GameManager.Instance.characterBarGroup.transform.position.x), "wait 3");
            Assert.True(PlayerInfo.Instance.Coin > coins);

            int[] hitsToBreak = new[] { 0, 2, 4 }.Select(x =>
            {
                int hits = 0;
                // The hits stop at 8. For column 4 the 8 is this cap, not a break, and the next
                // assertion shows that brick still there.
                while (BrickAt(x, 0) != null && hits < 8) { Hit(h, above(x, 0), Vector3.down); hits++; }
                return hits;
            }).ToArray();
            Assert.Equal(new[] { 3, 5, 8 }, hitsToBreak);
            Assert.NotNull(BrickAt(4, 0));

            // A hit moves the teleport brick to another tile without breaking it. Its posX and
            // posY follow it, so the grid position and the transform match.
            Block teleport = BrickAt(6, 0);
            Hit(h, above(6, 0), Vector3.down);
            Assert.True(teleport.gameObject.activeSelf);
            Assert.NotEqual(bm.GetPositionTile(6, 0), teleport.transform.position);
            Assert.Equal(bm.GetPositionTile(teleport.posX, teleport.posY), teleport.transform.position);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
