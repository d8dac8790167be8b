// The scripts' rules on contact, through the real Ball, Block and BrickBarCollision in small scenes built here and
// the physics stand-in stepping them.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    // A GameManager whose Awake runs (Instance, the ball set) but not its Start, which needs the whole game scene.
    static void Managers()
    {
        SceneKit.Obj("GameManager", null, typeof(GameManager)).GetComponent<GameManager>().enabled = false;
        GameObject bm = SceneKit.Obj("BlockManager", null);
        bm.SetActive(false);
        bm.AddComponent<BlockManager>().blockStageList = new List<blockLineList> {
            new blockLineList { BlockLineList = new List<BlockLine> { new BlockLine { Slotlist = new List<BlockType> { BlockType.NONE } } } } };
        bm.SetActive(true);
    }

    static Ball MakeBall(float y)
    {
        GameObject go = SceneKit.Obj("Ball", null, typeof(CircleCollider2D), typeof(Ball));
        go.transform.position = new Vector3(0f, y, 0f);
        go.GetComponent<CircleCollider2D>().radius = 0.15f;
        Ball ball = go.GetComponent<Ball>();
        ball.collider2D = go.GetComponent<CircleCollider2D>();
        return ball;
    }

    [Fact]
    public void BallHittingBrick_CountsItDownThenBreaksIt()
    {
        using (var h = new Harness())
        {
            Managers();
            GameObject brick = SceneKit.Obj("Brick", null, typeof(BoxCollider2D));
            brick.SetActive(false);
            brick.transform.position = new Vector3(0f, 1f, 0f);
            brick.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
            SceneKit.Obj("Sprite", brick.transform, typeof(SpriteRenderer));
            Block block = brick.AddComponent<Block>();
            block.sprites = new Sprite[0];
            block.maxCollisionCount = 2;
            brick.SetActive(true);
            GameObject floor = SceneKit.Obj("Floor", null, typeof(BoxCollider2D));
            floor.transform.position = new Vector3(0f, -3f, 0f);
            floor.GetComponent<BoxCollider2D>().size = new Vector2(5f, 0.2f);
            Ball ball = MakeBall(-2f);
            PlayerLoop.RunFor(1f); // the brick grows to full size

            ball.Fire(Vector3.up);
            PlayerLoop.RunFor(0.7f);
            Assert.Equal(1, block.collisionCount);
            Assert.True(brick.activeSelf);
            Assert.True(ball.rigidbody2D.velocity.y < -4.9f); // bounced off the brick

            PlayerLoop.RunFor(1.5f); // off the floor and back into the brick
            Assert.False(brick.activeSelf);
            Assert.True(ball.rigidbody2D.velocity.y < 0f);
            Assert.Empty(PlayerLoop.Errors);
        }
    }

    [Fact]
    public void BallEnteringHeroBar_IsFiredBackUp()
    {
        using (var h = new Harness())
        {
            Managers();
            GameObject group = SceneKit.Obj("CharacterBarGroup", null);
            group.SetActive(false);
            group.transform.position = new Vector3(0f, -3f, 0f);
            GameObject hero = SceneKit.Obj("Hero", group.transform);
            SceneKit.Obj("HeroSprite", hero.transform, typeof(SpriteRenderer), typeof(RotateLocalZ));
            GameObject barCollider = SceneKit.Obj("BarCollider", group.transform, typeof(BoxCollider2D));
            barCollider.AddComponent<BrickBarCollision>(); // under the inactive group: it wakes with the group
            barCollider.GetComponent<BoxCollider2D>().isTrigger = true;
            barCollider.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.3f);
            CharacterBarGroup cbg = group.AddComponent<CharacterBarGroup>();
            cbg.characterList = new List<Character> { hero.AddComponent<Character>() };
            cbg.barList = new List<Transform> { SceneKit.Obj("Bar", group.transform).transform };
            group.SetActive(true);
            Ball ball = MakeBall(-1f);
            PlayerLoop.RunFor(0.1f);

            ball.Fire(Vector3.down);
            PlayerLoop.RunFor(0.5f);
            Assert.True(ball.gameObject.activeSelf);
            Assert.True(ball.rigidbody2D.velocity.y > 0f);
            Assert.Equal(5.2f, ball.rigidbody2D.velocity.magnitude, 3); // the bar keeps the speed, plus 0.2
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}
