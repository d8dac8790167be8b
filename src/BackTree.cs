// The trees at the stage's sides (GameManager.backTree); needs nothing: put away for the march, shown again at its end.
using UnityEngine;

public class BackTree : MonoBehaviour
{
    public void TreeOn()
    {
        gameObject.SetActive(true);
    }

    public void TreeOff()
    {
        gameObject.SetActive(false);
    }
}
