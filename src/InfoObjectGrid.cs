/*
 * Gathers every InfoObject under this object once on Awake. SetCharacterInfo then branches on a
 * CHARACTERTYPE value, with one case for each of the fifteen types listed.
 */
using UnityEngine;

public class InfoObjectGrid : MonoBehaviour {

    InfoObject[] infos;

    void Awake()
    {
        // Includes inactive children only if they were active at Awake; the array is not refreshed
        // later.
        infos = GetComponentsInChildren<InfoObject>();
    }

    public void SetCharacterInfo(CHARACTERTYPE charType)
    {
        // A type not listed among the cases falls through the switch with no effect.
        switch (charType)
        {
            case CHARACTERTYPE.MAGE:
                break;
            case CHARACTERTYPE.BERSERKER:
                break;
            case CHARACTERTYPE.WARRIOR:
                break;
            case CHARACTERTYPE.ARCHER:
                break;
            case CHARACTERTYPE.HEALER:
                break;
            case CHARACTERTYPE.THIEF:
                break;
            case CHARACTERTYPE.GRIMREAPER:
                break;
            case CHARACTERTYPE.JOKER:
                break;
            case CHARACTERTYPE.NECRO:
                break;
            case CHARACTERTYPE.BABARIAN:
                break;
            case CHARACTERTYPE.DRUID:
                break;
            case CHARACTERTYPE.ELEMENTALMASTER:
                break;
            case CHARACTERTYPE.MAGEWARRIOR:
                break;
            case CHARACTERTYPE.MUSICIAN:
                break;
            case CHARACTERTYPE.FIGHTER:
                break;
        }
    }
}
