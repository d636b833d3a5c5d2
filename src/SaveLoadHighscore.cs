/*
 * Stores HighscoreData as JSON under Application.persistentDataPath. Since pathEnd is appended
 * directly, it must begin with a separator, as in "/Highscore.dat".
 */
using System.IO;
using UnityEngine;

public static class SaveLoadHighscore 
{
    public static void SaveData(Highscore highscore, string pathEnd){
        HighscoreData data = new HighscoreData(highscore);

        File.WriteAllText(Application.persistentDataPath + pathEnd, JsonUtility.ToJson(data));
    }

    public static HighscoreData LoadData(string pathEnd){
        string path = Application.persistentDataPath + pathEnd;
        // A missing file, or JSON that JsonUtility rejects with ArgumentException, logs an error
        // and returns null for callers to handle.
        if (File.Exists(path)){
            try {
                return JsonUtility.FromJson<HighscoreData>(File.ReadAllText(path));
            }
            catch (System.ArgumentException){
                Debug.LogError("Error: Save file could not be read in " + path);
                return null;
            }
        }
        else
        {
            Debug.LogError("Error: Save file not found in " + path);
            return null;
        }
    }
}
