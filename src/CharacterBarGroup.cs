/*
 * Keeps the player's row of characters and the bars drawn under them. characterList and barList
 * are parallel lists that AddCharacter and RemoveCharacter change at the same index. After each
 * change, SetCharacterPos tweens the characters, bars and box collider into a layout for one, two
 * or three characters; other counts leave positions unchanged. Hit, shock, heal and cooldown
 * methods pick the character nearest a point or ball by squared distance and act on it. Removing
 * the last character calls GameManager's game over. Stun blocks Move for a time, and a named
 * coroutine plays a marching bob while moving between stages.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBarGroup : MonoBehaviour
{
    public List<Character> characterList;
    /// <summary>
    /// Width of one character slot. The collider width is this times the character count, and
    /// layout offsets are fractions of it.
    /// </summary>
    public float boxSizeX = 0.82f;

    private int characterCount;
    [HideInInspector]
    public Transform transform;

    public List<Transform> barList;
    [SerializeField]
    private GameObject healParticleSrc;

    [SerializeField]
    Transform barTrans;
    public GameObject magicBarSrc;
    public GameObject meleeBarSrc;
    public GameObject allBarSrc;

    /// <summary>
    /// When true, Move does nothing; Stun sets it and StunOff clears it.
    /// </summary>
    public bool isMoveStop;

    public BoxCollider2D collider2D;

    /// <summary>
    /// The collider falls back to a child's BoxCollider2D. Characters assigned in the inspector are
    /// laid out at once, which needs barList to hold a bar for each of their indices.
    /// </summary>
    void Awake()
    {
        if(collider2D == null)
        {
            collider2D = GetComponent<BoxCollider2D>();
        }

        if (collider2D == null)
        {
            collider2D = GetComponentInChildren<BoxCollider2D>();
        }

        this.transform = GetComponent<Transform>();

        if (characterList == null)
        {
            characterList = new List<Character>();
        }

        characterCount = characterList.Count;
        SetCharacterPos(characterCount);
    }


    /// <summary>
    /// Skips duplicates. A new character is parented to the group and starts at local y = -3, so
    /// the layout tween moves it up into its slot. Its bar prefab is chosen by statusType, with
    /// magic as the default, and the bar is appended so it lines up with the character's index.
    /// </summary>
    public void AddCharacter(Character cha)
    {
        if (characterList != null)
        {
            if (!characterList.Contains(cha))
            {
                characterList.Add(cha);
                cha.transform.SetParent(this.transform);
                cha.transform.localPosition = new Vector3(0, -3, 0);
                var barPos = new Vector3(0f, 0.88f, 0f);

                GameObject bar = null;

                switch (cha.statusType)
                {
                    case SKILLTYPE.MAGIC:
                        if (magicBarSrc)
                        {
                            bar = GameObject.Instantiate(magicBarSrc, barTrans);
                        }
                        break;
                    case SKILLTYPE.PHYSICS:
                        if(meleeBarSrc)
                        {
                            bar = GameObject.Instantiate(meleeBarSrc, barTrans);
                        }
                        break;
                    case SKILLTYPE.ALL:
                        if (allBarSrc)
                        {
                            bar = GameObject.Instantiate(allBarSrc, barTrans);
                        }
                        break;
                    default:
                        if (magicBarSrc)
                        {
                            bar = GameObject.Instantiate(magicBarSrc, barTrans);
                        }
                        break;
                }
                bar.transform.localPosition = barPos;
                bar.transform.localScale = Vector3.one;

                barList.Add(bar.transform);
            }

            characterCount = characterList.Count;
            SetCharacterPos(characterCount);
        }
    }

    /// <summary>
    /// Same as the overload above, but inserts at index in both lists. The bar is placed and
    /// inserted only when a prefab was found.
    /// </summary>
    public void AddCharacter(Character cha, int index)
    {
        if (characterList != null)
        {
            if (!characterList.Contains(cha))
            {
                characterList.Insert(index,cha);
                cha.transform.SetParent(this.transform);
                cha.transform.localPosition = new Vector3(0, -3, 0);
                var barPos = new Vector3(0f, 0.88f, 0f);

                GameObject bar = null;

                switch (cha.statusType)
                {
                    case SKILLTYPE.MAGIC:
                        if (magicBarSrc)
                        {
                            bar = GameObject.Instantiate(magicBarSrc, barTrans);
                        }
                        break;
                    case SKILLTYPE.PHYSICS:
                        if (meleeBarSrc)
                        {
                            bar = GameObject.Instantiate(meleeBarSrc, barTrans);
                        }
                        break;
                    case SKILLTYPE.ALL:
                        if (allBarSrc)
                        {
                            bar = GameObject.Instantiate(allBarSrc, barTrans);
                        }
                        break;
                    default:
                        if (magicBarSrc)
                        {
                            bar = GameObject.Instantiate(magicBarSrc, barTrans);
                        }
                        break;
                }
                if (bar != null)
                {
                    bar.transform.localPosition = barPos;
                    bar.transform.localScale = Vector3.one;
                    barList.Insert(index, bar.transform);
                }
            }

            characterCount = characterList.Count;
            SetCharacterPos(characterCount);
        }
    }

    /// <summary>
    /// Returns the character's former index, or -99 if it was not in the list. The bar at that
    /// index is destroyed so the two lists stay aligned, and the character's type is removed from
    /// GameManager's myChartypeSet. At count 0, GameOver(false) runs, and the layout call then
    /// matches no case.
    /// </summary>
    public int RemoveCharacter(Character cha)
    {
        int removedIndex = -99;

        if (characterList != null)
        {
            if (characterList.Contains(cha))
            {
                removedIndex = characterList.IndexOf(cha);
                characterList.Remove(cha);

                cha.Disappear();

                if (GameManager.Instance.myChartypeSet.Contains(cha.myType))
                {
                    GameManager.Instance.myChartypeSet.Remove(cha.myType);
                }
               
                Destroy(barList[removedIndex].gameObject);
                barList.RemoveAt(removedIndex);
            }

            characterCount = characterList.Count;
            if (characterCount <= 0)
            {
                GameManager.Instance.GameOver(false);
            }
            SetCharacterPos(characterCount);
        }

        return removedIndex;
    }

    public void StopSkill()
    {
        for (int i = 0; i < characterList.Count; i++)
        {
            characterList[i].StopSkill();
            characterList[i].StopSkill2();
        }
    }

    /// <summary>
    /// DOKill cancels earlier tweens so overlapping layout changes do not fight. Characters flagged
    /// isSetLocalPosIgnore keep their position, but their bars still move. With boxSizeX 0.82, two
    /// characters go to x = -0.3485 and 0.3485 at scale 0.85, and their bars go to -0.41 and 0.41.
    /// Three characters go to -0.574, 0 and 0.574 at scale 0.7, and their bars go to -0.82, 0 and
    /// 0.82.
    /// </summary>
    private void SetCharacterPos(int count)
    {
        switch (count)
        {
            case 1:
                if (characterList.Count > 0)
                {
                    if (!characterList[0].isSetLocalPosIgnore)
                    {
                        var trans = characterList[0].transform;
                        trans.DOKill();
                        trans.DOLocalMove(Vector3.zero, 0.8f);
                        trans.DOScale(1f, 0.8f);
                    }

                    if(collider2D != null)
                    {
                        var size = collider2D.size;
                        // The collider widens by one slot per character, and its scale shrinks
                        // with the characters' scale.
                        size.x = boxSizeX;
                        collider2D.size = size;

                        collider2D.transform.localScale = Vector3.one;
                    }

                    if(!barList[0].gameObject.activeSelf)
                    {
                        barList[0].gameObject.SetActive(true);
                    }
                    barList[0].DOKill();
                    barList[0].DOLocalMove(new Vector3(0f, 0.88f, 0f), 0.8f);
                }
                break;

            case 2:
                if (characterList.Count > 0)
                {
                    for (int i = 0; i < characterList.Count; i++)
                    {
                        var vec = new Vector3(-boxSizeX * 0.85f + i *boxSizeX * 0.85f + boxSizeX * 0.85f * 0.5f, 0, 0);
                        if (!characterList[i].isSetLocalPosIgnore)
                        {
                            var trans = characterList[i].transform;
                            trans.DOKill();
                            trans.DOLocalMove(vec, 0.8f);
                            trans.DOScale(0.85f, 0.8f);
                        }
                        if (!barList[i].gameObject.activeSelf)
                        {
                            barList[i].gameObject.SetActive(true);
                        }
                        vec = new Vector3(-boxSizeX + i * boxSizeX + boxSizeX * 0.5f, 0.88f, 0f);
                        barList[i].DOKill();
                        barList[i].DOLocalMove(vec, 0.8f);
                    }

                    if (collider2D != null)
                    {
                        var size = collider2D.size;
                        size.x = boxSizeX * 2;
                        collider2D.size = size;

                        collider2D.transform.localScale = Vector3.one * 0.85f;
                    }
                }
                break;

            case 3:
                if (characterList.Count > 0)
                {
                    for (int i = 0; i < characterList.Count; i++)
                    {
                        var vec = new Vector3(-boxSizeX * 0.7f + i *boxSizeX * 0.7f, 0, 0);
                        if (!characterList[i].isSetLocalPosIgnore)
                        {
                            var trans = characterList[i].transform;
                            trans.DOKill();
                            trans.DOLocalMove(vec, 0.8f);
                            trans.DOScale(0.7f, 0.8f);
                        }
  

                        if (!barList[i].gameObject.activeSelf)
                        {
                            barList[i].gameObject.SetActive(true);
                        }
                        vec = new Vector3(-boxSizeX + i * boxSizeX, 0.88f, 0f);
                        barList[i].DOKill();
                        barList[i].DOLocalMove(vec, 0.8f);
                    }

                    if (collider2D != null)
                    {
                        var size = collider2D.size;
                        size.x = boxSizeX * 3;
                        collider2D.size = size;

                        collider2D.transform.localScale = Vector3.one * 0.7f;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Finds the nearest character; the starting minDis of 9999 ignores anything more than about
    /// 100 units away. Its bar dips 0.1 and returns to y = 0.88 unless isCantPush is set. The
    /// cooldown is added whether or not the bar moved.
    /// </summary>
    public void Shock(Vector3 pos)
    {
        float minDis = 9999f;
        int minIndex = -1;

        Transform minTrans = null;
        Character cha = null;
        for (int i = 0; i < characterList.Count; i++)
        {
            var trans = characterList[i].transform;
            var vecDis = pos - trans.position;
            var dis = vecDis.sqrMagnitude;

            if (dis < minDis)
            {
                minIndex = i;
                minDis = dis;
                minTrans = trans;
                cha = characterList[i];
            }
        }

        if (minIndex != -1)
        {
            if (!cha.isCantPush)
            {
                barList[minIndex].DOLocalMoveY(-0.1f, 0.1f).SetRelative().OnComplete(() =>
                {
                    barList[minIndex].DOLocalMoveY(0.88f, 0.1f);
                });
            }
        }

        if (cha)
        {
            cha.AddSkillCoolTime(1);
        }
    }

    /// <summary>
    /// Returns CHARACTERTYPE_END when the list is empty or every character is out of range.
    /// </summary>
    public CHARACTERTYPE BallCollisionWhatCharacter(Ball ball)
    {
        float minDis = 9999f;
        Character cha = null;

        var pos = ball.transform.position;
        for (int i = 0; i < characterList.Count; i++)
        {
            var trans = characterList[i].transform;
            var vecDis = pos - trans.position;
            var dis = vecDis.sqrMagnitude;

            if (dis < minDis)
            {
                minDis = dis;
                cha = characterList[i];
            }
        }

        if (cha)
        {
            return cha.myType;
        }

        return CHARACTERTYPE.CHARACTERTYPE_END;
    }


    /// <summary>
    /// True when the nearest character has the ball's type or is JOKER, which matches any ball.
    /// </summary>
    public bool isShockCharacterSameType(Ball ball)
    {
        float minDis = 9999f;
        Character cha = null;

        var pos = ball.transform.position;
        for (int i = 0; i < characterList.Count; i++)
        {
            var trans = characterList[i].transform;
            var vecDis = pos - trans.position;
            var dis = vecDis.sqrMagnitude;

            if (dis < minDis)
            {
                minDis = dis;
                cha = characterList[i];
            }
        }

        if (cha)
        {
            if(cha.myType == ball.myCharType || cha.myType == CHARACTERTYPE.JOKER)
            {
                return true;
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// Measures distance to the bars instead of the characters, but the index still selects from
    /// characterList.
    /// </summary>
    public void AddSkillCoolTimeNearCharacter(Ball ball)
    {
        float minDis = 9999f;
        Character cha = null;

        var pos = ball.transform.position;
        for (int i = 0; i < characterList.Count; i++)
        {
            var trans = barList[i].transform;
            var vecDis = pos - trans.position;
            var dis = vecDis.sqrMagnitude;

            if (dis < minDis)
            {
                minDis = dis;

                cha = characterList[i];
            }
        }

        if (cha)
        {
            cha.AddSkillCoolTime(1);
        }
    }

    public void AddSkillCoolTimeAllCharacter()
    {
        for (int i = 0; i< characterList.Count; i++)
        {
            if(characterList[i])
            {
                characterList[i].AddSkillCoolTime(1);
            }
        }
    }

    /// <summary>
    /// Only a HealerBall heals the nearest character, but any ball shows the heal particle there.
    /// The particle is parented with its world position kept and its local scale reset.
    /// </summary>
    public void HealCheckForHealBall(Ball ball)
    {
        float minDis = 9999f;
        Character cha = null;

        var pos = ball.transform.position;
        for (int i = 0; i < characterList.Count; i++)
        {
            var trans = characterList[i].transform;
            var vecDis = pos - trans.position;
            var dis = vecDis.sqrMagnitude;

            if (dis < minDis)
            {
                minDis = dis;

                cha = characterList[i];
            }
        }

        if (cha)
        {
            var healBall = ball as HealerBall;
            if (healBall != null)
            {
                cha.Heal(healBall.healAmount);
            }

            if (healParticleSrc != null)
            {
                var particle = GameObject.Instantiate(healParticleSrc, cha.transform.position - new Vector3(0, 0.2f, 0), Quaternion.identity);
                particle.transform.SetParent(cha.transform, true);
                particle.transform.localScale = Vector3.one;
            }
        }

    }

    /// <summary>
    /// The hit sound and camera shake play even when no character was in range.
    /// </summary>
    public void CharacterHurt(Vector3 pos, int damage)
    {
        float minDis = 9999f;
        Character cha = null;

        for (int i = 0; i < characterList.Count; i++)
        {
            var trans = characterList[i].transform;
            var vecDis = pos - trans.position;
            var dis = vecDis.sqrMagnitude;

            if (dis < minDis)
            {
                minDis = dis;

                cha = characterList[i];
            }
        }

        if(cha)
        {
            cha.Hurt(damage);
        }

        AudioManager.Instance.PlaySFX("character_hit");
        GameManager.Instance.ShakeRotationCamera(0.3f, 0.4f);
    }


    public void CharacterHurt2(Vector3 pos, float damage)
    {
        float minDis = 9999f;
        Character cha = null;

        for (int i = 0; i < characterList.Count; i++)
        {
            var trans = characterList[i].transform;
            var vecDis = pos - trans.position;
            var dis = vecDis.sqrMagnitude;

            if (dis < minDis)
            {
                minDis = dis;

                cha = characterList[i];
            }
        }

        if (cha)
        {
            cha.Hurt2(damage);
        }

        AudioManager.Instance.PlaySFX("character_hit");
        GameManager.Instance.ShakeRotationCamera(0.3f, 0.4f);
    }


    /// <summary>
    /// The coroutine is started by name so that MoveNextStageStop can stop it by the same name.
    /// </summary>
    public void MoveNextStage()
    {
        StartCoroutine("MoveNextStageC");
    }

    public void MoveNextStageStop()
    {
        StopCoroutine("MoveNextStageC");
    }

    /// <summary>
    /// Every 0.22 s, each character dips 0.05 over 0.07 s and comes back. With three characters the
    /// order is index 0, then 2 after 0.07 s, then 1 after 0.14 s. The lambdas read characterList
    /// when they run, so they use whatever character holds that index then.
    /// </summary>
    private IEnumerator MoveNextStageC()
    {
        WaitForSeconds wait = new WaitForSeconds(0.22f);

        var duration = 0.07f;
        var moveGap = -0.05f;

        while (true)
        {
            if (characterList.Count > 0)
            {
                characterList[0].transform.DOLocalMoveY(moveGap, duration).OnComplete(() =>
                                                                                              {
                                                                                                  characterList[0].transform.DOLocalMoveY(0, duration);
                                                                                              });

                if (characterList.Count > 2)
                {
                    characterList[1].transform.DOLocalMoveY(moveGap, duration).OnComplete(() =>
                    {
                        characterList[1].transform.DOLocalMoveY(0, duration);
                    }).SetDelay(duration * 2);

                    characterList[2].transform.DOLocalMoveY(moveGap, duration).OnComplete(() =>
                    {
                        characterList[2].transform.DOLocalMoveY(0, duration);
                    }).SetDelay(duration);
                }
                else if (characterList.Count > 1)
                {
                    characterList[1].transform.DOLocalMoveY(moveGap, duration).OnComplete(() =>
                    {
                        characterList[1].transform.DOLocalMoveY(0, duration);
                    }).SetDelay(duration);
                }
            }
            yield return wait;
        }
    }

    /// <summary>
    /// After a hit, a character that reports isDie steps i back, so the same index is checked
    /// again; this matters if dying removes it from characterList.
    /// </summary>
    public void StrikeMyCharacter(float hurtRatio = 0.2f)
    {
        for (int i = 0; i < characterList.Count; i++)
        {
            Character cha = characterList[i];

            cha.Hurt(hurtRatio);

            if(cha.isDie)
            {
                i--;
            }
        }

        GameManager.Instance.ShakeRotationCamera(0.3f, 0.6f);
    }


    // 전체 치유
    public void HealMyCharacter(float healAmount)
    {
        // Only this float overload plays the heal sound; the int overload below heals silently.
        AudioManager.Instance.PlaySFX("card_heal");
        for (int i = 0; i < characterList.Count; i++)
        {
            characterList[i].Heal(healAmount);

            if (healParticleSrc != null)
            {
                var particle = GameObject.Instantiate(healParticleSrc, characterList[i].transform.position - new Vector3(0,0.2f,0), Quaternion.identity);
                particle.transform.SetParent(characterList[i].transform, true);
                particle.transform.localScale = Vector3.one;

            }
        }
    }


    // 전체 치유
    public void HealMyCharacter(int healAmount)
    {
        for (int i = 0; i < characterList.Count; i++)
        {
            characterList[i].Heal(healAmount);

            if (healParticleSrc != null)
            {
                var particle = GameObject.Instantiate(healParticleSrc, characterList[i].transform.position - new Vector3(0, 0.2f, 0), Quaternion.identity);
                particle.transform.SetParent(characterList[i].transform, true);
                particle.transform.localScale = Vector3.one;
            }
        }
    }


    /// <summary>
    /// Adds moveVec to the world position; the space argument is not read.
    /// </summary>
    public void Move(Vector3 moveVec, Space space)
    {
        if (!isMoveStop)
        {
            transform.position += moveVec;
        }
    }

    public void Stun(float time)
    {
        isMoveStop = true;
        foreach (var cha in characterList)
        {
            cha.StunOn();
        }
        // Cancelling first makes a new stun restart the timer, so an earlier, shorter stun cannot
        // end it early.
        CancelInvoke("StunOff");
        Invoke("StunOff", time);
        GameManager.Instance.ShakeRotationCamera(time, 0.5f);
    }
    private void StunOff()
    {
        isMoveStop = false;
        foreach (var cha in characterList)
        {
            cha.StunOff();
        }
    }



    private void SaveCharacterList()
    {
        // The list is wrapped because JsonUtility cannot serialize a top-level list.
        var wrapper = new CharacterListWrapper { characters = characterList };

        PlayerPrefs.SetString("Test", JsonUtility.ToJson(wrapper));
    }

    [System.Serializable]
    private class CharacterListWrapper
    {
        public List<Character> characters;
    }
}
