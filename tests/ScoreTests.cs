/*
 * Checks the running score, the high score and the JSON save in the data folder by driving play
 * with scripted steps. StartPlaying seeds the random generator and swipes to begin play, then
 * stops the leaf from being hurt. Die turns that back off, empties health and waits past the
 * return to the title. Tests that need a given save write or delete the file before StartPlaying,
 * so play starts from it.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Score, high score and the save file.
public class ScoreTests : Game
{
    string SaveFile
    {
        get { return DataFolder + "/data.sav"; }
    }

    static string Text(string name)
    {
        GameObject go = Find(name);
        // Reads the object's own Text, falling back to its first child's Text when the object has
        // none.
        return (go.GetComponent<Text>() ?? go.transform.GetChild(0).GetComponent<Text>()).text;
    }

    // A swipe across the leaf starts the game; the leaf is kept out of harm.
    static void StartPlaying()
    {
        // A fixed seed makes every random draw repeat from run to run.
        UnityEngine.Random.InitState(5);
        Play("wait 0.5", "press 480 900", "drag 600 1020", "drag 720 1140", "release 720 1140", "wait 0.1");
        Scene.Leaf.GetComponent<LeafController>().LeafWillNotGetHurt = true;
    }

    static void Die()
    {
        LeafController leaf = Scene.Leaf.GetComponent<LeafController>();
        leaf.LeafWillNotGetHurt = false;
        leaf.LeafHealth = 0;
        // The title returns about two seconds after death, so waiting 2.5 seconds gets past it.
        Play("wait 2.5");
    }

    [Fact]
    public void TheScoreCountsWhileAliveAndTheHighScoreFollowsIt()
    {
        // The save holds [score, high score]; a saved high score of 2 lets the test see it
        // overtaken.
        File.WriteAllText(SaveFile, "{\"scores\":[1,2],\"debugUnlocked\":false}");
        StartPlaying();
        Play("wait 1.1");
        Assert.Equal("1", Text("Score In Game"));
        Assert.Equal("2", Text("HighScore In Game"));

        Play("wait 2");
        // After 3.1 seconds of play the score is 3, past the saved 2, so the high score now tracks
        // the score.
        Assert.Equal("3", Text("Score In Game"));
        Assert.Equal("3", Text("HighScore In Game"));

        Die();
        Assert.Equal("3", Text("Score"));
        Assert.Equal("3", Text("HighScore"));
        Assert.Equal("{\"scores\":[3,3],\"debugUnlocked\":false}", File.ReadAllText(SaveFile));
    }

    [Theory]
    [InlineData("{\"scores\":[4,9],\"debugUnlocked\":true}", 9, true)]
    [InlineData("{\"scores\":[4,9", 0, false)]
    [InlineData(null, 0, false)]
    public void StartingPlayLoadsTheSaveOrFreshData(string saved, int highScore, bool debugUnlocked)
    {
        Play("wait 0.1");
        File.Delete(SaveFile);
        if (saved != null)
        {
            File.WriteAllText(SaveFile, saved);
        }
        StartPlaying();

        ScoreController scores = Find("Score Controller").GetComponent<ScoreController>();
        Assert.Equal(0, scores.Score);
        Assert.Equal(highScore, scores.HighScore);
        Assert.Equal(debugUnlocked, Find("Debug Menu").GetComponent<DebugController>().debugUnlocked);
    }

    [Fact]
    public void TheHighScoreSurvivesARestart()
    {
        StartPlaying();
        Play("wait 4.2");
        Die();
        Assert.Equal("4", Text("HighScore"));

        // Scene.Build makes a fresh scene, and its title shows 4 for both score and high score,
        // from the 4.2 seconds of play before.
        Scene.Build();
        Play("wait 0.1");
        Assert.Equal("4", Text("Score"));
        Assert.Equal("4", Text("HighScore"));
    }
}
