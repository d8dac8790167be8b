/*
 * Whirlwind skill: after a realtime delay the character leaves its parent slot and spins its
 * whirlwind model. With a trigger collider on, it destroys blocks and damages enemies it touches.
 * With a boss present it rises 10 units over 3 seconds before returning; without one it returns at
 * once. Returning, through BackCorou or StopSkill, snaps it to (0, -7, 0) and tweens it back under
 * the old parent into the saved or recomputed slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SkillBabarian : Skill
{
    /// <summary>
    /// Non-null only between the start of a cast and its return; StopSkill uses it to tell whether
    /// a cast is running.
    /// </summary>
    private Transform prevParent = null;
    private Character myCharacter;

    [SerializeField]
    private Collider2D collider2D;
    [HideInInspector]
    public Transform transform;

    public GameObject whirlwindObj;
    public Transform whirlwindTrans;
    public GameObject myModelObj;

    [Range(0.0f, 1.0f)]
    public float damageRatio = 0.2f;

    /// <summary>
    /// Vector3.one marks that no local position is saved, so a saved position of exactly (1,1,1) is
    /// not tweened back.
    /// </summary>
    private Vector3 prevLocalPos = Vector3.one;
    /// <summary>
    /// Degrees per second around z; 1800 gives five full turns a second.
    /// </summary>
    public float rotatePerSec = 1800.0f;

    /// <summary>
    /// Colliders already hit during this cast, so each one is handled only once; the set is cleared
    /// on return.
    /// </summary>
    private HashSet<Collider2D> collisionOverlapCheck = new HashSet<Collider2D>();

    //Define Box collider Size x
    public float boxSizeX = 0.82f;

    private void Awake()
    {
        if(collider2D == null)
        {
            collider2D = GetComponent<Collider2D>();
        }

        transform = GetComponent<Transform>();
        myCharacter = GetComponent<Character>();
    }

    /// <summary>
    /// Block-tagged colliders get DestroyBlock(false) and Enemy-tagged ones get
    /// HurtDamagePercent(damageRatio); any other collider is only recorded.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!collisionOverlapCheck.Contains(col))
        {
            if (col.CompareTag("Block"))
            {
                Block block = col.GetComponentInParent<Block>();
                if (block != null)
                {
                    block.DestroyBlock(false);
                }
            }
            else if (col.CompareTag("Enemy"))
            {
                Enemy enemy = col.GetComponentInParent<Enemy>();
                if (enemy != null)
                {
                    enemy.HurtDamagePercent(damageRatio);
                }
            }

            collisionOverlapCheck.Add(col);
        }
    }

    public override void Fire()
    {
        UIManager.Instance.AddSkillCutScene(CHARACTERTYPE.BABARIAN, 1);
        UIManager.Instance.OffSkillUIGroup(); 
        StartCoroutine( SkillFire());   
    }

    public override IEnumerator SkillFire ()
    {
        // WaitForSecondsRealtime counts unscaled time, so Time.timeScale does not stretch this
        // delay.
        yield return new WaitForSecondsRealtime(1.41f); 

        myCharacter.isSetLocalPosIgnore = true;

        if (collider2D != null)
        {
            collider2D.enabled = true;
        }

        prevLocalPos = transform.localPosition;
        prevParent = transform.parent;

        // Detaching with worldPositionStays true keeps the character where it is on screen while
        // it moves freely.
        transform.SetParent(null, true);
        // It is started by name so that the string form of StopCoroutine in BackCorou and
        // StopSkill can stop it.
        StartCoroutine("RotateModel");

        if (EnemyManager.Instance.bossEnemy != null)
        {
            transform.DOMove(transform.position + new Vector3 (0, 10.0f,0), 3.0f ).SetEase(Ease.Linear).OnComplete( () =>
            {
                Back();
            } );
        }
        else
        {
            // Without a boss, BackCorou starts here and waits 0.3 s, so the whirlwind shown below
            // stays up only that long.
            Back();
        }

        if (whirlwindObj)
        {
            whirlwindObj.SetActive(true);
        }
        
        if(myModelObj != null)
        {
            myModelObj.SetActive(false);
        }
    }

    private IEnumerator RotateModel()
    {
        while (true)
        {
            whirlwindTrans.Rotate(0.0f, 0.0f, rotatePerSec * Time.deltaTime);
            yield return null;
        }
    }

    private void Back()
    {
        StartCoroutine(BackCorou());
    }

    private IEnumerator BackCorou()
    {
        myCharacter.isSetLocalPosIgnore = false;

        StopCoroutine("RotateModel");
        yield return new WaitForSeconds(0.3f);

        collisionOverlapCheck.Clear();
        if (collider2D != null)
        {
            collider2D.enabled = false;
        }

        transform.position = new Vector3(0,-7,0);
        transform.rotation = Quaternion.identity;

        if (whirlwindObj)
        {
            whirlwindObj.SetActive(false);
        }

        if (myModelObj != null)
        {
            myModelObj.SetActive(true);
        }

        if (prevParent != null)
        {
            transform.SetParent(prevParent, true);

            if (prevLocalPos != Vector3.one)
            {
                transform.DOLocalMove(prevLocalPos, 2f).SetEase(Ease.OutQuart);
                prevLocalPos = Vector3.one;
            }

            prevParent = null;
        }
    }

    public override void StopSkill()
    {
        myCharacter.isSetLocalPosIgnore = false;

        collisionOverlapCheck.Clear();
        if (collider2D != null)
        {
            collider2D.enabled = false;
        }

        StopCoroutine("RotateModel");

        if (prevParent != null)
        {
            // DOKill stops the rise without completing it, so its OnComplete never calls Back.
            transform.DOKill();
            transform.position = new Vector3(0,-7,0);
            transform.rotation = Quaternion.identity;
            int characterCount = GameManager.Instance.characterBarGroup.characterList.Count;
            int index = GameManager.Instance.characterBarGroup.characterList.IndexOf(myCharacter);

            Vector3 tempLocalPos = Vector3.zero;
            // The slot is recomputed from the roster size instead of the saved position. With
            // boxSizeX 0.82 and three characters, indices 0, 1 and 2 give x = -0.574, 0 and 0.574.
            // With two characters, indices 0 and 1 give x = -0.349 and 0.349. Any other count
            // leaves x at 0.
            switch (characterCount)
            {
                case 3:
                    tempLocalPos = new Vector3 (-boxSizeX * 0.7f + index * boxSizeX * 0.7f, 0.0f, 0.0f);
                    break;
                case 2:
                    tempLocalPos = new Vector3 (-boxSizeX * 0.85f + index * boxSizeX * 0.85f + boxSizeX * 0.85f * 0.5f, 0, 0.0f);
                    break;
                default:
                    break;
            }
            prevLocalPos = tempLocalPos;

            if (whirlwindObj)
            {
                whirlwindObj.SetActive(false);
            }

            if (myModelObj != null)
            {
                myModelObj.SetActive(true);
            }

            transform.SetParent(prevParent, true);

            if (prevLocalPos != Vector3.one)
            {
                transform.DOLocalMove(prevLocalPos, 2f).SetEase(Ease.OutQuart);
                prevLocalPos = Vector3.one;
            }
            prevParent = null;
        }
    }
}
