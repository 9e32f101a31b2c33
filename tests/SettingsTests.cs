/*
 * Checks the settings, credits and debug panels, volumes, screen options and quit. Paused counts
 * play as stopped only when the time scale is zero and the wind controller is disabled. This tells
 * the settings panel and the debug panel and tutorial, which pause, from credits, which does not.
 * Dropdowns are told apart by their parent's name. The quit test runs Program.Main with console
 * input and output redirected.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Settings, credits, pause, volumes, resolution, quality and quit.
public class SettingsTests : Game
{
    static bool Paused()
    {
        return Time.timeScale == 0 && !Find("Wind Controller").GetComponent<WindController>().enabled;
    }

    [Fact]
    public void SettingsPausesPlayAndCreditsOpensAndCloses()
    {
        Play("wait 0.5", "press 500 900", "drag 560 980", "drag 620 1060", "release 620 1060", "wait 1.5");
        Assert.True(Scene.Level.isPlayingTheGame);

        Play("click Settings Button");
        Assert.NotNull(Find("Settings"));
        Assert.True(Paused());
        // Snapshots taken before two paused seconds; with the time scale at zero the leaf, the
        // score and Time.time must all stay put.
        Vector3 position = Scene.Leaf.transform.position;
        int score = Scene.Level.scoreControl.Score;
        float time = Time.time;
        Play("wait 2");
        Assert.Equal(position, Scene.Leaf.transform.position);
        Assert.Equal(score, Scene.Level.scoreControl.Score);
        Assert.Equal(time, Time.time);

        Play("click Settings Button", "wait 2");
        Assert.Null(Find("Settings"));
        Assert.False(Paused());
        // After two unpaused seconds the score has grown again.
        Assert.True(Scene.Level.scoreControl.Score > score);

        Play("click Credits Button");
        Assert.NotNull(Find("Credits"));
        Assert.False(Paused());
        Play("click Credits Button");
        Assert.Null(Find("Credits"));
    }

    [Fact]
    public void TheDebugPanelAndTheDebugTutorialPauseToo()
    {
        Play("wait 0.1");
        Scene.Level.SetDebugSetting(true);
        Play("wait 0.1");
        Assert.True(Paused());
        Scene.Level.SetDebugSetting(false);
        Play("wait 0.1");
        Assert.False(Paused());

        Scene.Level.SetDebugTutorial(true);
        Play("wait 0.1");
        Assert.True(Paused());
    }

    [Fact]
    public void StartingPlayAndReturningToTheTitleCloseSettings()
    {
        Play("wait 0.1", "click Settings Button");
        // Starting play or returning to the title, called directly, must also close an open
        // settings panel.
        Scene.Level.StartGame();
        Assert.Null(Find("Settings"));

        Play("click Settings Button");
        Scene.Level.ResetToTitleScreen();
        Assert.Null(Find("Settings"));
    }

    [Fact]
    public void VolumesSetTheMusicAndAmbienceSources()
    {
        // Each send step names a target object, a method on it and the value passed.
        Play("wait 0.1", "send Level_Controller SetMusicVolume 0.4", "send Ambience_Controller SetAmbienceVolume 0.25");

        Assert.Equal(0.4f, Scene.Level.GetComponent<AudioSource>().volume);
        Assert.Equal(0.25f, Find("Ambience Controller").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void SettingsListsTheResolutionsAndChoosingOneResizesTheScreen()
    {
        // Set before opening settings, so the list marks the current size; 1440 X 2560 is the
        // third entry, index 2.
        Screen.SetResolution(1440, 2560, true);
        Play("wait 0.1", "click Settings Button");
        Dropdown[] lists = UnityEngine.Object.FindObjectsOfType<Dropdown>();
        Dropdown resolution = lists.Single(d => d.transform.parent.name == "Resolution");
        Dropdown quality = lists.Single(d => d.transform.parent.name == "Quality");

        Assert.Equal(new[] { "720 X 1280", "1080 X 1920", "1440 X 2560" }, resolution.options.Select(o => o.text));
        Assert.Equal(2, resolution.value);

        // Picking entry 0 resizes the screen at once to 720 by 1280.
        resolution.value = 0;
        Assert.Equal(720, Screen.width);
        Assert.Equal(1280, Screen.height);

        quality.value = 2;
        Assert.Equal(2, QualitySettings.level);
        quality.value = 0;
    }

    [Fact]
    public void AScreenSizeNotListedSelectsTheFirstResolution()
    {
        // Width of one entry, height of another: neither matches.
        Screen.SetResolution(1080, 2560, true);
        Play("wait 0.1", "click Settings Button");

        Dropdown resolution = UnityEngine.Object.FindObjectsOfType<Dropdown>().Single(d => d.transform.parent.name == "Resolution");
        // With no match the list shows entry 0, yet the screen keeps its 1080 width rather than
        // being resized.
        Assert.Equal(0, resolution.value);
        Assert.Equal(1080, Screen.width);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // The real console streams are kept and put back in finally, even when Main throws.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("wait 0.5\nclick Settings Button\nclick Quit Button\nstatus\n"));
        try
        {
            Program.Main(new[] { DataFolder });
        }
        finally
        {
            Console.SetOut(console);
            Console.SetIn(new StreamReader(Console.OpenStandardInput()));
        }

        Assert.Contains("quit at t=0.5", output.ToString());
        // The only mention of t=0.5 is the quit message, so the status line after Quit produced no
        // report of the time.
        Assert.DoesNotContain("t=0.5", output.ToString().Replace("quit at t=0.5", ""));
    }
}
