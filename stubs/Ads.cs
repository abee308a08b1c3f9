// Stand-in for the ad network: prints what it would show; the rewarded video plays to its end.
public static class Ads
{
    public static void ShowInterstitial(string place)
    {
        System.Console.WriteLine("[ad] interstitial at " + place);
    }

    public static bool VideoReady()
    {
        return true;
    }

    /// <summary>Plays the rewarded video; true when it was watched to its end.</summary>
    public static bool PlayRewardedVideo()
    {
        System.Console.WriteLine("[ad] rewarded video played to its end");
        return true;
    }
}
