using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a fresh saved-data folder, no ad fill and an unpaid store; Start runs the game as the example does.
public abstract class GameTest
{
    protected GameTest()
    {
        // A new temp folder per test keeps saved files from one test out of the next.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        MobileAds.Fill = false;
        Advertisement.Fill = null;
        Mintegral.Fill = false;
        UnityPurchasing.Bought.Clear();
    }

    protected static void Start()
    {
        Player.Clear();
        // Only the in-memory caches are cleared, so a second Start in the same test re-reads the
        // files left on disk.
        GameDataManager.m_Dataes.Clear();
        GameDataManager.m_SerializeDataes.Clear();
        new GameObject("GameManager").AddComponent<GameManager>();
        // Start returns only after two 1/60 s frames have run.
        Frames(2);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Player.Frame(1f / 60);
        }
    }

    protected static string Saved(string key)
    {
        return GameDataManager.GetSerializeData(AppConst.GameGlobalFile, key);
    }
}
