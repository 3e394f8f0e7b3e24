/*
 * Window that shows the medium banner ad as soon as it is created.
 */
using UnityEngine;

public class Window_Pause : MonoBehaviour
{
    private void Awake()
    {
        AdManager.Instance.ShowBannerMed();
    }
}
