/*
 * Moves a rocket straight up at speedPerSec. Once it is above y = 5, it spawns rocketAttackSrc
 * just above the player's bar group and deactivates itself.
 */
using UnityEngine;

public class GoblinRocketObj : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;
    public float speedPerSec = 6f;

    public GameObject rocketAttackSrc;

    void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void Update()
    {
        Vector3 pos = transform.position;
        // Example: at 6 units per second, a rocket fired from y = -1 passes y = 5 after about one
        // second.
        pos.y += speedPerSec * Time.deltaTime;
        transform.position = pos;

        if (transform.position.y > 5f)
        {
            if(rocketAttackSrc != null)
            {
                Vector3 tempPos = GameManager.Instance.characterBarGroup.transform.position + new Vector3(0f, 0.2f);
                GameObject go = Instantiate(rocketAttackSrc, tempPos, Quaternion.identity);
                if (go != null)
                {
                    go.transform.localScale = Vector3.one;
                }
            }
            gameObject.SetActive(false);
        }
    }
}
