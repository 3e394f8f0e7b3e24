/*
 * Makes this component the global UI root once Init is called, and WindowManager parents windows
 * under it.
 */
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }

    public void Init()
    {
        Instance = this;
    }
}
