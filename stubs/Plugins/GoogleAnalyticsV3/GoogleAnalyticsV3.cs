// Plain stand-in for the Google Analytics (V3) service, written for this project from its callers.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession() { Debug.Log("[analytics] session started"); }
    public void StopSession() { Debug.Log("[analytics] session stopped"); }
}
