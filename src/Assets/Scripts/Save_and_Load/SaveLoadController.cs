/*
 * Writes SaveData as JSON to data.sav under Application.persistentDataPath and reads it back.
 */
using System.IO;
using UnityEngine;

public static class SaveLoadController
{
    public static void SaveData(LevelController lc)
    {
        SaveData currentScores = new SaveData(lc);

        File.WriteAllText(Application.persistentDataPath + "/data.sav", JsonUtility.ToJson(currentScores));
    }

    public static SaveData LoadScore()
    {
        // A missing file, or JSON that JsonUtility rejects with an ArgumentException, yields a
        // fresh SaveData with zero scores and debug locked; other read errors are not caught here.
        if(File.Exists(Application.persistentDataPath + "/data.sav"))
        {
            try
            {
                SaveData newScores = JsonUtility.FromJson<SaveData>(File.ReadAllText(Application.persistentDataPath + "/data.sav"));

                return newScores;
            }
            catch (System.ArgumentException)
            {
                return new SaveData();
            }
        }
        else
        {
            return new SaveData();
        }
    }
}
