/*
 * Saves, loads and deletes text files under Application.persistentDataPath. The text is stored as
 * Base64 of its UTF-8 bytes, so anything WriteFile wrote must be read back through ReadFile.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class FileManager
{
    public static bool WriteFile(string fileName, string txt)
    {
        // Encoding runs before the try block, so only file errors are caught; those are logged and
        // turn into a false return.
        txt = Convert.ToBase64String(Encoding.UTF8.GetBytes(txt));
        try
        {
            // File.Create overwrites any existing file of that name.
            using (FileStream fileStream = File.Create(Application.persistentDataPath + "//" + fileName))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
                {
                    streamWriter.Write(txt);
                    streamWriter.Flush();
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
            return false;
        }
        return true;
    }

    public static string ReadFile(string fileName)
    {
        string filePath = Application.persistentDataPath + "//" + fileName;
        // A missing file gives an empty string, which the caller receives without any decoding.
        if (!File.Exists(filePath))
            return string.Empty;
        string txt = string.Empty;
        try
        {
            using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
                {
                    txt = streamReader.ReadToEnd();
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
            return string.Empty;
        }
        // Reverses the Base64 step applied by WriteFile.
        txt = Encoding.UTF8.GetString(Convert.FromBase64String(txt));
        return txt;
    }

    public static void DeleteFile(string fileName)
    {
        string filePath = Application.persistentDataPath + "/" + fileName;
        // Deleting a missing file does nothing, and errors during the delete are only logged.
        if (!File.Exists(filePath))
            return;
        try
        {
            File.Delete(filePath);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }
}
