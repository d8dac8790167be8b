// The end of a stage and of a run, each played from the start as a player would: the hero
// chosen on the menu, the stage played or its monster felled, the cards, the hero card, the one-more popup and the
// score screen, through the game scene's builder and the player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static Player;

public class EndOfRunTests
{
    static void WaitFor(Harness h, Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++) h.Run("wait 0.1");
        Assert.True(done());
    }

    // The launch, then the player keeps the bar under the lowest ball or coin until the stage is cleared.
    static void PlayStage(Harness h)
    {
        h.Run("drag ballShootTouch 0 -300");
        Play(h, 60f, () => GameManager.Instance.isStageClear);
        WaitFor(h, () => Shown("stageClearObj"));
    }

    // The launch of every ball, then a blow that fells the stage's monster (the play itself is RunTests'); the cards come up.
    static Card[] ClearStage(Harness h)
    {
        h.Run("drag ballShootTouch 0 -300", "wait " + (0.12f * GameManager.Instance.BALLCOUNT + 0.1f).ToString(CultureInfo.InvariantCulture));
        EnemyManager.Instance.bossEnemy.enemyHealth.GivePercentDamage(1f);
        WaitFor(h, () => Shown("stageClearObj"));
        return new[] { "card01", "card02", "card03" }.Select(n => Harness.Find(n).GetComponent<Card>()).ToArray();
    }

    // A cleared stage whose first card is made the given one and picked; the march follows.
    static void TakeCard(Harness h, CARDTYPE type)
    {
        ClearStage(h)[0].SetCard(type);
        h.Run("wait 1.5", "click card01", "wait 1.5");
        if (type != CARDTYPE.HERO) h.Run("wait 4");
    }

    // The launch, then the player keeps the bar away from the lowest ball until the last one is lost.
    static void Lose(Harness h)
    {
        h.Run("drag ballShootTouch 0 -300");
        for (int i = 0; i < 150 && !Shown("oneMorePopup") && !Shown("scoreSceneObj"); i++)
        {
            Ball low = Balls().OrderBy(b => b.transform.position.y).FirstOrDefault();
            h.Run(Drag("touchManager", low != null && low.transform.position.x < 0f ? 10f : -10f), "wait 0.2");
        }
        h.Run("wait 1");
    }

    static int[] Stats(GameManager gm) { return new int[] { gm.BALLCOUNT, gm.BALLDAMAGEUP, gm.MAGICDAMAGEUP, gm.PHYSICSDAMAGEUP }; }

    [Fact]
    public void StageClear_CardsTheirEffectsTheMarchAndTheSave()
    {
        using (Harness h = NewRun())
        {
            GameManager gm = GameManager.Instance;
            PlayStage(h);
            h.Run("wait 1.5");
            Card[] cards = new[] { "card01", "card02", "card03" }.Select(n => Harness.Find(n).GetComponent<Card>()).ToArray();
            Assert.Equal(3, cards.Select(c => c.cardType).Distinct().Count());
            string shown = h.Run("show stageClearObj");
            foreach (Card c in cards) Assert.Contains("cardText [on] \"" + c.cardText.text + "\"", shown);

            // Each card's effect (the physics card is never drawn: put in the first card's place), then the march.
            var gains = new Dictionary<CARDTYPE, int[]> {
                { CARDTYPE.BALLCOUNT, new[] { 2, 0, 0, 0 } }, { CARDTYPE.BALLDAMAGE, new[] { 1, 1, 0, 0 } },
                { CARDTYPE.MAGICDAMAGE, new[] { 1, 0, 1, 0 } }, { CARDTYPE.PHYSICSDAMAGE, new[] { 1, 0, 0, 1 } },
                { CARDTYPE.HEAL, new[] { 1, 0, 0, 0 } } };
            Character hero = gm.characterBarGroup.characterList[0];
            foreach (CARDTYPE type in gains.Keys)
            {
                if (type != CARDTYPE.BALLCOUNT) cards = ClearStage(h);
                cards[0].SetCard(type);
                int[] before = Stats(gm);
                int score = gm.SCORE;
                Enemy monster = EnemyManager.Instance.bossEnemy;
                hero.health.SetHp(0.5f);
                Assert.Empty(Object.FindObjectsOfType(typeof(Block)));   // the cleared stage's bricks are gone
                h.Run("wait 1.5", "click card01", "wait 5.5");

                Assert.Equal(gains[type], Stats(gm).Zip(before, (a, b) => a - b));
                Assert.Equal(type == CARDTYPE.HEAL ? 0.85f : 0.5f, hero.HealthRatio(), 3);
                Assert.False(Shown("stageClearObj"));
                Assert.True(Shown("ballShootTouch"));
                Assert.NotSame(monster, EnemyManager.Instance.bossEnemy);
                Assert.True(EnemyManager.Instance.bossEnemy.gameObject.activeInHierarchy);
                Assert.NotEmpty(Object.FindObjectsOfType(typeof(Block)));
                Assert.Equal(score, ObscuredPrefs.GetInt("savedScore"));
                Assert.Equal((int)gm.BALLCOUNT, ObscuredPrefs.GetInt("savedBallCount"));
                Assert.Equal(BlockManager.Instance.blockNum, ObscuredPrefs.GetInt("savedBlockNumber"));
            }

            // The launch after a march, with the bar kept under the ball: it is caught and the next stage is cleared in play.
            PlayStage(h);
            Assert.False(Shown("oneMorePopup"));
            Assert.Equal(6, (int)gm.SCORE);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void HeroCard_JoinsUpToThreeThenReplacesOrKeeps()
    {
        using (Harness h = NewRun())
        {
            List<Character> party = GameManager.Instance.characterBarGroup.characterList;
            Func<CHARACTERTYPE> drawn = () => Harness.Find("drawCard").GetComponent<DrawCard>().myCharType;
            Func<string[]> types = () => party.Select(c => c.myType.ToString()).ToArray();

            // With fewer than three heroes the drawn hero joins the bar by itself, and the march follows.
            for (int n = 2; n <= 3; n++)
            {
                TakeCard(h, CARDTYPE.HERO);
                Assert.True(Shown("changeCharacterPopup") && !Shown("change") && !Shown("dontChange"));
                CHARACTERTYPE hero = drawn();
                h.Run("wait 6");
                Assert.Equal(n, party.Count);
                Assert.Equal(hero, party[n - 1].myType);
                Assert.True(!Shown("changeCharacterPopup") && Shown("ballShootTouch"));
                Assert.Equal(n - 1, (int)GameManager.Instance.SCORE);
            }

            // With three, a hero card picked and `change` puts the drawn hero in its place.
            TakeCard(h, CARDTYPE.HERO);
            Assert.True(Shown("dontChange") && !Shown("change"));
            Assert.Contains("chars[2] [on] (button)", h.Run("show changeCharacterPopup"));
            Character replaced = party[1];
            CHARACTERTYPE newHero = drawn();
            h.Run("click chars[1]");
            Assert.True(Shown("change") && !Shown("dontChange"));
            h.Run("click change", "wait 6");
            Assert.Equal(3, party.Count);
            Assert.DoesNotContain(replaced, party);
            Assert.Equal(newHero, party[1].myType);
            Assert.True(!Shown("changeCharacterPopup") && Shown("ballShootTouch"));

            // Or `dontChange` keeps the bar as it is.
            string[] kept = types();
            TakeCard(h, CARDTYPE.HERO);
            h.Run("click dontChange", "wait 6");
            Assert.Equal(kept, types());
            Assert.True(!Shown("changeCharacterPopup") && Shown("ballShootTouch"));
            Assert.Equal(4, (int)GameManager.Instance.SCORE);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void GameOver_OneMoreYesContinuesNoEndsRunScoreKeptAndReported()
    {
        using (Harness h = NewRun())
        {
            // Stage 1 played (its coins taken), five more cleared: the run is saved at stage 6.
            PlayStage(h);
            Harness.Find("card01").GetComponent<Card>().SetCard(CARDTYPE.BALLDAMAGE);
            h.Run("wait 1.5", "click card01", "wait 5.5");
            Assert.True(PlayerInfo.Instance.Coin > 111);
            for (int i = 0; i < 5; i++) TakeCard(h, CARDTYPE.BALLDAMAGE);
            GameManager gm = GameManager.Instance;
            Func<string> state = () => string.Join(",", gm.characterBarGroup.characterList.Select(c => c.myType)) + " " +
                gm.SCORE + " " + BlockManager.Instance.blockNum + " " + EnemyManager.Instance.spawnEnemyType + " " + gm.BALLCOUNT;
            string saved = state();

            // The last ball lost brings the one-more popup; Yes plays the rewarded video and the saved stage comes back.
            Lose(h);
            Assert.Contains("OneMoreYes [on] (button)", h.Run("show oneMorePopup"));
            Assert.Contains("[ads] rewarded video playing", h.Run("click OneMoreYes", "wait 2.5"));
            Assert.True(!Shown("oneMorePopup") && Shown("ballShootTouch"));
            Assert.Equal(saved, state());

            // The one more is spent: the next loss ends the run. The score screen, high score and leaderboard, achievements.
            Lose(h);
            Assert.False(Shown("oneMorePopup"));
            Assert.True(Shown("scoreSceneObj") && !Shown("mainUIObj"));
            Assert.Equal(6, (int)PlayerInfo.Instance.HighScore);
            string boards = h.Run("click LeaderBoardShow", "click AchievementShow");
            Assert.Contains("[social] leaderboard " + SocialPlatformManager.HIGH_SCORE_LEADER_BOARD + ": 6", boards);
            Assert.Contains("[social] achievement YOUR_ACHIEVEMENT_ID_STAGE_5: 100", boards);
            Assert.False(PlayerInfo.Instance.haveSavedFile);
            Assert.True(PlayerInfo.Instance.TotalCoin >= PlayerInfo.Instance.Coin - 111);   // stage 1's coins are counted

            // A new run lost, and No on the popup ends it; the high score stays. One interstitial in five game overs.
            for (int i = 0; i < 4; i++)
            {
                h.Run("click GoHome", "wait 1");
                NewRun(h);
                Lose(h);
                Assert.True(Shown("oneMorePopup"));
                h.Run("click OneMoreNo", "wait 2");
                Assert.True(Shown("scoreSceneObj"));
            }
            Assert.Single(Regex.Matches(h.Output, "\\[ads\\] interstitial shown"));
            Assert.Equal(6, (int)PlayerInfo.Instance.HighScore);
            Assert.Empty(PlayerLoop.Errors);

            // High score and coins are kept after a restart.
            int coins = PlayerInfo.Instance.Coin;
            h.Restart().Run("wait 1");
            Assert.Equal(6, (int)PlayerInfo.Instance.HighScore);
            Assert.Equal(coins, (int)PlayerInfo.Instance.Coin);
            Assert.Equal("mainScene", SceneManager.GetActiveScene().name);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void ScoreScreen_BoardsShareCoinAdSoundMusicHome()
    {
        using (Harness h = NewRun())
        {
            TakeCard(h, CARDTYPE.BALLCOUNT);
            Lose(h);
            h.Run("click OneMoreNo", "wait 2");
            Assert.Contains("[social] leaderboard " + SocialPlatformManager.HIGH_SCORE_LEADER_BOARD + ": 1", h.Run("click LeaderBoardShow"));
            Assert.Contains("[social] achievements: none", h.Run("click AchievementShow"));
            Assert.Contains("[share] ", h.Run("click Share"));

            // The coin ad: the video, then the coins counted up over a second and kept; the button is spent.
            int coins = PlayerInfo.Instance.Coin;
            Assert.Contains("[ads] rewarded video playing", h.Run("click coinButton", "wait 1.5"));
            int counting = PlayerInfo.Instance.Coin;
            h.Run("wait 1");
            int got = PlayerInfo.Instance.Coin - coins;
            Assert.True(coins < counting && counting < coins + got && got >= 250 && got < 350);
            Assert.Equal(coins + got, ObscuredPrefs.GetInt("coin"));
            Assert.False(Harness.Find("coinButton").GetComponent<UnityEngine.UI.Button>().enabled);

            h.Run("click soundOff", "click musicOff");
            Assert.False(PlayerInfo.Instance.isSoundOn || PlayerInfo.Instance.isMusicOn);
            Assert.True(Shown("soundOn") && Shown("musicOn") && !Shown("soundOff") && !Shown("musicOff"));
            h.Run("click soundOn", "click musicOn");
            Assert.True(PlayerInfo.Instance.isSoundOn && PlayerInfo.Instance.isMusicOn);

            h.Run("click GoHome", "wait 1");
            Assert.Equal("mainScene", SceneManager.GetActiveScene().name);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
