/*
 * Boots the game. Awake starts loading every asset bundle, and a coroutine then polls once per
 * frame until loading ends. Init creates the UI root and initializes the managers in a fixed order
 * before it opens the start window. It also seeds the stored settings when needed and reads the
 * shake option.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public static bool m_RemoveAd = false;
    public static bool m_IsShake = true;

    private void Awake()
    {
        // Set first, because other managers add themselves to this object through Instance.
        Instance = this;

        Application.targetFrameRate = 60;//fps
        Application.backgroundLoadingPriority = ThreadPriority.High;
        Application.runInBackground = true;

        AssetBundleManager.Instance.Init();

        var values = System.Enum.GetValues(typeof(AssetBundleNames));
        for (int i = 0; i < values.Length; i++)
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)values.GetValue(i));
        }
        StartCoroutine(WaitForLoadAllAssetBundles());
    }

    public void Init()
    {
        GameObject.Instantiate<GameObject>(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot")).GetComponent<UIRoot>().Init();
        GameDataManager.Init();
        LanguageManager.Instance.Init();
        LevelManager.Instance.Init();

        WindowManager.Instance.Init();
        SoundManager.Instance.Init();
        IAPManager.Instance.Init();
        // AdManager calls into WindowManager and SoundManager, which are both initialized before
        // it.
        AdManager.Instance.Init();

        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);

        // When the stored purchase-time value does not read as true through ToBool, stores a Unix
        // time one day ahead (now plus 86400 seconds) and sets the coin key to 1.
        if (!GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyTimePurchaseFinish).ToBool())
        {
            long time = (long)(System.DateTime.UtcNow.AddDays(1) - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyTimePurchaseFinish, time.ToString());
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyCoin, "1");
        }

        // The stored KeyShake flag is inverted, so a true value turns shaking off.
        m_IsShake = !GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake).ToBool();
    }

    private IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAssetBundle)
        {
            yield return 0;
        }
        Init();
    }
}
