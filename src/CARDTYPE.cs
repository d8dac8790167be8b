// The stage-clear cards, in the order Card declares their sprites and handles them.
public enum CARDTYPE
{
    HERO,
    HEAL,
    BALLCOUNT,
    BALLDAMAGE,
    MAGICDAMAGE,
    PHYSICSDAMAGE
}
