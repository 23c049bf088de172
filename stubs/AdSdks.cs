// Stand-ins for the ChartBoost, Mobclix and RevMob ad SDKs, written from what src/ calls. They are
// not those SDKs: each call only prints one line naming itself; nothing is shown or opened.
using System;
using System.Collections.Generic;

public static class ChartBoostAndroid
{
    public static void init(string appId, string appSignature) { Console.WriteLine("ChartBoostAndroid.init " + appId); }
    public static void cacheInterstitial() { Console.WriteLine("ChartBoostAndroid.cacheInterstitial"); }
    public static void cacheInterstitial(string location) { Console.WriteLine("ChartBoostAndroid.cacheInterstitial " + location); }
    public static void showInterstitial() { Console.WriteLine("ChartBoostAndroid.showInterstitial"); }
    public static void showInterstitial(string location) { Console.WriteLine("ChartBoostAndroid.showInterstitial " + location); }
    public static void showMoreApps() { Console.WriteLine("ChartBoostAndroid.showMoreApps"); }
}

public static class MobclixAndroid
{
    public static void destroyBanner() { Console.WriteLine("MobclixAndroid.destroyBanner"); }
}

public class RevMob
{
    public static RevMob Start(Dictionary<string, string> appIds)
    {
        Console.WriteLine("RevMob.Start " + appIds["Android"]);
        return new RevMob();
    }

    public void ShowFullscreen() { Console.WriteLine("RevMob.ShowFullscreen"); }
    public void OpenAdLink() { Console.WriteLine("RevMob.OpenAdLink"); }
}
