/*
 * Picks a column of the Language table from the system language, and reads text for a key from
 * that column. If GetText runs before Init, it reads column 0.
 */
using UnityEngine;

public class LanguageManager
{
    public static LanguageManager Instance { get; } = new LanguageManager();

    // The Language table's columns: key, English, Chinese.
    private int m_Column;

    public void Init()
    {
        m_Column = Application.systemLanguage is SystemLanguage.Chinese or SystemLanguage.ChineseSimplified or SystemLanguage.ChineseTraditional ? 2 : 1;
    }

    public string GetText(string key)
    {
        return GameDataManager.GetData(DataFile.Language, key)[m_Column];
    }
}
