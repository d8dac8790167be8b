// The thief's poison blade; the monster loses 3% of its HP every dotInterval for durationTime (Enemy).
public class KnifeBall : SkillShotBall
{
    public float durationTime = 3f;
    public float dotInterval = 0.5f;
}
