/*
 * Tests the debug menu (DebugController) and the EasyVariables overlays it opens. The tests cover
 * unlocking, pausing play, the list of objects, editing fields in a drawn window, and how windows
 * stack, minimize and move. Input goes through Play commands. A "send" command calls a named
 * method on a scene object, and taps use screen pixel coordinates. GUI.drawn holds the labels the
 * overlays drew, and Window reads each overlay's private position by reflection.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugTests : Game
{
    [Fact]
    public void UnlockingAndOpeningTheDebugMenuPausesAndShowsOneOverlayAtATime()
    {
        Play("wait 0.1");
        // The list of entries sits under the menu's first child, then its Viewport, then that
        // object's first child.
        Transform content = Find("Debug Menu").transform.GetChild(0).Find("Viewport").GetChild(0);
        // Each entry's first child carries a Text naming one object that has an overlay; there are
        // exactly four, in this order.
        Assert.Equal(new[] { "Main Leaf", "Branch Factory", "Wind Controller", "EV Test" },
            Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetChild(0).GetComponent<Text>().text));
        Assert.Equal(400, content.GetComponent<RectTransform>().sizeDelta.x);
        // Every overlay starts disabled, and the debug button is missing until the menu is
        // unlocked.
        Assert.All(Object.FindObjectsOfType<EasyVariables>(), e => Assert.False(e.enabled));
        Assert.Null(Find("Debug Button"));

        // Unlocking shows the tutorial and its button and writes debugUnlocked into data.sav in
        // this test's own folder.
        Play("send Debug_Menu SetDebugUnlocked true");
        Assert.NotNull(Find("Debug Tutorial Button"));
        Assert.NotNull(Find("Debug Tutorial"));
        Assert.Contains("\"debugUnlocked\":true", File.ReadAllText(DataFolder + "/data.sav"));

        // Mid-drag, the opener closes the drag and its arrow.
        Play("click Close Tutorial", "press 480 900", "drag 660 1080");
        Assert.NotNull(Find("Arrow(Clone)"));
        // Opening the menu removes the drag arrow, sets timeScale to 0, and leaves the wind
        // controller disabled with no drag in progress.
        Play("click Debug Button");
        WindController wind = Find("Wind Controller").GetComponent<WindController>();
        Assert.Null(Find("Arrow(Clone)"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(wind.IsFingerDragging || wind.enabled);

        // The drag is released while paused; picking Main Leaf and then EV Test leaves only EV
        // Test's overlay on.
        Play("release 660 1080", "click Main Leaf", "click EV Test");
        Assert.False(Find("Main Leaf").GetComponent<EasyVariables>().enabled);
        Assert.True(Find("EV Test").GetComponent<EasyVariables>().enabled);

        // The visibility value becomes the alpha of the debug button's image.
        Play("send Debug_Menu SetDebugVisibility 0.5");
        Assert.Equal(0.5f, Find("Debug Button").GetComponent<Image>().color.a);

        // Closing resumes time and wind and turns the open overlay off; the debug panel appears
        // only after SetDebugSetting(true).
        Play("click Close Debug");
        Assert.Equal(1, Time.timeScale);
        Assert.True(wind.enabled);
        Assert.False(Find("EV Test").GetComponent<EasyVariables>().enabled);
        Assert.Null(Find("Debug Panel"));
        Scene.Level.SetDebugSetting(true);
        Assert.NotNull(Find("Debug Panel"));
    }

    [Fact]
    public void TheOverlayShowsTheFieldsAndSetsAnEditedOne()
    {
        Play("wait 0.1", "send Debug_Menu SetDebugUnlocked true", "click Close Tutorial", "click Debug Button", "click Main Leaf");
        // The drawn labels start with the window title, then a field name followed by its value.
        Assert.Equal(new[] { "Main Leaf", "LeafWillNeverTakeDamage", "False" }, GUI.drawn.Take(3));
        Assert.Contains("MaximumLeafHealth", GUI.drawn);

        // Row 3 is MaximumLeafHealth; the edit sets it to 7, and the window then draws 7.
        Edit(3, "\\b7");
        Assert.Equal(7, Scene.Leaf.GetComponent<LeafController>().MaximumLeafHealth);
        Assert.Contains("7", GUI.drawn);

        // EV Test's values change between frames (see the note on its Update below), so a changed
        // drawing shows the window reads live values.
        Play("click EV Test");
        string shown = string.Join(" ", GUI.drawn);
        Play("wait 0.02");
        Assert.NotEqual(shown, string.Join(" ", GUI.drawn));
    }

    // The overlay's left edge alternates each frame (1200 wide on a 1080 wide screen), so an edit
    // starts on the second frame after the overlay opens and takes six frames.
    static void Edit(int row, string typed)
    {
        // Rows are 50 pixels apart going down from y 1833; for example, row 3 is at 1833 - 150 =
        // 1683, and x 25 is just inside the left edge. The first tap opens the field and the
        // second, a frame after typing, applies it.
        string press = "press 25 " + (1833 - 50 * row), release = "release 25 " + (1833 - 50 * row);
        Play(press, release, "type " + typed, "wait 0.02", press, release);
    }

    [Theory]
    [InlineData(0, "someBool", "true", true)]
    [InlineData(0, "someBool", "1", true)]
    [InlineData(0, "someBool", "false", false)]
    [InlineData(0, "someBool", "0", false)]
    [InlineData(1, "someFloat", "x2.5y", 2.5f)]
    [InlineData(1, "someFloat", "-1E-05", -1E-05f)]
    [InlineData(2, "someInt", "a-12", -12)]
    [InlineData(3, "someString", "Hi there!", "Hi there!")]
    [InlineData(4, "someDouble", "-3.25", -3.25)]
    public void AnEditedValueIsParsedToTheFieldsType(int row, string field, string typed, object expected)
    {
        // ToggleDebugMenu opens the menu without unlocking it first.
        Play("wait 0.1", "send Debug_Menu ToggleDebugMenu true", "wait 0.02");
        EVValueTest values = Find("EV Test").GetComponent<EVValueTest>();
        // For a bool case someBool starts as the opposite of the expected value, so only the edit
        // can produce it; other cases start it true.
        values.someBool = !(expected is bool b && b);
        values.enabled = false; // its Update would change someInt and someFloat
        Play("click EV Test");

        Edit(row, string.Concat(Enumerable.Repeat("\\b", 14)) + typed);
        // The cases show that letters around a number are dropped ("x2.5y" gives 2.5, "a-12" gives
        // -12), and that "1" and "0" count as true and false.
        Assert.Equal(expected, typeof(EVValueTest).GetField(field).GetValue(values));
    }

    // getParse leaves no digit of "abc" and the int field keeps its value; the overlay and the game
    // go on, and the next edit applies at once.
    [Fact]
    public void LettersInANumberFieldLeaveTheValueAndPlayGoesOn()
    {
        Play("wait 0.3", "send Debug_Menu SetDebugUnlocked true", "click Close Tutorial", "click Debug Button", "click Main Leaf");
        LeafController leaf = Scene.Leaf.GetComponent<LeafController>();

        Edit(3, "\\babc");
        Assert.Equal(3, leaf.MaximumLeafHealth);
        // No label starting with "[" is drawn after the failed edit.
        Assert.DoesNotContain(GUI.drawn, s => s.StartsWith("["));

        Edit(3, "\\b7");
        Assert.Equal(7, leaf.MaximumLeafHealth);
    }

    // A script that reads Instance before the menu's Awake gets the menu itself, and it stays.
    [Fact]
    public void TheInstanceReadBeforeAwakeIsTheMenuAndStays()
    {
        // Instance is read before any frame has run.
        DebugController menu = DebugController.Instance;
        Play("wait 0.1");
        Assert.True(menu != null);
        Assert.Same(menu, Find("Debug Menu").GetComponent<DebugController>());
    }

    [Fact]
    public void TheMinimizeButtonLeavesOnlyTheTitle()
    {
        // y 1880 lies above row 0 at 1833, on the title bar; the tap there leaves only the title
        // drawn.
        Play("wait 0.1", "send Debug_Menu ToggleDebugMenu true", "wait 0.02", "click Main Leaf", "press 25 1880", "release 25 1880");
        Assert.Equal(new[] { "Main Leaf" }, GUI.drawn);
    }

    [Fact]
    public void TheOverlayFollowsADrag()
    {
        // The press and drag move 100 pixels right and 100 down in screen coordinates, which
        // leaves the window's y at 160.
        Play("wait 0.1", "send Debug_Menu ToggleDebugMenu true", "wait 0.02", "click Main Leaf", "press 600 1500", "drag 700 1400", "release 700 1400");
        Assert.Equal(160, Window("Main Leaf").y);
    }

    [Fact]
    public void OverlaysStack30PixelsApartAndRestackWhenOneHides()
    {
        Play("wait 0.1");
        foreach (string name in new[] { "Main Leaf", "Wind Controller", "EV Test" })
        {
            Find(name).GetComponent<EasyVariables>().enabled = true;
        }
        Play("wait 0.02");
        Assert.Equal(new[] { "Main Leaf", "Wind Controller", "EV Test" }, GUI.drawn);
        // Windows stack 30 apart in the order they were enabled: 0, 30 and 60.
        Assert.Equal(new[] { 0f, 30, 60 }, new[] { "Main Leaf", "Wind Controller", "EV Test" }.Select(n => Window(n).y));

        Find("Wind Controller").GetComponent<EasyVariables>().enabled = false;
        // Disabling the middle window moves EV Test up to 30 at once, without waiting a frame.
        Assert.Equal(30, Window("EV Test").y);
        Find("EV Test").GetComponent<EasyVariables>().enabled = false;
        Play("wait 0.02");
        // With three windows stacked only titles were drawn; with Main Leaf alone, its fields are
        // drawn again.
        Assert.Contains("MaximumLeafHealth", GUI.drawn);
    }

    static Vector2 Window(string name)
    {
        FieldInfo position = typeof(EasyVariables).GetField("windowPosition", BindingFlags.NonPublic | BindingFlags.Instance);
        return (Vector2)position.GetValue(Find(name).GetComponent<EasyVariables>());
    }
}
