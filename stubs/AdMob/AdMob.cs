// Stand-in for the AdMob Android plug-in (ad service): prints each call; no real ads.
using System;

public enum AdMobAdPlacement { TOP_LEFT, TOP_CENTER, TOP_RIGHT, CENTERED, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT }

public enum AdMobAndroidAd { IPhone_320x50, Large_320x100 }

public static class AdMobAndroidManager
{
#pragma warning disable CS0067 // banners, failures and leaving are never raised by this stand-in
    public static event Action receivedAdEvent;
    public static event Action<string> failedToReceiveAdEvent;
    public static event Action leavingApplicationEvent;
    public static event Action interstitialReceivedAdEvent;
    public static event Action<string> interstitialFailedToReceiveAdEvent;
    public static event Action interstitialDismissingScreenEvent;
#pragma warning restore CS0067

    internal static void RaiseInterstitialReceived() { interstitialReceivedAdEvent?.Invoke(); }
    internal static void RaiseInterstitialDismissing() { interstitialDismissingScreenEvent?.Invoke(); }
}

public static class AdMobAndroid
{
    static bool interstitialReady;

    static void Print(string line) { Console.WriteLine("AdMob: " + line); }

    public static void init(string publisherId) { Print("init " + publisherId); }

    public static void setTestDevices(string[] devices) { Print("setTestDevices [" + string.Join(", ", devices) + "]"); }

    public static void createBanner(string unitId, AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        Print("createBanner " + unitId + " " + type + " " + placement);
    }

    public static void destroyBanner() { Print("destroyBanner"); }

    /// <summary>
    /// In this stub the ad is ready at once and the received event fires inside the call, whereas a
    /// real request loads over the network and reports later.
    /// </summary>
    public static void requestInterstital(string unitId)
    {
        Print("requestInterstital " + unitId);
        interstitialReady = true;
        AdMobAndroidManager.RaiseInterstitialReceived();
    }

    public static bool isInterstitalReady() { return interstitialReady; }

    /// <summary>
    /// Here the ad closes and the dismissing event fires before this call returns.
    /// </summary>
    public static void displayInterstital()
    {
        Print("displayInterstital" + (interstitialReady ? "" : " (none ready)"));
        if (!interstitialReady) return;
        Print("interstitial closed by the player");
        interstitialReady = false;
        AdMobAndroidManager.RaiseInterstitialDismissing();
    }
}
