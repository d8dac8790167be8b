// Plain stand-in for the Supersonic rewarded-video ad service, written for this project from its callers.
// A rewarded video is available once initialised; it "plays" for 1 second of real time.
using System;
using System.Collections;
using UnityEngine;

public class Supersonic
{
    static readonly SupersonicAgent agent = new SupersonicAgent();
    static Supersonic() { UnityEngine.PlayerLoop.onReset += () => agent.available = false; }
    public static SupersonicAgent Agent { get { return agent; } }
}

public class SupersonicAgent
{
    internal bool available;
    internal SupersonicAgent() { }

    public void start() { Debug.Log("[ads] rewarded video service started"); }
    /// <summary>
    /// This does nothing here, while the real agent passes app pause and resume on to its native
    /// SDK.
    /// </summary>
    public void onPause() { }
    public void onResume() { }
    public bool isRewardedVideoAvailable() { return available; }

    public void initRewardedVideo(string appKey, string userId)
    {
        // Init success and availability are raised at once, inside this call, while the real SDK
        // reports them later through these events, after it has fetched a video.
        available = true;
        SupersonicEvents.RaiseInitSuccess();
        SupersonicEvents.RaiseAvailability(true);
    }

    public void showRewardedVideo()
    {
        // This only waits one second of real time and shows nothing, while the real SDK plays a
        // full-screen video ad.
        if (!available) { Debug.Log("[ads] no rewarded video available"); return; }
        Debug.Log("[ads] rewarded video playing");
        SupersonicEvents.RaiseOpened();
        SupersonicEvents.RaiseVideoStart();
        RewardedVideoRunner.Get().StartCoroutine(RewardedVideoRunner.Play());
    }
}

public class SupersonicError
{
    readonly int code;
    readonly string description;
    public SupersonicError(int code, string description) { this.code = code; this.description = description; }
    public int getCode() { return code; }
    public string getDescription() { return description; }
}

public class SupersonicPlacement { }

public static class SupersonicEvents
{
    public static event Action onRewardedVideoInitSuccessEvent;
    public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<bool> onVideoAvailabilityChangedEvent;
    public static event Action onVideoStartEvent;
    public static event Action onVideoEndEvent;

    static SupersonicEvents() { UnityEngine.PlayerLoop.onReset += Clear; }

    static void Clear()
    {
        onRewardedVideoInitSuccessEvent = null; onRewardedVideoInitFailEvent = null;
        onRewardedVideoAdOpenedEvent = null; onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAdRewardedEvent = null; onVideoAvailabilityChangedEvent = null;
        onVideoStartEvent = null; onVideoEndEvent = null;
    }

    internal static void RaiseInitSuccess() { onRewardedVideoInitSuccessEvent?.Invoke(); }
    internal static void RaiseAvailability(bool available) { onVideoAvailabilityChangedEvent?.Invoke(available); }
    internal static void RaiseOpened() { onRewardedVideoAdOpenedEvent?.Invoke(); }
    internal static void RaiseVideoStart() { onVideoStartEvent?.Invoke(); }
    internal static void RaiseVideoEnd() { onVideoEndEvent?.Invoke(); }
    internal static void RaiseRewarded(SupersonicPlacement placement) { onRewardedVideoAdRewardedEvent?.Invoke(placement); }
    internal static void RaiseClosed() { onRewardedVideoAdClosedEvent?.Invoke(); }
}

// Hidden helper that ends a rewarded video after 1 second of real time (the game pauses scaled time meanwhile).
sealed class RewardedVideoRunner : MonoBehaviour
{
    static RewardedVideoRunner runner;
    static RewardedVideoRunner() { UnityEngine.PlayerLoop.onReset += () => runner = null; }

    public static RewardedVideoRunner Get()
    {
        if (runner == null)
        {
            GameObject go = new GameObject("[ads]");
            go.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(go);
            runner = go.AddComponent<RewardedVideoRunner>();
        }
        return runner;
    }

    public static IEnumerator Play()
    {
        yield return new WaitForSecondsRealtime(1f);
        SupersonicEvents.RaiseVideoEnd();
        SupersonicEvents.RaiseRewarded(new SupersonicPlacement());
        SupersonicEvents.RaiseClosed();
        Debug.Log("[ads] rewarded video finished");
    }
}
