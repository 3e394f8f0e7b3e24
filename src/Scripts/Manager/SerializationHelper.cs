/*
 * Wrappers that let JsonUtility handle lists and dictionaries, plus the row types for game tables.
 * JsonUtility cannot serialize a Dictionary, so SerializationDictionary copies it into parallel
 * keys and values lists before serialization and rebuilds it after deserialization.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerializationList<T>
{
    [SerializeField]
    List<T> target;

    public SerializationList(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList()
    {
        return target;
    }
}

[System.Serializable]
public class SerializationDictionary<TKey, TValue>
    : ISerializationCallbackReceiver
{ 
    [SerializeField]
    public List<TKey> keys;

    [SerializeField]
    public List<TValue> values;

    Dictionary<TKey, TValue> target;
    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    public Dictionary<TKey, TValue> ToDictionary()
    {
        return target;
    }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Pairs keys and values by index and drops any extras: 3 keys with 2 values give 2
        // entries. A repeated key makes Add throw.
        var count = System.Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}

[System.Serializable]
public class GameDatas
{
    /// <summary>
    /// Each GameData is one table row, and GameDataManager uses its Data[0] as the row key.
    /// </summary>
    public GameData[] Datas;
}

[System.Serializable]
public class GameData
{
    public string[] Data;
}
