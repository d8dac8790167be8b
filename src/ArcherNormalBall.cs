// The extra, weaker ball an ArcherBall adds; every hero bounces it back as it is (BrickBarCollision).
public class ArcherNormalBall : Ball
{
}
