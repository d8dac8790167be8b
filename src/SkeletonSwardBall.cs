// The sword a skeleton throws at the hero bar.
public class SkeletonSwardBall : EnemyBall
{
}
