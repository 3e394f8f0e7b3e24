/*
 * Coordinates three ad networks, AdMob, Unity Ads and Mintegral, for banners, interstitials and
 * rewarded videos. Init starts every SDK and the first loads, and the Show methods try AdMob
 * first, then Unity Ads, then Mintegral. AdMob event handlers only push a MobInfo value onto a
 * locked queue. Update drains that queue to reload, to retry with doubling delays, to flip the
 * banner-loaded flags or to fire the stored reward callback. Unity Ads and Mintegral results are
 * handled directly in their own callbacks, and game sound is muted while a full-screen ad runs and
 * unmuted when it ends.
 */
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Kinds of AdMob event. Each On... handler enqueues one and Update acts on it, so the reaction
    /// runs inside Update rather than inside the SDK callback.
    /// </summary>
    enum MobInfo
    {
        RewardClosed,
        Reward,
        RewardLoadFailed,
        RewardLoaded,
        InterClosed,
        InterLoadFailed,
        InterLoaded,
        BannerDownLoaded,
        BannerDownLoadFailed,
        BannerMedLoaded,
        BannerMedLoadFailed,
    }

    private static AdManager m_Instance;
    /// <summary>
    /// Created on first access by adding the component to GameManager's object, so
    /// GameManager.Instance must already be set by its Awake.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Reward callback from the latest ShowRewardAd call that found an ad. It is invoked by an
    /// AdMob reward, a finished Unity Ads video or a converted Mintegral close, and it is never
    /// cleared after use.
    /// </summary>
    private Action m_RewardVideoFinish;

    private RewardBasedVideoAd m_RewardVideo;

    private InterstitialAd m_InterVideo;

    private BannerView m_BannerMed;
    private BannerView m_BannerDown;

    /// <summary>
    /// Written by the AdMob handlers and read by Update, always under a lock on the queue itself.
    /// </summary>
    private Queue<MobInfo> m_AdmobInfos = new Queue<MobInfo>();

    /// <summary>
    /// m_ReadyPause is set at the end of Init. m_LoadedMed and m_LoadedDown are true only between a
    /// banner's loaded event and its next reload or failure.
    /// </summary>
    internal bool m_ReadyPause;
    internal bool m_LoadedMed;
    internal bool m_LoadedDown;

    /// <summary>
    /// Retry delays in real seconds for each ad kind. Each failure doubles its delay and each
    /// successful load resets it to 3.
    /// </summary>
    int m_BannerMedDelayTime = 3;
    int m_BannerDownDelayTime = 3;
    int m_RewardVideoDelayTime = 3;
    int m_InterVideoDelayTime = 3;

    /// <summary>
    /// One request object is built in Init and reused for every AdMob load, so no load may run
    /// before Init.
    /// </summary>
    AdRequest m_Request;

    /// <summary>
    /// Acts only on resume (value false), after Init, and while the medium banner is loaded; then
    /// it opens the pause window. Update also calls it with false after an AdMob ad closes.
    /// </summary>
    public void OnApplicationPause(bool value)
    {
        if (value)
            return;
        if (!m_ReadyPause)
            return;
        if (m_LoadedMed)
        {
            WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        }
    }

    private void Update()
    {
        lock (m_AdmobInfos)
        {
            // Drains every queued event within the frame. The lock is held for the whole loop, so
            // handlers wait until it finishes.
            while (m_AdmobInfos.Count > 0)
            {
                switch (m_AdmobInfos.Dequeue())
                {
                    case MobInfo.RewardClosed:
                        // Closing a full-screen ad is treated like a resume, so the pause window
                        // opens if the medium banner is loaded.
                        OnApplicationPause(false);
                        SoundManager.Instance.Mute(false);
                        // The rewarded video object is reused, so a close just requests the next
                        // ad on it.
                        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
                        break;
                    case MobInfo.Reward:
                        if (m_RewardVideoFinish != null)
                        {
                            m_RewardVideoFinish.Invoke();
                        }
                        break;
                    case MobInfo.RewardLoaded:
                        m_RewardVideoDelayTime = 3;
                        break;
                    case MobInfo.RewardLoadFailed:
                        // Retries after the current delay, then doubles the delay. Failures in a
                        // row retry after 3, 6, then 12 seconds and so on, until a load succeeds
                        // and RewardLoaded resets the delay to 3.
                        CoroutineManager.Instance.DelayRealTime(m_RewardVideoDelayTime, delegate
                        {
                            m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
                        });
                        m_RewardVideoDelayTime *= 2;
                        break;
                    case MobInfo.InterClosed:
                        OnApplicationPause(false);
                        SoundManager.Instance.Mute(false);
                        // LoadInter builds a new InterstitialAd with fresh handlers in place of
                        // the one just shown.
                        LoadInter();
                        break;
                    case MobInfo.InterLoaded:
                        m_InterVideoDelayTime = 3;
                        break;
                    case MobInfo.InterLoadFailed:
                        CoroutineManager.Instance.DelayRealTime(m_InterVideoDelayTime, delegate
                        {
                            // Retries on the same interstitial object rather than building a new
                            // one.
                            m_InterVideo.LoadAd(m_Request);
                        });
                        m_InterVideoDelayTime *= 2;
                        break;
                    case MobInfo.BannerDownLoaded:
                        m_LoadedDown = true;
                        m_BannerDownDelayTime = 3;
                        break;
                    case MobInfo.BannerDownLoadFailed:
                        m_LoadedDown = false;
                        // A banner retry rebuilds the whole view, and LoadBannerDown destroys the
                        // old one first.
                        CoroutineManager.Instance.DelayRealTime(m_BannerDownDelayTime, delegate
                         {
                             LoadBannerDown();
                         });
                        m_BannerDownDelayTime *= 2;
                        break;
                    case MobInfo.BannerMedLoaded:
                        m_LoadedMed = true;
                        m_BannerMedDelayTime = 3;
                        break;
                    case MobInfo.BannerMedLoadFailed:
                        m_LoadedMed = false;
                        CoroutineManager.Instance.DelayRealTime(m_BannerMedDelayTime, delegate
                        {
                            LoadBannerMed();
                        });
                        m_BannerMedDelayTime *= 2;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Must run once, after GameManager has loaded its data. The AdMob loads start only after
    /// m_Request exists. Mintegral events are hooked before its first rewarded and interstitial
    /// requests, and only the first ad unit of each ID list is requested.
    /// </summary>
    public void Init()
    {
        Advertisement.Initialize(AppConst.UnityAdId);
        MobileAds.Initialize(AppConst.AdMobID);
        
        m_Request = new AdRequest.Builder().Build();
        LoadBannerMed();
        LoadBannerDown();
        LoadRewardVideo();
        LoadInter();
        m_ReadyPause = true;

        Mintegral.initMTGSDK(AppConst.MintegralID, AppConst.MintegralKey);

        MintegralManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
        MintegralManager.onInterstitialVideoDismissedEvent += onInterstitialVideoDismissedEvent;
        MintegralManager.onInterstitialVideoShownFailedEvent += onInterstitialVideoShownFailedEvent;

        Mintegral.loadRewardedVideoPluginsForAdUnits(AppConst.MintegralRewardID);
        Mintegral.requestRewardedVideo(AppConst.MintegralRewardID[0]);

        MTGInterstitialVideoInfo[] interVideoIds = { new MTGInterstitialVideoInfo { adUnitId = AppConst.MintegralInterID[0] } };
        Mintegral.loadInterstitialVideoPluginsForAdUnits(interVideoIds);
        Mintegral.requestInterstitialVideoAd(AppConst.MintegralInterID[0]);
    }

    public void LoadRewardVideo()
    {
        // RewardBasedVideoAd.Instance is shared, so each call adds another set of handlers to it.
        // Init calls this once, and later reloads go through LoadAd directly.
        m_RewardVideo = RewardBasedVideoAd.Instance;
        m_RewardVideo.OnAdClosed += OnMobRewardClosed;
        m_RewardVideo.OnAdRewarded += OnMobReward;
        m_RewardVideo.OnAdFailedToLoad += OnMobRewardLoadFailed;
        m_RewardVideo.OnAdLoaded += OnMobRewardLoaded;

        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
    }

    public void LoadInter()
    {
        // Each call makes a new interstitial with its own handlers, and m_InterVideo then points
        // at it.
        m_InterVideo = new InterstitialAd(AppConst.InterID);
        m_InterVideo.OnAdClosed += OnMobInterClosed;
        m_InterVideo.OnAdFailedToLoad += OnMobInterLoadFailed;
        m_InterVideo.OnAdLoaded += OnMobInterLoaded;
        
        m_InterVideo.LoadAd(m_Request);
    }

    public void LoadBannerMed()
    {
        // Clears the flag first, so ShowBannerMed ignores the banner until the new load reports
        // success through the queue.
        m_LoadedMed = false;

        if (m_BannerMed !=null)
        {
            m_BannerMed.Destroy();
        }
        m_BannerMed = new BannerView(AppConst.BannerMedID, AdSize.MediumRectangle, AdPosition.Center);
        m_BannerMed.OnAdLoaded += OnMobBannerMedLoaded;
        m_BannerMed.OnAdFailedToLoad += OnMobBannerMedLoadFailed;

        m_BannerMed.LoadAd(m_Request);
        // Hidden right away; it appears only through ShowBannerMed.
        m_BannerMed.Hide();
    }

    public void LoadBannerDown()
    {
        m_LoadedDown = false;

        if (m_BannerDown != null)
        {
            m_BannerDown.Destroy();
        }
        m_BannerDown = new BannerView(AppConst.BannerDownID, AdSize.Banner, AdPosition.Bottom);
        m_BannerDown.OnAdLoaded += OnMobBannerDownLoaded;
        m_BannerDown.OnAdFailedToLoad += OnMobBannerDownLoadFailed;

        m_BannerDown.LoadAd(m_Request);
        m_BannerDown.Hide();
    }

    public void ShowBannerDown()
    {
        // A ready Unity Ads banner wins over the AdMob bottom banner, which is shown only if it
        // has loaded.
        if (Advertisement.IsReady(AppConst.UnityBanner))
        {
            Advertisement.Banner.Show(AppConst.UnityBanner);
        }
        else if (m_LoadedDown)
        {
            m_BannerDown.Show();
        }
    }

    public void ShowBannerMed()
    {
        if (m_LoadedMed)
        {
            m_BannerMed.Show();
        }
    }

    public void HideBannerDown()
    {
        // Hides both possible sources, since either one may be on screen.
        Advertisement.Banner.Hide();
        if (m_BannerDown != null)
        {
            m_BannerDown.Hide();
        }
    }

    public void HideBannerMed()
    {
        if (m_BannerMed != null)
        {
            m_BannerMed.Hide();
        }
    }

    public void ShowInter()
    {
        // Falls through AdMob, then Unity Ads, then Mintegral, without a readiness check for
        // Mintegral. Sound is muted in every branch and restored by the matching close or result
        // callback.
        if (m_InterVideo.IsLoaded())
        {
            m_InterVideo.Show();
        }
        else if (Advertisement.IsReady(AppConst.UnityInterPlaceId))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleInterResult;
            Advertisement.Show(AppConst.UnityInterPlaceId, options);
        }
        else
        {
            Mintegral.showInterstitialVideoAd(AppConst.MintegralInterID[0]);
        }
        SoundManager.Instance.Mute(true);
    }

    public void ShowRewardAd(Action FinishCallBack = null)
    {
        // Uses the same network order as ShowInter. When no network is ready, the lack-of-ad
        // window opens and the method returns before it stores the callback or mutes.
        if (m_RewardVideo.IsLoaded())
        {
            m_RewardVideo.Show();
        }
        else if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleRewardResult;
            Advertisement.Show(AppConst.UnityRewardPlaceId, options);
        }
        else if (Mintegral.isVideoReadyToPlay(AppConst.MintegralRewardID[0]))
        {
            Mintegral.showRewardedVideo(AppConst.MintegralRewardID[0], "rewardid", "userId");
        }
        else
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowLackAD();
            return;
        }
        // Stored after Show returns. AdMob rewards reach it through the queue in a later Update.
        m_RewardVideoFinish = FinishCallBack;
        SoundManager.Instance.Mute(true);
    }

    /// <summary>
    /// Only a finished Unity Ads video pays out; skipped and failed results just restore sound.
    /// </summary>
    void HandleRewardResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (m_RewardVideoFinish != null)
                {
                    m_RewardVideoFinish.Invoke();
                }
                SoundManager.Instance.Mute(false);
                break;
            case ShowResult.Skipped:
                SoundManager.Instance.Mute(false);
                break;
            case ShowResult.Failed:
                SoundManager.Instance.Mute(false);
                break;
        }
    }
    void HandleInterResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                SoundManager.Instance.Mute(false);
                break;
            case ShowResult.Skipped:
                SoundManager.Instance.Mute(false);
                break;
            case ShowResult.Failed:
                SoundManager.Instance.Mute(false);
                break;
        }
    }

    /// <summary>
    /// Like the other AdMob handlers below, this one only enqueues a MobInfo under the lock, and
    /// all further handling waits for Update.
    /// </summary>
    public void OnMobRewardClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardClosed);
        }
    }

    public void OnMobReward(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.Reward);
        }
    }

    public void OnMobRewardLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoaded);
        }
    }

    public void OnMobRewardLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.RewardLoadFailed);
        }
    }

    public void OnMobInterLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterLoaded);
        }
    }

    public void OnMobInterClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterClosed);
        }
    }

    public void OnMobInterLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.InterLoadFailed);
        }
    }

    public void OnMobBannerDownLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoaded);
        }
    }

    public void OnMobBannerDownLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoadFailed);
        }
    }

    public void OnMobBannerMedLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoaded);
        }
    }

    public void OnMobBannerMedLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
        {
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoadFailed);
        }
    }

    /// <summary>
    /// A Mintegral callback, handled directly. It pays out only when rewardData.converted is true,
    /// restores sound and requests the next rewarded video for the first ad unit.
    /// </summary>
    void onRewardedVideoClosedEvent(MintegralManager.MTGRewardData rewardData)
    {
        if (rewardData.converted && m_RewardVideoFinish != null)
        {
            m_RewardVideoFinish.Invoke();
        }
        SoundManager.Instance.Mute(false);
        Mintegral.requestRewardedVideo(AppConst.MintegralRewardID[0]);
    }

    void onInterstitialVideoShownFailedEvent(string adUnitId)
    {
        SoundManager.Instance.Mute(false);
        Mintegral.requestInterstitialVideoAd(AppConst.MintegralInterID[0]);
    }

    /// <summary>
    /// Both dismissed and show-failed restore sound and request a fresh interstitial on the first
    /// ad unit.
    /// </summary>
    void onInterstitialVideoDismissedEvent(string errorMsg)
    {
        SoundManager.Instance.Mute(false);
        Mintegral.requestInterstitialVideoAd(AppConst.MintegralInterID[0]);
    }
}
