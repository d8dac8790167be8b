// Plain stand-in for the Google Mobile Ads service (interstitials), written for this project from its callers.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            // The ad counts as loaded at once, while the real SDK loads it asynchronously and the
            // load can fail.
            loaded = true;
            Debug.Log("[ads] interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded() { return loaded; }

        public void Destroy() { loaded = false; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("[ads] interstitial shown");
        }
    }
}
