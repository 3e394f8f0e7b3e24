/*
 * Runs AdManager against the ad SDK classes. Each test sets their Fill flags to choose which
 * networks have ads and how a Unity Ads video ends, then calls AdManager. It then advances frames,
 * because those classes answer through Player.Post, and posted actions run at the end of the next
 * Player.Frame. Results come from a reward counter, AudioListener.volume, UIRoot's windows and
 * AdManager's private fields.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests : GameTest
{
    /// <summary>
    /// Reads a private field of AdManager by name through reflection. A misspelt name makes
    /// GetField return null, and the call then throws.
    /// </summary>
    private static T Field<T>(string name)
    {
        return (T)typeof(AdManager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AdManager.Instance);
    }

    [Fact]
    public void RewardAd_RunsCallbackOnceWatched_WithSoundOffMeanwhile_AndInterLoadsAgain()
    {
        MobileAds.Fill = true;
        Advertisement.Fill = ShowResult.Skipped;
        Start();
        int rewards = 0;
        AdManager.Instance.ShowRewardAd(() => rewards++);
        Assert.Equal((0, 0f), (rewards, AudioListener.volume));
        Frames(3);
        Assert.Equal((1, 1f), (rewards, AudioListener.volume));

        AdManager.Instance.ShowInter();
        Frames(1);
        // A shown InterstitialAd here never loads again, so this holds only if m_InterVideo was
        // not the ad shown or was created afresh.
        Assert.True(Field<InterstitialAd>("m_InterVideo").IsLoaded());
    }

    [Fact]
    public void Ads_FallBackFromUnityAdsToMintegral_AndSkippedGivesNoReward_AndMintegralLoadsAgain()
    {
        Advertisement.Fill = ShowResult.Skipped;
        Mintegral.Fill = true;
        Start();
        int rewards = 0;
        AdManager.Instance.ShowRewardAd(() => rewards++);
        AdManager.Instance.ShowInter();
        Frames(2);
        // Showing a Mintegral unit removes it from the loaded set, so after a show these readiness
        // checks pass only if the unit was requested again.
        Assert.Equal((0, 1f), (rewards, AudioListener.volume));
        Assert.True(Mintegral.isVideoReadyToPlay(AppConst.MintegralRewardID[0]));
        Assert.True(Mintegral.isVideoReadyToPlay(AppConst.MintegralInterID[0]));

        Advertisement.Fill = null;
        AdManager.Instance.ShowRewardAd(() => rewards++);
        AdManager.Instance.ShowInter();
        Frames(2);
        Assert.Equal((1, 1f), (rewards, AudioListener.volume));
        Assert.True(Mintegral.isVideoReadyToPlay(AppConst.MintegralRewardID[0]));
        Assert.True(Mintegral.isVideoReadyToPlay(AppConst.MintegralInterID[0]));
    }

    [Fact]
    public void Ads_NothingReady_ShowsLackADInOneWindow_AndRequestsInterAgain()
    {
        // A zh-CN culture makes systemLanguage report ChineseSimplified, so LanguageManager reads
        // column 2.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        Start();
        int rewards = 0;
        AdManager.Instance.ShowRewardAd(() => rewards++);
        AdManager.Instance.ShowRewardAd(() => rewards++);
        Assert.Equal("暂时没有广告，请稍后再试。", UIRoot.Instance.transform.Find("Window_CW").GetComponent<Window_CW>().m_Text);
        // Both failed calls share one Window_CW, which WindowManager finds by name and reuses, so
        // UIRoot has just one other child.
        Assert.Equal(2, UIRoot.Instance.transform.Cast<Transform>().Count());

        AdManager.Instance.ShowInter();
        Assert.Equal(0f, AudioListener.volume);
        // Fill turns on only after ShowInter, so the final readiness check needs a Mintegral
        // request made during the frames that follow.
        Mintegral.Fill = true;
        Frames(2);
        Assert.Equal((0, 1f), (rewards, AudioListener.volume));
        Assert.True(Mintegral.isVideoReadyToPlay(AppConst.MintegralInterID[0]));
    }

    [Fact]
    public void Ads_FailedLoadIsRetried_AfterADoublingDelay()
    {
        Start();
        Player.Frame(3);
        Player.Frame(0.01f);
        MobileAds.Fill = true;
        // Game time across these frames is 3 + 0.01 + 5.9 = 8.91 s with no load yet. The next 0.2
        // s brings it to 9.11 s, so the retry falls between the two.
        Player.Frame(5.9f);
        Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
        Player.Frame(0.2f);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());

        MobileAds.Fill = false;
        Frames(1);
        AdManager.Instance.ShowRewardAd();
        Frames(2);
        MobileAds.Fill = true;
        // This time loading succeeds between 2.9 and 3.1 seconds, a shorter wait than the 8.91 to
        // 9.11 above.
        Player.Frame(2.9f);
        Assert.False(RewardBasedVideoAd.Instance.IsLoaded());
        Player.Frame(0.2f);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }

    [Fact]
    public void Banners_ShowAndHide_AndResumeOpensPauseOnlyWithMediumBanner()
    {
        Start();
        Player.Pause(false);
        Assert.Null(UIRoot.Instance.transform.Find("Window_Pause"));

        MobileAds.Fill = true;
        Start();
        AdManager.Instance.ShowBannerDown();
        Assert.True(Field<BannerView>("m_BannerDown").Shown);
        Advertisement.Fill = ShowResult.Finished;
        AdManager.Instance.ShowBannerDown();
        Assert.True(Advertisement.Banner.Shown);
        AdManager.Instance.HideBannerDown();
        Assert.False(Advertisement.Banner.Shown || Field<BannerView>("m_BannerDown").Shown);

        // Only the resume after a pause opens Window_Pause, whose Awake shows the medium banner
        // checked below.
        Player.Pause(true);
        Assert.Null(UIRoot.Instance.transform.Find("Window_Pause"));
        Player.Pause(false);
        Assert.NotNull(UIRoot.Instance.transform.Find("Window_Pause"));
        Assert.True(Field<BannerView>("m_BannerMed").Shown);
        AdManager.Instance.HideBannerMed();
        Assert.False(Field<BannerView>("m_BannerMed").Shown);
    }
}
