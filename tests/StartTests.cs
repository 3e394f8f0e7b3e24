/*
 * Checks what the first launch opens and saves, that a later launch keeps saved values, and that a
 * recorded store purchase turns on ad removal.
 */
using System;
using UnityEngine.Purchasing;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void Start_OpensWindowStart_AndSavesFirstLaunchOnly()
    {
        Start();
        Assert.NotNull(UIRoot.Instance.transform.Find("Window_Start").GetComponent<Window_Start>());
        // The purchase end time is saved as Unix seconds about one day (86400 s) after launch,
        // with up to a minute of slack for the test run.
        long end = long.Parse(Saved(AppConst.KeyTimePurchaseFinish));
        Assert.InRange(end - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 86400 - 60, 86400);
        Assert.Equal("1", Saved(AppConst.KeyCoin));
        Assert.False(GameManager.m_RemoveAd);
        Assert.True(GameManager.m_IsShake);

        // Changing saved values and starting again acts as a relaunch: the first-launch defaults
        // are not written over.
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyCoin, "7");
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, "true");
        Start();
        Assert.Equal(end.ToString(), Saved(AppConst.KeyTimePurchaseFinish));
        Assert.Equal("7", Saved(AppConst.KeyCoin));
        Assert.False(GameManager.m_IsShake);
    }

    [Fact]
    public void Store_BoughtRemoveAd_SetsRemoveAd()
    {
        Start();
        UnityPurchasing.Bought.Add(AppConst.RemoveAdID);
        IAPManager.Instance.Init();
        // Init alone does not apply the purchase; it is applied on the next frame.
        Assert.False(GameManager.m_RemoveAd);
        Frames(1);
        Assert.True(GameManager.m_RemoveAd);
    }
}
