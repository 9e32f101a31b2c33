/*
 * A serializable snapshot for JsonUtility: scores[0] is the current score, scores[1] the high
 * score, plus the debug unlock flag read from the Debug Menu.
 */
using UnityEngine;

[System.Serializable]
public class SaveData
{
    public int[] scores;
    public bool debugUnlocked;

    public SaveData(LevelController lc)
    {
        scores = new int[2];

        scores[0] = lc.scoreControl.Score;
        scores[1] = lc.scoreControl.HighScore;
        debugUnlocked = GameObject.Find("Debug Menu").GetComponent<DebugController>().debugUnlocked;
    }

    public SaveData()
    {
        scores = new int[2];
        debugUnlocked = false;
    }
}
