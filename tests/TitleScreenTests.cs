/*
 * Checks the scene after half a second with no input: the title is up, and both title score labels
 * read 0 through their first child. The in-game labels are absent, the tutorial mouse shows and
 * clouds exist. The leaf sits disabled at full health at its start point, and the save holds zero
 * scores.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleScreenTests : Game
{
    [Fact]
    public void StartingTheGameShowsTheTitleScreen()
    {
        Play("wait 0.5");

        Assert.False(Scene.Level.isPlayingTheGame);
        Assert.NotNull(Find("Main Title"));
        Assert.Equal("0", Find("Score").transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal("0", Find("HighScore").transform.GetChild(0).GetComponent<Text>().text);
        Assert.Null(Find("Score In Game"));
        Assert.Null(Find("HighScore In Game"));
        Assert.True(Find("Tutorial Mouse").GetComponent<SpriteRenderer>().material.color.a > 0);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Cloud"));
        LeafController leaf = Scene.Leaf.GetComponent<LeafController>();
        Assert.Equal(leaf.MaximumLeafHealth, leaf.LeafHealth);
        Assert.False(leaf.enabled);
        Assert.Equal(new Vector3(0, 0, -0.2f), Scene.Leaf.transform.position);
        Assert.Contains("\"scores\":[0,0]", File.ReadAllText(DataFolder + "/data.sav"));
    }
}
