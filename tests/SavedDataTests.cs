/*
 * Checks that key/value save data survives a restart as a Base64 text file holding UTF-8 JSON with
 * parallel keys and values arrays, that data table rows are found by their first cell, that
 * FileManager round-trips text, and that the JsonUtility wrappers serialize as expected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class SavedDataTests : GameTest
{
    [Fact]
    public void SavedData_IsKeptInBase64File_AndComesBackAfterRestart()
    {
        Start();
        GameDataManager.InitSerializeData("Save");
        GameDataManager.SetSerializeData("Save", "name", "小明");
        GameDataManager.SetSerializeData("Save", "gone", "x");
        // Removing a key rewrites the file, so "gone" is absent from the JSON read below.
        GameDataManager.RemoveSerializeData("Save", "gone");

        string json = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(Path.Combine(Application.persistentDataPath, "Save"))));
        Assert.Equal("{\"keys\":[\"name\"],\"values\":[\"小明\"]}", json);

        // Dropping the cached entry makes InitSerializeData read the file back from disk, as after
        // a relaunch.
        GameDataManager.m_SerializeDataes.Remove("Save");
        GameDataManager.InitSerializeData("Save");
        Assert.Equal("小明", GameDataManager.GetSerializeData("Save", "name"));
        // A missing key and a file that was never initialized both return the given default.
        Assert.Equal("none", GameDataManager.GetSerializeData("Save", "gone", "none"));
        Assert.Equal("none", GameDataManager.GetSerializeData("Unknown", "name", "none"));
    }

    [Fact]
    public void DataTable_GivesRowByKey_OrEmpty()
    {
        Start();
        // The first cell of a row is its lookup key, and a Language row has three cells.
        string[] row = GameDataManager.GetData(DataFile.Language, "LackAD");
        Assert.Equal(3, row.Length);
        Assert.Equal("LackAD", row[0]);
        Assert.Empty(GameDataManager.GetData(DataFile.Language, "Unknown"));
    }

    [Fact]
    public void FileManager_WritesReadsAndDeletes()
    {
        // FileManager needs no Start, and a missing file reads as an empty string.
        Assert.Equal(string.Empty, FileManager.ReadFile("Missing"));
        Assert.True(FileManager.WriteFile("Text", "中文 text"));
        Assert.Equal("中文 text", FileManager.ReadFile("Text"));
        FileManager.DeleteFile("Text");
        Assert.Equal(string.Empty, FileManager.ReadFile("Text"));
    }

    [Fact]
    public void Json_KeepsSerializeFields_AndGivesNullForEmpty()
    {
        string json = JsonUtility.ToJson(new SerializationList<int>(new List<int> { 1, 2 }));
        Assert.Equal("{\"target\":[1,2]}", json);
        Assert.Equal(new[] { 1, 2 }, JsonUtility.FromJson<SerializationList<int>>(json).ToList());
        // Empty JSON gives null, not an empty dictionary.
        Assert.Null(JsonUtility.FromJson<SerializationDictionary<string, string>>(string.Empty));
    }
}
