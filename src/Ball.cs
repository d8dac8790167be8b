/*
 * Moves a 2D physics ball through its life: enabling resets it to a motionless, kinematic,
 * unbuffed state, ReadyShoot holds it still again, and a Fire variant makes it dynamic and
 * launches it with an impulse, optionally registering it in GameManager's ball set, which
 * OnDisable leaves. Collision callbacks cap its speed at maxSpeed, push it out of long contacts
 * and relaunch it at random when recent bounce heights stay flat. Slow/UnSlow and BuffOn/BuffOff
 * scale speed, gravity and damage in matching pairs, and the trail gradient follows the buff
 * state. Subclasses hook in through the empty virtual methods.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Ball : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float maxSpeed = 7f;
    public float damage = 1f;
    public float startDamage=1f;
    [HideInInspector]
    public Transform transform;
    [HideInInspector]
    public Rigidbody2D rigidbody2D;
    public Collider2D collider2D;
    protected bool isFire;

    /// <summary>
    /// Seconds of continuous contact OnCollisionStay2D waits before it pushes the ball away, and
    /// the period between pushes after that.
    /// </summary>
    protected float collisionIntervalTime = 0.3f;

    public bool isSlow;

    /// <summary>
    /// Quarters velocity and gravity, and UnSlow multiplies both by 4. Neither checks isSlow, so
    /// the two only cancel when calls alternate; two Slow calls in a row leave 1/16 of the speed.
    /// </summary>
    public void Slow()
    {

        rigidbody2D.velocity = rigidbody2D.velocity * 0.25f;
        isSlow = true;

        rigidbody2D.gravityScale *= 0.25f;

    }

    public void UnSlow()
    {
        rigidbody2D.velocity = rigidbody2D.velocity * 4f;

        isSlow = false;
        rigidbody2D.gravityScale *= 4f;
    }

    public Gradient buffOnGradient;
    public Gradient buffOffGradient;
    private TrailRenderer trailRenderer;

    public Gradient buffOffMagic;
    public Gradient buffOffMelee;
    public bool isAllType;
    /// <summary>
    /// The isBuffBall guard makes repeated calls double damage only once, for example 1 to 2.
    /// BuffOff halves it only while buffed, so it returns to 1 and never drops to 0.5.
    /// </summary>
    public void BuffOn()
    {
        if (isBuffBall)
        {
            return;
        }
        damage *= 2;
        isBuffBall = true;
        Debug.Log("buffCall!");
        if (trailRenderer)
        {
            trailRenderer.colorGradient = buffOnGradient;
        }
    }

    public void BuffOff()
    {

        if(isBuffBall)
        {
            damage *= 0.5f;
        }
        isBuffBall = false;
        Debug.Log("buffoffCall!");
        if (trailRenderer)
        {
            // An all-type ball's unbuffed trail follows whichever of GameManager's physics or
            // magic damage-up values is larger; a tie picks the melee gradient.
            if (isAllType)
            {
                if (GameManager.Instance.PHYSICSDAMAGEUP >= GameManager.Instance.MAGICDAMAGEUP)
                {
                    trailRenderer.colorGradient = buffOffMelee;
                }
                else
                {
                    trailRenderer.colorGradient = buffOffMagic;
                }
            }
            else
            {
                trailRenderer.colorGradient = buffOffGradient;
            }
        }
    }


    public CHARACTERTYPE myCharType;
    protected float collisionTotalTime;

    /// <summary>
    /// heightSave is created here because OnEnable clears it, and Awake runs before the first
    /// OnEnable.
    /// </summary>
    public virtual void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        transform = GetComponent<Transform>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        trailRenderer = GetComponent<TrailRenderer>();
        heightSave = new System.Collections.Generic.List<float>();
    }

    private SpriteRenderer spriteRenderer;
    private bool isBuffBall;
    public virtual void OnEnable()
    {
        // Zero gravity and kinematic mode keep the ball still until a Fire call makes it dynamic.
        rigidbody2D.gravityScale = 0;
        rigidbody2D.angularVelocity = 0f;
        rigidbody2D.isKinematic = true;

        isFire = false;

        if (collider2D != null)
        {
            collider2D.isTrigger = false;
        }

        isBuffBall = false;
        heightSave.Clear();
        // Restoring startDamage also drops any doubling left from BuffOn, since isBuffBall is
        // cleared above.
        damage = startDamage;
        if(trailRenderer)
        {
            if (isAllType)
            {
                if (GameManager.Instance.PHYSICSDAMAGEUP >= GameManager.Instance.MAGICDAMAGEUP)
                {
                    trailRenderer.colorGradient = buffOffMelee;
                }
                else
                {
                    trailRenderer.colorGradient = buffOffMagic;
                }
            }
            else
            {
                trailRenderer.colorGradient = buffOffGradient;
            }
        }
        transform.localScale = Vector3.one;

    }

    public void ReadyShoot()
    {
        rigidbody2D.velocity = Vector3.zero;
        rigidbody2D.gravityScale = 0;
        rigidbody2D.angularVelocity = 0f;
        rigidbody2D.isKinematic = true;

        if(collider2D)
        {
            collider2D.enabled = true;
        }
    }

    protected virtual void ColorReset()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = Color.white;
        }
    }

    private void OnDisable()
    {
        // Takes the ball out of GameManager's set, balancing the AddBallSet done by the Fire
        // methods.
        GameManager.Instance.RemoveBallSet(this);
        StopAllCoroutines();
    }

    public virtual void Fire(bool isIgnoreFire = false, bool addBallList = true)
    {
        // isFire stops a second launch of a ball already in flight; isIgnoreFire bypasses it, as
        // the stuck-ball relaunch in OnCollisionEnter2D does.
        if (!isIgnoreFire && isFire)
        {
            return;
        }
        isFire = true;

        // Each axis is random in [-1, 1], and the vector is normalized below, so only the
        // direction is random.
        var randomPower = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));

        if (rigidbody2D.isKinematic)
        {
            rigidbody2D.isKinematic = false;
        }
        rigidbody2D.gravityScale = 0;
        // Clearing velocity first means the new motion comes only from this impulse, not from
        // earlier movement. With moveSpeed 5, a slowed ball gets an impulse of 1.25.
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.AddForce(randomPower.normalized * moveSpeed * (isSlow ? 0.25f : 1f), ForceMode2D.Impulse);
        
        
        if (addBallList)
        {
            GameManager.Instance.AddBallSet(this);
        }
    }

    public virtual void Fire(Vector3 dir, bool isIgnoreFire = false, bool addBallList = true)
    {
        if (!isIgnoreFire && isFire)
        {
            return;
        }
        if (rigidbody2D.isKinematic)
        {
            rigidbody2D.isKinematic = false;
        }
        isFire = true;
        rigidbody2D.gravityScale = 0;
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.AddForce(dir.normalized * moveSpeed * (isSlow ? 0.25f : 1f), ForceMode2D.Impulse);
        if (addBallList)
        {
            GameManager.Instance.AddBallSet(this);
        }
    }

    /// <summary>
    /// Relaunches in dir at the current speed instead of moveSpeed. The slow factor is divided out,
    /// 0.2 is added, the result is capped at maxSpeed and the slow factor is applied again. For
    /// example, a slowed ball at 1.0 becomes 4.0, then 4.2, then an impulse of 1.05.
    /// </summary>
    public virtual void FireKeepSpeed(Vector3 dir, bool isIgnoreFire = false, bool addBallList = true)
    {

        if (!isIgnoreFire && isFire)
        {
            return;
        }
        if (rigidbody2D.isKinematic)
        {
            rigidbody2D.isKinematic = false;
        }
        isFire = true;
        rigidbody2D.gravityScale = 0;


        float vel = rigidbody2D.velocity.magnitude / (isSlow ? 0.25f : 1f);
        vel = Mathf.Min(vel + 0.2f, maxSpeed);
        rigidbody2D.velocity = Vector2.zero;
        
        rigidbody2D.AddForce(dir.normalized * vel * (isSlow ? 0.25f : 1f), ForceMode2D.Impulse);
        if (addBallList)
        {
            GameManager.Instance.AddBallSet(this);
        }


    }

    

    public virtual void OnCollisionEnter2D(Collision2D col)
    {
        // Resets the contact timer so a new contact waits the full interval before
        // OnCollisionStay2D pushes.
        collisionTotalTime = 0f;

        // Records the height of each hit that is not on TopWall. Once more than 7 are stored, the
        // oldest is dropped. If each neighbouring pair of the remaining 7 differs by at most 0.2,
        // the ball is taken to be bouncing flat and is relaunched at random. The list is not
        // cleared afterwards, so each later hit checks again.
        if (!col.gameObject.CompareTag("TopWall"))
        {
            heightSave.Add(transform.position.y);

            if (heightSave.Count > 7)
            {
                heightSave.Remove(heightSave[0]);

                bool isLineType = true;
                for (int i = 1; i < heightSave.Count; i++)
                {
                    if(Mathf.Abs(heightSave[i] - heightSave[i - 1]) > 0.2f)
                    {
                        isLineType = false;
                    }
                }

                if (isLineType)
                {
                    Fire(true);
                }
            }
        }

        // Hits on the Player tag skip the block hook; Enemy hits run both hooks.
        if (!col.gameObject.CompareTag("Player"))
        {
            CollisionBlockAction();
        }

        if (col.gameObject.CompareTag("Enemy"))
        {
            CollisionOnlyEnemy();
        }

        // Clamps speed but keeps direction: a speed of 9 with maxSpeed 7 becomes 7, and speeds
        // below the cap are unchanged.
        var speed = rigidbody2D.velocity.magnitude;
        speed = Mathf.Min(speed, maxSpeed);
        rigidbody2D.velocity = rigidbody2D.velocity.normalized * speed;
        
    }



    public virtual void CollisionBlockAction()
    {
        
    }



    public virtual void CollisionOnlyEnemy()
    {

    }

    public System.Collections.Generic.List<float> heightSave;

    protected virtual void CollisionBlockSound()
    {
    }

    protected virtual void CollisionBarSound()
    {
    }

    public virtual void OnCollisionStay2D(Collision2D col)
    {
        // Adds a fixed timestep per call. After 0.3 s of contact, a ball touching TopWall gets a
        // downward impulse of 2, and any other ball gets a sideways impulse of 2 away from the
        // other object's centre on x. A difference of exactly 0 counts as left.
        collisionTotalTime += Time.fixedDeltaTime;
        if (collisionTotalTime >= collisionIntervalTime)
        {
            var pos = transform.position - col.transform.position;

            if (col.gameObject.CompareTag("TopWall"))
            {
                rigidbody2D.AddForce(Vector2.down * 2f, ForceMode2D.Impulse);
            }
            else
            {
                if (pos.x > 0)
                {
                    rigidbody2D.AddForce(Vector2.right * 2f, ForceMode2D.Impulse);
                }
                else
                {
                    rigidbody2D.AddForce(Vector2.left * 2f, ForceMode2D.Impulse);
                }
            }

            collisionTotalTime = 0f;
        }

    }

    public virtual void BallSkillNormal()
    {

    }

    public virtual void BallSkillHidden()
    {

    }
}
