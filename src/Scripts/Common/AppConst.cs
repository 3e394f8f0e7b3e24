/// <summary>
/// Holds the shared string keys and ids: the save file name and the keys of values saved in it, the
/// in-app product id that removes ads, and app, placement and unit ids for AdMob, Unity Ads and
/// Mintegral. The Mintegral ids are one-element arrays, read elsewhere at index 0.
/// </summary>
public static class AppConst
{
    public const string GameGlobalFile = "GameGlobal";

    public const string KeyTimePurchaseFinish = "TimePurchaseFinish";
    public const string KeyCoin = "Coin";
    public const string KeyShake = "Shake";
    public const string KeySound = "Sound";
    public const string KeyLevel = "Level";

    public const string RemoveAdID = "remove_ad";

    // Placeholders: each network's own ids go here.
    public const string AdMobID = "admob-app-id";
    public const string MobRewardID = "admob-reward-id";
    public const string InterID = "admob-inter-id";
    public const string BannerMedID = "admob-banner-med-id";
    public const string BannerDownID = "admob-banner-down-id";

    public const string UnityAdId = "unity-game-id";
    public const string UnityBanner = "banner";
    public const string UnityInterPlaceId = "video";
    public const string UnityRewardPlaceId = "rewardedVideo";

    public const string MintegralID = "mintegral-app-id";
    public const string MintegralKey = "mintegral-app-key";
    public static readonly string[] MintegralRewardID = { "mintegral-reward-id" };
    public static readonly string[] MintegralInterID = { "mintegral-inter-id" };
}
