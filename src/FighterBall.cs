// The fighter's lightning ball: fast and strong (its prefab's speed and damage).
public class FighterBall : Ball
{
}
