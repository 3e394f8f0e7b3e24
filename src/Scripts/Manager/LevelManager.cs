/// <summary>
/// Holds the current level, parsed with int.Parse from the saved Level value.
/// </summary>
public class LevelManager
{
    public static LevelManager Instance { get; } = new LevelManager();

    public int m_Level;

    public void Init()
    {
        m_Level = int.Parse(GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyLevel, "1"));
    }
}
