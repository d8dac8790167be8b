// The necromancer's ball destroys any brick it touches, invincible ones too (Block).
public class NecroBall : Ball
{
}
