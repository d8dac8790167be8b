// The run's jobs G1, G2, G3, G9 and G11, each played from the start as a player would: the hero chosen on the menu's
// cards, then touches, drags, the back key and waits, through the game scene's builder and the player loop.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RunTests
{
    // The menu's Play, then Select on the focused card (the first hero) starts a new run.
    static Harness NewRun()
    {
        Harness h = new Harness().Start();
        h.Run("click Play", "wait 3", "click btnPlay", "wait 1");
        return h;
    }

    [Fact]
    public void G1_NewRun_HeroBricksMonsterTextsAndTutorial()
    {
        using (Harness h = NewRun())
        {
            CharacterBarGroup bar = GameManager.Instance.characterBarGroup;
            Assert.Equal(new[] { PlayerInfo.Instance.SelectedCharacter }, bar.characterList.Select(c => c.myType));
            Assert.Equal(0, BlockManager.Instance.blockNum);
            Assert.Equal(BlockManager.Instance.blockStageList[0].BlockLineList.Sum(l => l.Slotlist.Count(s => s != BlockType.NONE)),
                BlockManager.Instance.spawnBlockList.Count);
            Assert.EndsWith("_1", EnemyManager.Instance.spawnEnemyType.ToString());
            Assert.True(EnemyManager.Instance.bossEnemy.gameObject.activeInHierarchy);
            string hud = h.Run("show mainUIObj");
            foreach (string text in new[] { "scoreText [on] \"0\"", "ballCountText [on] \"+1\"", "ballDamageText [on] \"10\"",
                "physicsDamageText [on] \"x1\"", "magicDamageText [on] \"x1\"", "magicTotal [on] \"10\"", "meleeTotal [on] \"10\"" })
                Assert.Contains(text, hud);

            Assert.NotNull(Harness.Find("tutorialObj"));
            h.Run("click tutorialObj");
            Assert.Null(Harness.Find("tutorialObj"));
            h.Run("click TutorialOpen");
            Assert.NotNull(Harness.Find("tutorialObj"));
            Assert.Empty(PlayerLoop.Errors);
            h.Restart().Run("wait 2");
            Assert.NotNull(GameManager.Instance);
            Assert.Null(Harness.Find("tutorialObj"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
public class RunScratch
{
    [Fact]
    public void Scratch()
    {
        var log = new System.Text.StringBuilder();
        using (Harness h = new Harness().Start())
        {
            h.Run("click Play", "wait 3", "click btnPlay", "wait 1", "click tutorialObj");
            var scp = UIManager.Instance.scp;
            var f = typeof(StageClearPopup).GetField("cardTypeList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            log.AppendLine("list " + (f.GetValue(scp) == null) + " active " + scp.gameObject.activeSelf);
            UIManager.Instance.StageClear();
            log.AppendLine("list " + (f.GetValue(scp) == null) + " active " + scp.gameObject.activeSelf);
            log.AppendLine(string.Join("\n", PlayerLoop.Errors));
        }
        System.IO.File.WriteAllText("/tmp/g11_scratch.txt", log.ToString());
    }
}
