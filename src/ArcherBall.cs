using UnityEngine;

// The archer's ball: each time the archer catches it (or it is made by the archer's catch) one more ball joins the play.
public class ArcherBall : Ball
{
    public override void BallSkillNormal()
    {
        GameObject newObj;
        if (ObjectPoolManager.TryGetNextObject("ArcherNormalBall", transform.position, Quaternion.identity, out newObj))
        {
            newObj.GetComponent<Ball>().Fire(new Vector3(Random.Range(-1f, 1f), 1f, 0f), true, true);
        }
    }
}
