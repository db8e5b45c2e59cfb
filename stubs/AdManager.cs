// Stand-in for the ad service: it shows no ad and gives no reward; each request prints a line.
using System;

public class AdManager
{
    public static readonly AdManager Instance = new AdManager();
    public bool isShowingAds;

    public void OnBannerShow() => Console.WriteLine("Ad: no banner shown");
    public void OnInterstitialShow() => Console.WriteLine("Ad: no interstitial shown");
    public void OnRewardShow() => Console.WriteLine("Ad: no rewarded ad shown, no reward");
}
