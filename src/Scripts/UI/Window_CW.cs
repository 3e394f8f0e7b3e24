/*
 * Window whose text is set to the LackAD entry in the current language.
 */
using UnityEngine;

public class Window_CW : MonoBehaviour
{
    public string m_Text;

    public void ShowLackAD()
    {
        m_Text = LanguageManager.Instance.GetText("LackAD");
    }
}
