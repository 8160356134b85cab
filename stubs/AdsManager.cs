// Stand-in for the ad network's manager (banner and interstitial ads), which is a service not on
// these machines: it shows nothing and logs each call.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    private bool bInterstitialLoaded;

    public void ShowBanner()
    {
        Debug.Log("[Ads] banner shown");
    }

    public void CloseBanner()
    {
        Debug.Log("[Ads] banner closed");
    }

    public void LoadInterstitial()
    {
        bInterstitialLoaded = true;
        Debug.Log("[Ads] interstitial loaded");
    }

    // An interstitial is shown once per load.
    public void ShowInterstitial()
    {
        if (!bInterstitialLoaded)
        {
            Debug.Log("[Ads] interstitial not loaded");
            return;
        }
        bInterstitialLoaded = false;
        Debug.Log("[Ads] interstitial shown");
    }
}
