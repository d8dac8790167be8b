/*
 * Handles trigger contacts on a character bar. Enemy attacks hurt or stun the bar's character
 * group. Coins award one coin, play a random sound and can show a floating text. Any other contact
 * is treated as a ball bouncing off the bar: the bounce direction runs from the bar to the ball,
 * widened sideways when fewer characters stand on the bar. The group's BallCollisionWhatCharacter
 * decides which character was hit; a matching type re-fires the same ball, and a different type
 * swaps it for a pooled ball of the new type.
 */
using UnityEngine;

public class BrickBarCollision : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from the parents and shared by every branch below; null when no
    /// CharacterBarGroup is above this object.
    /// </summary>
    private CharacterBarGroup cbg = null;

    public bool isSmallBar = false;

    public GameObject coinTextSrc = null;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("EnemyAttack"))
        {
            // Once the stage is cleared, enemy attacks no longer affect the bar.
            if(GameManager.Instance.isStageClear)
            {
                return;
            }
            
            // An attack collider with an EnemyBall above it deals that ball's damage at the hit
            // point; any other attack collider stuns for 0.5 and strikes the character instead.
            EnemyBall enemyBall = col.GetComponentInParent<EnemyBall>();
            
            if(enemyBall)
            {
                if(cbg)
                {
                    cbg.CharacterHurt2(col.transform.position, enemyBall.damage);    
                }
            }
            else
            {
                cbg.Stun(0.5f);
                
                cbg.StrikeMyCharacter(0.1f);
            }
        }
        else if(col.CompareTag("Coin"))
        {
             // The integer overload of Random.Range excludes the upper bound, so this yields 0 or
             // 1 and each coin sound plays half the time.
             if(Random.Range(0, 2) == 0)
            {
                AudioManager.Instance.PlaySFX("character_get_coin1");
            }
            else
            {
                AudioManager.Instance.PlaySFX("character_get_coin2");
            }

            PlayerInfo.Instance.GetCoin(1);

            if(coinTextSrc != null)
            {
                Instantiate(coinTextSrc, transform.position + new Vector3(0, 1.0f, 0), Quaternion.identity);
            }
        }
        else
        {
            // bounce
            if(GameManager.Instance.isStageClear)
            {
                return;
            }
            
            // A collider whose pivot is below the bar's pivot is skipped, so only things arriving
            // from above or level with the bar bounce.
            if(transform.position.y > col.transform.position.y)
            {
                return;
            }
            
            AudioManager.Instance.PlaySFX("character_ballcollision_1");

            Vector3 reverseDir = col.transform.position - transform.position;

            // With one character x is doubled, so (0.5, 1) becomes (1, 1) and the bounce leans
            // further sideways; with two it is scaled by 1.5; three or more leave it unchanged.
            int characterCount = cbg.characterList.Count;
            
            if( characterCount == 1)
            {
                reverseDir.x += reverseDir.x;
            }
            else if( characterCount == 2)
            {
                reverseDir.x += reverseDir.x * 0.5f;
            }

            // Normalising after the x scaling makes the scaling change the angle rather than only
            // the length.
            reverseDir.Normalize();
            
            Ball hitBall = col.gameObject.GetComponentInParent<Ball>();

            if(hitBall != null)
            {
                CHARACTERTYPE selectCharacterType = cbg.BallCollisionWhatCharacter(hitBall);
                
                // 같은 타입인 경우
                if(hitBall.myCharType == selectCharacterType || hitBall is ArcherNormalBall)
                {
                    // 메이지 워리어는 구체와 보스 몬스터 사이의 벡터
                    if(hitBall is MageWarriorBall) {
                        // Mage warrior balls are aimed from the ball at the boss instead of along
                        // the bounce, so EnemyManager's bossEnemy must be set here.
                        Vector2 mageWarriorBallDirBossMonster = EnemyManager.Instance.bossEnemy.transform.position - hitBall.transform.position;
                        mageWarriorBallDirBossMonster.Normalize();
                        hitBall.FireKeepSpeed(mageWarriorBallDirBossMonster, true, true);
                    }
                    else
                    {
                        hitBall.FireKeepSpeed(reverseDir, true, true);
                    }
                    hitBall.BallSkillNormal();
                }
                else // 다른 타입인 경우
                {
                    // CHARACTERTYPE_END means no character applies: nothing new spawns, but the
                    // hit ball is still removed and deactivated below.
                    if(selectCharacterType != CHARACTERTYPE.CHARACTERTYPE_END)
                    {
                        if(hitBall is HealerBall) {
                            hitBall.BallSkillNormal();
                        }
                        
                        // 조커는 랜덤으로 바꿔줌
                        while(true)
                        {
                            // Joker stands for a random type. The integer Range never returns
                            // CHARACTERTYPE_END, and the roll repeats until it draws a type other
                            // than JOKER.
                            if(selectCharacterType == CHARACTERTYPE.JOKER)
                            {
                                selectCharacterType = (CHARACTERTYPE)Random.Range(0, (int)CHARACTERTYPE.CHARACTERTYPE_END);
                            }
                            else
                            {
                                break;
                            }
                        }
                        
                        string ballObjectPoolName = GameManager.Instance.GetBallObjectPoolName(selectCharacterType);

                        // If the pool hands out nothing, the old ball is still removed, so the
                        // number of balls in play drops by one.
                        if(ObjectPoolManager.TryGetNextObject(ballObjectPoolName, hitBall.transform.position, Quaternion.identity, out GameObject newObj))
                        {
                            Ball newBall = newObj.GetComponent<Ball>();
                            if(newBall)
                            {

                                if(GameManager.Instance.IsMusicBuffOn) {
                                    newBall.BuffOn();
                                }

                                if(newBall is ArcherBall) {
                                    newBall.BallSkillNormal();
                                }

                                if(newBall is MageWarriorBall) {
                                    Vector2 mageWarriorBallDirBossMonster = EnemyManager.Instance.bossEnemy.transform.position - newBall.transform.position;
                                    mageWarriorBallDirBossMonster.Normalize();
                                    newBall.Fire(mageWarriorBallDirBossMonster, true, true);
                                }
                                else
                                {
                                    newBall.Fire(reverseDir, false, true);
                                }
                            }
                        }
                    }
                    
                    // The ball is taken out of the game's ball set before being deactivated.
                    GameManager.Instance.RemoveBallSet(hitBall);
                    
                    hitBall.gameObject.SetActive(false);
                }
            }

            if(cbg)
            {
                // Runs for every bounce contact that passed the checks above, even when the
                // collider has no Ball.
                cbg.Shock(col.transform.position);
            }
        }
    }

    private void Awake()
    {
        cbg = GetComponentInParent<CharacterBarGroup>();
    }
}
