// How a monster enters: dropping from above or growing in place.
public enum SPAWNTYPE
{
    DropDown,
    SizeUp
}
