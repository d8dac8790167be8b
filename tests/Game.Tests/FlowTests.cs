// Rule tests of the run's flow in the game scene, for the branches that no play-through takes: a tap on the launch panel
// without a pull starts the run; a stunned bar stays put and a swipe up with nothing charged opens no skill; the bar
// sends a hero's own ball back faster.
using System.Linq;
using UnityEngine;
using Xunit;
using static Player;

public class FlowTests
{
    [Fact]
    public void LaunchPanel_TapWithoutPull_StartsTheRun()
    {
        using (Harness h = NewRun())
        {
            h.Run("click ballShootTouch");
            Assert.True(GameManager.Instance.isBallShoot && Time.timeScale == 1f);
            Assert.Null(Harness.Find("ballShootTouch"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void PlayArea_StunnedBarStays_SwipeUpWithNothingChargedOpensNoSkill()
    {
        using (Harness h = NewRun())
        {
            CharacterBarGroup bar = GameManager.Instance.characterBarGroup;
            h.Run("click ballShootTouch");
            float x = bar.transform.position.x;
            bar.Stun(0.5f);
            h.Run("drag touchManager -200 0");
            Assert.Equal(x, bar.transform.position.x);
            Assert.True(bar.characterList[0].stunBingBingObj.activeSelf);
            h.Run("wait 0.5", "drag touchManager -200 0");
            Assert.True(bar.transform.position.x < x - 0.5f);
            Assert.False(bar.characterList[0].stunBingBingObj.activeSelf);

            h.Run("drag touchManager 0 400", "wait 0.2");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Harness.Find("skillUIGroup"));
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void Bar_SendsAHerosOwnBallBackFaster()
    {
        using (Harness h = NewRun())
        {
            h.Run("drag ballShootTouch 0 -300");
            Play(h, 30f, () => Balls().Any(b => b.rigidbody2D.velocity.magnitude > 5.01f), false);
            Ball ball = Assert.Single(Balls());
            Assert.IsType<MageBall>(ball);
            Assert.Equal(5.2f, ball.rigidbody2D.velocity.magnitude, 3);
            Assert.True(ball.rigidbody2D.velocity.y > 0f);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
