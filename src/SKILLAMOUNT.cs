// How many skills a hero has.
public enum SKILLAMOUNT
{
    ONE,
    TWO
}
