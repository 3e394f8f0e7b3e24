/*
 * Applies the sound setting to the global listener volume. A saved Sound value that reads true
 * turns sound off, and Mute(false) gives volume 1 only while sound is on.
 */
using UnityEngine;

public class SoundManager
{
    public static SoundManager Instance { get; } = new SoundManager();

    private bool m_IsSound = true;

    public void Init()
    {
        m_IsSound = !GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySound).ToBool();
        Mute(false);
    }

    public void Mute(bool value)
    {
        AudioListener.volume = value || !m_IsSound ? 0 : 1;
    }
}
