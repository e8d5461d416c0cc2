// Stand-in for the ads SDK, Ads and AdsFlow (not its code): no ad is shown. A video is available while VideoAvailable
// says so (true unless a test clears it); ShowVideo prints its placement and calls completed, or failed when there is
// no video. AdsFlow's strategy always takes the offer path.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Ads
{
    public static int adsRequestedSuperSonic;
    public static int adsProposedSuperSonic;

    public static bool VideoAvailable = true;

    public static bool IsVideoAvailable()
    {
        return VideoAvailable;
    }

    public static void ShowVideo(string placement, Dictionary<string, object> properties, Action completed, Action failed)
    {
        Host.Print("Ads: video " + placement + (VideoAvailable ? "" : " (none available)"));
        var result = VideoAvailable ? completed : failed;
        if (result != null)
        {
            result();
        }
    }

    public static void ShowInterstitial(Dictionary<string, object> properties)
    {
        Host.Print("Ads: interstitial");
    }
}

public static class AdsFlow
{
    public sealed class Strategy
    {
        public void FlowContinue(Action propose, Action skip, float score, int boostScore)
        {
            propose();
        }

        public void FlowBooster(Action propose, Action skip)
        {
            propose();
        }

        public void FlowInterstitial(Action show, Action skip)
        {
            show();
        }
    }

    public static Strategy GetStrategy()
    {
        return new Strategy();
    }
}
