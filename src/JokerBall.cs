// The joker's ball: the joker turns every ball he catches into a random hero's ball (BrickBarCollision).
public class JokerBall : Ball
{
}
