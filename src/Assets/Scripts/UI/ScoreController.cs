/*
 * Holds Score and HighScore, finds its four text objects by name in Awake, and refreshes either
 * the title labels or the in-game labels. During a run, UpdateScoreInGame advances the timer
 * toward the next point, raises HighScore if needed and writes both numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreController : MonoBehaviour
{
    [Header("Score Values")]
    public int HighScore;
    public int Score;    
    
    public float TimeUntilScoreIncreased = 1f;
    
    private float distTimer;
    private GameObject highScoreText;
    private GameObject scoreText;
    private GameObject scoreInGame;
    private GameObject highScoreInGame;

    public void ToggleScoresInGame(bool playing)
    {
        scoreInGame.SetActive(playing);
        highScoreInGame.SetActive(playing);
    }

    public void UpdateScore()
    {
        UpdateHighscore();
        scoreText.GetComponent<Text>().text = string.Empty + Score;
        highScoreText.GetComponent<Text>().text = string.Empty + HighScore;
    }

    public void UpdateScoreInGame()
    {
        IncreaseScore();
        UpdateHighscore();
        scoreInGame.GetComponent<Text>().text = string.Empty + Score;
        highScoreInGame.GetComponent<Text>().text = string.Empty + HighScore;
    }

    /// <summary>
    /// Each frame adds deltaTime until the timer reaches the threshold. The frame that reaches it
    /// resets the timer to 0 without adding time, so at 1 second and 60 fps one point takes about
    /// 61 frames.
    /// </summary>
    public void IncreaseScore()
    {
        if (distTimer >= TimeUntilScoreIncreased)
        {
            distTimer = 0;
            Score++;
        }
        else
        {
            distTimer += Time.deltaTime;
        }
    }

    public void UpdateHighscore()
    {
        if (Score >= HighScore)
        {
            HighScore = Score;
        }
    }

    void Awake()
    {
        // The title labels' Text sits on the first child of Score and HighScore, while the in-game
        // objects carry Text themselves.
        scoreText = GameObject.Find("Score").transform.GetChild(0).gameObject;
        scoreInGame = GameObject.Find("Score In Game");
        highScoreText = GameObject.Find("HighScore").transform.GetChild(0).gameObject;
        highScoreInGame = GameObject.Find("HighScore In Game");

    }
}
