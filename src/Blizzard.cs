using UnityEngine;

// The elementalist's blizzard (SkillElementalMaster.blizzardObjectSrc): the screen whites out and every monster takes
// the party's magic damage (what the HUD's magicTotal shows); the storm is gone two seconds later.
public class Blizzard : MonoBehaviour
{
    void Start()
    {
        UIManager.Instance.LightningScreen();
        EnemyManager.Instance.AllEnemyHurt((int)GameManager.Instance.BALLDAMAGEUP * 10 * (int)GameManager.Instance.MAGICDAMAGEUP);
        Destroy(gameObject, 2f);
    }
}
