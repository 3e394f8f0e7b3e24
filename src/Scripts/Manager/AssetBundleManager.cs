/*
 * Loads asset bundles from the streaming assets folder in coroutines, and gives out assets from
 * them by bundle name. The singleton adds itself to GameManager's object on first use. Init must
 * run before any load, and a bundle must finish loading before LoadAsset asks for it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
    private static AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }

    private Dictionary<AssetBundleNames, AssetBundle> m_AssetBundles;
    /// <summary>
    /// Number of loads still running: two loads started together keep it at 2 until the first
    /// finishes.
    /// </summary>
    private int m_Loading;

    public bool IsLoadAssetBundle
    {
        get { return m_Loading > 0; }
    }

    public void Init()
    {
        m_AssetBundles = new Dictionary<AssetBundleNames, AssetBundle>();
    }

    public void LoadAssetBundleAsync(AssetBundleNames name)
    {
        StartCoroutine(LoadAssetBundleCoroutine(name));
    }

    public T LoadAsset<T>(AssetBundleNames bundle, string name) where T : Object
    {
        // The indexer throws KeyNotFoundException if the bundle has not finished loading.
        return m_AssetBundles[bundle].LoadAsset<T>(name);
    }

    private IEnumerator LoadAssetBundleCoroutine(AssetBundleNames name)
    {
        m_Loading++;
        AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, name.ToString()));
        yield return request;
        // The bundle is stored only after the request is done, so LoadAsset can use it from then
        // on.
        m_AssetBundles[name] = request.assetBundle;
        m_Loading--;
    }
}
