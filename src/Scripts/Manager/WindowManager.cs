/*
 * Opens windows under the UI root by name. An existing child with that name is reused; otherwise
 * the same-named prefab from the prefabs bundle is instantiated and renamed, so that later calls
 * find it. Init needs UIRoot.Instance set first.
 */
using UnityEngine;

public class WindowManager
{
    public static WindowManager Instance { get; } = new WindowManager();

    private Transform m_Root;

    public void Init()
    {
        m_Root = UIRoot.Instance.transform;
    }

    public T OpenWindow<T>(WindowName name) where T : Component
    {
        Transform window = m_Root.Find(name.ToString());
        if (window == null)
        {
            window = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, name.ToString()), m_Root).transform;
            window.name = name.ToString();
        }
        return window.GetComponent<T>();
    }
}
