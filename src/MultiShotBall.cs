// One of the archer's arrows; the monster loses 10% of its HP (Enemy).
public class MultiShotBall : SkillShotBall
{
}
