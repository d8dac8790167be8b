// A hero's damage kind, which picks its bar: magic, physics or both.
public enum SKILLTYPE
{
    MAGIC,
    PHYSICS,
    ALL
}
