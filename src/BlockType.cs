// The brick kinds of a stage map slot; NONE is an empty slot and RANDOM is drawn again as one of the others.
public enum BlockType
{
    NONE,
    BOMB,
    NORMAL,
    COUNT3,
    COUNT5,
    GOLD,
    INVINCIBLE,
    LAUNCHER,
    RADIALFIRE,
    TELEPORT,
    RANDOM
}
