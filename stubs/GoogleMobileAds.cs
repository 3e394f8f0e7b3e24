// Stand-in for Google Mobile Ads (AdMob): nothing fills unless a test turns on MobileAds.Fill.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool Fill;

        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public enum AdSize
    {
        Banner,
        MediumRectangle,
    }

    public enum AdPosition
    {
        Bottom,
        Center,
    }

    public class Ad
    {
        public event EventHandler OnAdLoaded;
        public event EventHandler OnAdFailedToLoad;
        public event EventHandler OnAdClosed;
        private bool m_Loaded;

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public virtual void LoadAd(AdRequest request)
        {
            // Load events fire at once, inside this call, in this stub, while the real SDK reports
            // them later, after a network request.
            m_Loaded = MobileAds.Fill;
            (m_Loaded ? OnAdLoaded : OnAdFailedToLoad)?.Invoke(this, EventArgs.Empty);
        }

        // Plays the ad through.
        public virtual void Show()
        {
            m_Loaded = false;
            // Here closing fires synchronously inside Show, whereas the real SDK closes only after
            // the user dismisses the ad.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            LoadAd(request);
        }

        public override void Show()
        {
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
            base.Show();
        }
    }

    public class InterstitialAd : Ad
    {
        private bool m_Shown;

        public InterstitialAd(string adUnitId)
        {
        }

        // One use only: once shown, it loads no more.
        public override void LoadAd(AdRequest request)
        {
            if (!m_Shown)
            {
                base.LoadAd(request);
            }
        }

        public override void Show()
        {
            m_Shown = true;
            base.Show();
        }
    }

    public class BannerView : Ad
    {
        public bool Shown { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public override void Show()
        {
            Shown = true;
        }

        public void Hide()
        {
            Shown = false;
        }

        public void Destroy()
        {
            Shown = false;
        }
    }
}
