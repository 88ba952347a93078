// Stand-in for the ad plugin: there is no ad network here. An interstitial request is printed and
// none is shown unless a test sets Ready; the rate-us and more-games links are the store addresses
// it holds.
using UnityEngine;

namespace TelvoNixDevAndroid
{
}

public class DMAD
{
    public static readonly DMAD Instance = new DMAD();

    // Whether an interstitial is loaded; only a test sets it.
    public bool Ready;
    public string RateUsUrl = "market://details?id=com.example.handcare";
    public string MoreFunUrl = "market://search?q=pub:Example";

    public bool ShowInterstitial(string placement)
    {
        Debug.Log("Ad: interstitial " + placement + (Ready ? " shown" : " requested, none loaded"));
        return Ready;
    }

    public string ShowRateUs()
    {
        return RateUsUrl;
    }

    public string ShowMoreFun()
    {
        return MoreFunUrl;
    }
}
