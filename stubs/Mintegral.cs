// Stand-in for the Mintegral ad SDK: nothing loads unless a test turns on Mintegral.Fill.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MTGInterstitialVideoInfo
{
    public string adUnitId;
}

public static class Mintegral
{
    public static bool Fill;
    private static readonly HashSet<string> m_Loaded = new HashSet<string>();

    public static void initMTGSDK(string appId, string appKey)
    {
    }

    public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
    }

    public static void loadInterstitialVideoPluginsForAdUnits(MTGInterstitialVideoInfo[] infos)
    {
    }

    public static void requestRewardedVideo(string adUnitId)
    {
        Request(adUnitId);
    }

    public static void requestInterstitialVideoAd(string adUnitId)
    {
        Request(adUnitId);
    }

    public static bool isVideoReadyToPlay(string adUnitId)
    {
        return m_Loaded.Contains(adUnitId);
    }

    // Events come on a later frame, as after a real ad.
    public static void showRewardedVideo(string adUnitId, string rewardId, string userId)
    {
        bool played = m_Loaded.Remove(adUnitId);
        Player.Post(() => MintegralManager.onRewardedVideoClosedEvent?.Invoke(new MintegralManager.MTGRewardData { converted = played }));
    }

    public static void showInterstitialVideoAd(string adUnitId)
    {
        Action<string> done = m_Loaded.Remove(adUnitId) ? MintegralManager.onInterstitialVideoDismissedEvent : MintegralManager.onInterstitialVideoShownFailedEvent;
        Player.Post(() => done?.Invoke(adUnitId));
    }

    private static void Request(string adUnitId)
    {
        // In this stub the load result is set at once from Fill with no load events, unlike the
        // SDK, which loads over the network.
        if (Fill)
        {
            m_Loaded.Add(adUnitId);
        }
        else
        {
            m_Loaded.Remove(adUnitId);
        }
    }
}

public static class MintegralManager
{
    public class MTGRewardData
    {
        public bool converted;
    }

    public static Action<MTGRewardData> onRewardedVideoClosedEvent;
    public static Action<string> onInterstitialVideoDismissedEvent;
    public static Action<string> onInterstitialVideoShownFailedEvent;
}
