// Skins PlayerInfo keeps by number; no skin is named yet.
public enum SKINTYPE
{
}
