/// <summary>
/// Names used as strings: bundle folders, data tables, and window prefab and object names.
/// </summary>
public enum AssetBundleNames
{
    prefabs,
    gamedatas,
}

public enum DataFile
{
    Language,
}

public enum WindowName
{
    Window_Start,
    Window_Pause,
    Window_CW,
}
