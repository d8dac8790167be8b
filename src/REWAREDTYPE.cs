// What a watched rewarded video gives.
public enum REWAREDTYPE
{
    ONEMORE,
    GETCOIN
}
