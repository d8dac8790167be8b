// The reaper's ball: deathPercent of its hits kill the monster at once (Enemy).
public class ReaperBall : Ball
{
    public float deathPercent = 2f;
}
