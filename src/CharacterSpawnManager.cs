/*
 * Creates a character object from a prefab chosen by CHARACTERTYPE. SpawnCharacter maps each type
 * to one of the prefab fields, instantiates it and can reset its local rotation and scale. It
 * reports success through its bool result and passes the new object back in the out parameter. A
 * type without a case, or one whose prefab field is empty, returns false with newObj set to null.
 * Instance is set in Awake, so callers need this component awake in the scene first.
 */
using UnityEngine;

public class CharacterSpawnManager : MonoBehaviour {
    /// <summary>
    /// Singleton backing field, set only in Awake; each instance that wakes replaces the previous
    /// one.
    /// </summary>
    private static CharacterSpawnManager sInstance;

    public static CharacterSpawnManager Instance {
        get { return sInstance; }
    }

    /// <summary>
    /// Prefabs assigned in the Inspector, one per character type; leaving a field empty makes its
    /// type return false instead of spawning.
    /// </summary>
    public GameObject archerSrc;
    public GameObject babarianSrc;
    public GameObject berserkerSrc;
    public GameObject druidSrc;
    public GameObject elementalSrc;
    public GameObject fighterSrc;
    public GameObject grimReaperSrc;
    public GameObject healerSrc;
    public GameObject jokerSrc;
    public GameObject mageSrc;
    public GameObject mageWarriorSrc;
    public GameObject musicanSrc;
    public GameObject necroSrc;
    public GameObject thiefSrc;
    public GameObject warriorSrc;

    private void Awake() {
        sInstance = this;
    }

    /// <summary>
    /// init defaults to true; pass false to keep the rotation and scale the copy inherits from its
    /// prefab.
    /// </summary>
    public bool SpawnCharacter(CHARACTERTYPE type, out GameObject newObj, bool init = true) {
        switch (type) {
            case CHARACTERTYPE.MAGE:
                if (mageSrc != null) {
                    // Instantiate with only the original gives a root-level copy at the prefab's
                    // own position and rotation.
                    newObj = Instantiate(mageSrc);

                    // Resetting local rotation and scale gives the spawned character an upright,
                    // unscaled start whatever the prefab was saved with.
                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    // Returns straight from the case, so the shared null assignment at the end is
                    // reached only when spawning does not happen.
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            // WARRIOR follows the same pattern with warriorSrc: null guard, Instantiate, optional
            // reset, early return.
            case CHARACTERTYPE.WARRIOR:
                if (warriorSrc != null) {
                    newObj = Instantiate(warriorSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            case CHARACTERTYPE.ARCHER:
                if (archerSrc != null) {
                    newObj = Instantiate(archerSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            case CHARACTERTYPE.BERSERKER:
                if (berserkerSrc != null) {
                    newObj = Instantiate(berserkerSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            case CHARACTERTYPE.HEALER:
                if (healerSrc != null) {
                    newObj = Instantiate(healerSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            case CHARACTERTYPE.THIEF:
                if (thiefSrc != null) {
                    newObj = Instantiate(thiefSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            // BABARIAN is matched to babarianSrc; the type and field names are used exactly as
            // declared.
            case CHARACTERTYPE.BABARIAN:
                if (babarianSrc != null) {
                    newObj = Instantiate(babarianSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            case CHARACTERTYPE.DRUID:
                if (druidSrc != null) {
                    newObj = Instantiate(druidSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            // ELEMENTALMASTER is matched to elementalSrc, whose name differs from the type's.
            case CHARACTERTYPE.ELEMENTALMASTER:
                if (elementalSrc != null) {
                    newObj = Instantiate(elementalSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            case CHARACTERTYPE.FIGHTER:
                if (fighterSrc != null) {
                    newObj = Instantiate(fighterSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            // GRIMREAPER is matched to grimReaperSrc.
            case CHARACTERTYPE.GRIMREAPER:
                if (grimReaperSrc != null) {
                    newObj = Instantiate(grimReaperSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            case CHARACTERTYPE.JOKER:
                if (jokerSrc != null) {
                    newObj = Instantiate(jokerSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            case CHARACTERTYPE.MAGEWARRIOR:
                if (mageWarriorSrc != null) {
                    newObj = Instantiate(mageWarriorSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            // MUSICIAN is matched to musicanSrc; the field spelling differs from the enum
            // member's, so look up the field by this name.
            case CHARACTERTYPE.MUSICIAN:
                if (musicanSrc != null) {
                    newObj = Instantiate(musicanSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                break;
            // NECRO is matched to necroSrc.
            case CHARACTERTYPE.NECRO:
                if (necroSrc != null) {
                    newObj = Instantiate(necroSrc);

                    if (init) {
                        Transform myTransform = newObj.transform;
                        myTransform.localRotation = Quaternion.identity;
                        myTransform.localScale = Vector3.one;
                    }
                    if (newObj != null) {
                        return true;
                    }
                }
                // Reaching this break means the matching prefab field was empty.
                break;
        }
        // An out parameter must be assigned on every exit; this covers both an empty prefab field
        // and a type without a case.
        newObj = null;
        return false;
    }
}
