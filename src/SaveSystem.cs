/*
 * Stores a GameData snapshot built from GameStatus in one BinaryFormatter file, GameData.txt,
 * under Application.persistentDataPath. SaveData overwrites that file on every call. LoadData
 * returns null when the file is absent, and callers must handle that as a fresh start. DeleteData
 * removes the file, and fileExists reports whether it is present.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveSystem
{
    public static void SaveData(GameStatus gameStatus)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/GameData.txt";
        // FileMode.Create truncates an existing file, so only the latest save is kept.
        FileStream stream = new FileStream(path, FileMode.Create);
        GameData data = new GameData(gameStatus);
        formatter.Serialize(stream, data);
        stream.Close();
    }

    public static GameData LoadData(GameStatus gameStatus)
    {
        Debug.Log("Starting Data Load");
        string path = Application.persistentDataPath + "/GameData.txt";
        Debug.Log("Loading 1/6");
        if (File.Exists(path))
        {
            Debug.Log("Loading 2/6");
            BinaryFormatter formatter = new BinaryFormatter();
            Debug.Log("Loading 3/6");
            using FileStream stream = new FileStream(path, FileMode.Open);
            if(!stream.CanRead)
            {
                Debug.Log("No File Stream");
            }
            Debug.Log("Loading 4/6");
            // The as cast yields null rather than throwing when the file holds an object of
            // another type.
            GameData data = formatter.Deserialize(stream) as GameData;
            Debug.Log("Loading 5/6");
            stream.Close();
            Debug.Log("Loading (6/6)");
            Debug.Log("Game Loaded");
            return data;
        }
        else
        {
            // A missing file is logged as an error but is not thrown; the null return tells the
            // caller to reset.
            Debug.LogError("Save file not found in " +  path + ". Resetting Save Data");
            return null;
        }
    }

    public static void DeleteData()
    {
        string path = Application.persistentDataPath + "/GameData.txt";
        // File.Delete does not throw when the file is already absent, so this can run before any
        // save exists.
        File.Delete(path);
        Debug.Log("File Deleted");
    }
    
    public static bool fileExists()
    {
        string path = Application.persistentDataPath + "/GameData.txt";
        if (File.Exists(path))
        {
            return true;
        }
        return false;
    }
}
