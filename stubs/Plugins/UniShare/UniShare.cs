// Plain stand-in for the UniShare screenshot-sharing service, written for this project from its callers.
using UnityEngine;

public class UniShare : MonoBehaviour
{
    public void TakeScreenshotAndShare() { Debug.Log("[share] sharing a screenshot of the screen"); }
}
