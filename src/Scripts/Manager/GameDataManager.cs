/*
 * Holds two caches. One is the read-only game tables loaded from the gamedatas asset bundle, one
 * per DataFile value and keyed by each row's first column. The other is key/value settings files
 * read from persistent storage, where each write updates the cache and then rewrites the whole
 * file through FileManager. Init must run after the asset bundles are loaded, and a settings file
 * must be initialized before Get or Set can see it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameDataManager
{
    /// <summary>
    /// 缓存数据
    /// </summary>
    public readonly static Dictionary<string, Dictionary<string, string>> m_SerializeDataes
        = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// 缓存数据
    /// </summary>
    public readonly static Dictionary<DataFile, Dictionary<string, string[]>> m_Dataes
        = new Dictionary<DataFile, Dictionary<string, string[]>>();

    public static void Init()
    {
        InitDatas();
        InitSerializeData(AppConst.GameGlobalFile);
    }

    private static void InitDatas()
    {
        // GetNames and GetValues both list members in value order, so index i pairs a name with
        // its value. The int[] cast relies on DataFile having an int base type.
        string[] keys = Enum.GetNames(typeof(DataFile));
        int[] values = (int[])Enum.GetValues(typeof(DataFile));
        for (int i = 0; i < keys.Length; i++)
        {
            // Each member maps to an asset named GameData_ followed by the member name.
            TextAsset text = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GameData_" + keys[i]);
            GameDatas gameData = JsonUtility.FromJson<GameDatas>(text.text);
            Dictionary<string, string[]> dic = new Dictionary<string, string[]>();
            for (int j = 0; j < gameData.Datas.Length; j++)
            {
                // The row key is the first cell, and the value is the whole row with the key
                // included. A repeated key makes Dictionary.Add throw.
                dic.Add(gameData.Datas[j].Data[0], gameData.Datas[j].Data);
            }
            m_Dataes.Add((DataFile)values[i], dic);
        }
    }

    public static void InitSerializeData(string fileName)
    {
        // Loads each file once; later calls keep the cached copy.
        if (m_SerializeDataes.ContainsKey(fileName))
        {
            return;
        }
        SerializationDictionary<string, string> serialDics 
            = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(fileName));
        // When parsing yields null, for example from a missing file read as empty text, the file
        // starts as an empty dictionary.
        m_SerializeDataes.Add(fileName, serialDics == null ? new Dictionary<string, string>() : serialDics.ToDictionary());
    }

    public static string GetSerializeData(string fileName, string key, string defaultValue = "")
    {
        Dictionary<string, string> dictionary;
        string value;
        if (m_SerializeDataes.TryGetValue(fileName, out dictionary) && dictionary.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static void SetSerializeData(string fileName, string key, string value)
    {
        Dictionary<string, string> dictionary;
        // Ignored when the file was never initialized. Otherwise every call rewrites the full
        // file, even when the value is unchanged.
        if (m_SerializeDataes.TryGetValue(fileName, out dictionary))
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = value;
            }
            else
            {
                dictionary.Add(key, value);
            }
            string jsonStr = JsonUtility.ToJson(new SerializationDictionary<string, string>(dictionary));
            FileManager.WriteFile(fileName, jsonStr);
        }
    }

    public static void RemoveSerializeData(string fileName, string key)
    {
        Dictionary<string, string> dictionary;
        if (m_SerializeDataes.TryGetValue(fileName, out dictionary))
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary.Remove(key);
            }
            // The file is rewritten even when the key was absent.
            string jsonStr = JsonUtility.ToJson(new SerializationDictionary<string, string>(dictionary));
            FileManager.WriteFile(fileName, jsonStr);
        }
    }

    public static string[] GetData(DataFile fileName, string key)
    {
        Dictionary<string, string[]> dictionary;
        string[] value;
        if (m_Dataes.TryGetValue(fileName, out dictionary) && dictionary.TryGetValue(key, out value))
        {
            return value;
        }
        // An unknown table or key yields an empty array, not null.
        return new string[0];
    }
}
