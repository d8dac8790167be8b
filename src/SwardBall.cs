// The warrior's giant sword; the monster loses 20% of its HP (Enemy).
public class SwardBall : SkillShotBall
{
}
