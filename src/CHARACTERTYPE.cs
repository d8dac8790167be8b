// The fifteen heroes, numbered as PlayerInfo keeps them: 0 to 2 are the free ones, and the rest follow in the buying
// order (their coin prices in CustomizeCard.SetCharacter: 500, 1000, 1500).
public enum CHARACTERTYPE
{
    MAGE,
    WARRIOR,
    ARCHER,
    BABARIAN,
    THIEF,
    FIGHTER,
    MUSICIAN,
    HEALER,
    GRIMREAPER,
    BERSERKER,
    DRUID,
    ELEMENTALMASTER,
    NECRO,
    MAGEWARRIOR,
    JOKER,
    CHARACTERTYPE_END
}
