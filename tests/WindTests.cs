/*
 * Checks how swipes make arrows and winds, how a wind starts play, and how hits, invulnerability,
 * debug switches and death act on the leaf. The constructor runs before each test: it takes the
 * leaf controller, seeds the random generator with 3 and waits half a second, so every test begins
 * on the title screen. Screen steps map to the world at 120 pixels per unit, with pixel (480, 900)
 * at (-0.5, -0.5). PlaceBranch drops an unrotated branch wherever a test wants a hit.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Wind, start of play, hits and death.
public class WindTests : Game
{
    /// <summary>
    /// Pixel (420, 840) is 60 pixels, half a unit, left of and below (480, 900), giving world (-1,
    /// -1).
    /// </summary>
    static readonly Vector3 Pressed = new Vector3(-1, -1, 0);
    readonly LeafController leaf;

    static Vector3 At
    {
        get { return Scene.Leaf.transform.position; }
    }

    public WindTests()
    {
        leaf = Scene.Leaf.GetComponent<LeafController>();
        UnityEngine.Random.InitState(3);
        Play("wait 0.5");
    }

    // A diagonal swipe from world (-0.5, -0.5) to (1.5, 1.5), across the leaf, and the game starts.
    static void Swipe()
    {
        Play("press 480 900", "drag 600 1020", "drag 720 1140", "release 720 1140", "wait 0.1");
    }

    static GameObject PlaceBranch(Vector3 position)
    {
        GameObject branch = Find("Branch Factory").GetComponent<BranchFactory>().ToCreate[0];
        return Object.Instantiate(branch, position, Quaternion.identity);
    }

    [Fact]
    public void ASwipeShowsAnArrowThenMakesAWindThatDies()
    {
        // A 20 pixel drag, about 0.17 units, is too short for an arrow; the drag to 600 is 180
        // pixels, or 1.5 units.
        Play("press 420 840", "drag 440 840");
        Assert.Null(Find("Arrow(Clone)"));

        Play("drag 600 840");
        GameObject arrow = Find("Arrow(Clone)");
        Assert.Equal("Arrow 2", arrow.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Vector3.Distance(Pressed, arrow.transform.position) < 0.01f);
        // The arrow for a rightward drag is turned to 270 degrees, while the wind it leaves is at
        // 0.
        Assert.Equal(270, arrow.transform.eulerAngles.z, 1);

        Play("release 600 840");
        Assert.Null(Find("Arrow(Clone)"));
        GameObject wind = Find("Wind(Clone)");
        Assert.Equal("Wind", wind.tag);
        Assert.True(Vector3.Distance(Pressed, wind.transform.position) < 0.01f);
        Assert.Equal(0, wind.transform.eulerAngles.z, 1);
        Assert.InRange(wind.transform.localScale.x, 0.67f, 0.68f);
        Assert.InRange(wind.GetComponent<TimedDeath>().lifeTime, 1.4f, 1.5f);
        Assert.Equal(5, wind.GetComponent<Wind>().WindSpeed);

        // The wind's life of 1.4 to 1.5 seconds has run out by 1.6.
        Play("wait 1.6");
        Assert.Null(Find("Wind(Clone)"));
    }

    [Fact]
    public void ShortDragsMakeNoWindAndTheOldestGoesPastTheMaximum()
    {
        Play("press 100 200", "release 215 200");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Wind"));

        GameObject birdAir = Object.Instantiate(Resources.Load("Prefabs/Obstacles/Birdair") as GameObject);
        GameObject oldest = null;
        // Six 300 pixel drags, at y 1700 down to 1200, each make a wind while a Birdair is
        // present.
        for (int y = 1700; y > 1100; y -= 100)
        {
            Play("press 100 " + y, "drag 400 " + y, "release 400 " + y);
            // ?? skips Unity's overloaded null test, so once set, oldest keeps the first wind even
            // after it is destroyed. The == below uses that test, which is true for a destroyed
            // object.
            oldest = oldest ?? Find("Wind(Clone)");
        }
        Assert.True(oldest == null);
        Assert.True(birdAir != null);
        // The first wind is gone and the Birdair survives, leaving six objects tagged Wind.
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Wind").Length);

        // At the maximum, a tap makes no wind and takes none away.
        Play("press 100 1100", "release 110 1100");
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Wind").Length);
    }

    [Fact]
    public void WindPushesTheLeafAndStartsTheGame()
    {
        Swipe();
        Play("wait 0.4");

        Vector2 velocity = Scene.Leaf.GetComponent<Rigidbody2D>().velocity;
        Assert.True(velocity.x > 0 && velocity.y > 0);
        Assert.True(Scene.Level.isPlayingTheGame);
        Assert.Null(Find("Main Title"));
        Assert.NotNull(Find("Score In Game"));
        Assert.True(leaf.enabled);
        Assert.True(Find("Leaf Particles").GetComponent<ParticleController>().enabled);
        Assert.True(Find("Start Branch").transform.position.y > -1);
        Assert.True(Find("Dust System").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void AHitHurtsOnceUntilTheInvulnerabilityEnds()
    {
        Swipe();
        // Full health is 3. A branch 0.6 above the leaf's centre hits within 0.05 seconds,
        // dropping health to 2 and sending the leaf downward.
        PlaceBranch(At + new Vector3(0, 0.6f, 0));
        Play("wait 0.05");

        Assert.Equal(2, leaf.LeafHealth);
        Assert.True(leaf.IsLeafHurt);
        Assert.True(Scene.Leaf.GetComponent<Rigidbody2D>().velocity.y < 0);
        SpriteRenderer sprite = Scene.Leaf.GetComponent<SpriteRenderer>();
        Assert.Equal("Leaf 1", sprite.sprite.name);
        Assert.True(sprite.material.color.a < 1);
        Assert.NotEqual(0, Camera.main.transform.eulerAngles.z);

        // A branch on the leaf 0.05 seconds after the hit does nothing, and by 0.55 seconds the
        // camera tilt is gone.
        PlaceBranch(At);
        Play("wait 0.5");
        Assert.Equal(2, leaf.LeafHealth);
        Assert.Equal(0, Camera.main.transform.eulerAngles.z);

        Play("wait 0.6");
        Assert.False(leaf.IsLeafHurt);
        // Past 1.15 seconds the leaf is no longer hurt, so the next branch takes health to 1.
        PlaceBranch(At);
        Play("wait 0.05");
        Assert.Equal(1, leaf.LeafHealth);
    }

    // Tilted 5 degrees, a branch's upright surrounding box reaches 1.6 above its middle to the
    // leaf's centre, its own turned box about 0.95.
    [Fact]
    public void ATiltedBranchHurtsOnlyWhereItsTurnedBoxReaches()
    {
        Swipe();
        // 1.4 below the leaf lies inside the upright box's 1.6 but outside the turned box's 0.95,
        // so there is no hit. 0.8 below lies inside both.
        GameObject branch = PlaceBranch(At - new Vector3(0, 1.4f, 0));
        branch.transform.eulerAngles = new Vector3(0, 0, 5);
        Play("wait 0.05");
        Assert.Equal(3, leaf.LeafHealth);

        Object.Destroy(branch);
        PlaceBranch(At - new Vector3(0, 0.8f, 0)).transform.eulerAngles = new Vector3(0, 0, 5);
        Play("wait 0.05");
        Assert.Equal(2, leaf.LeafHealth);
    }

    [Fact]
    public void TheDebugSwitchesKeepHealthAndClearTheHurt()
    {
        Swipe();
        leaf.LeafWillNotGetHurt = leaf.LeafWillNeverTakeDamage = true;
        PlaceBranch(At);
        Play("wait 0.05");

        Assert.Equal(3, leaf.LeafHealth);
        Assert.False(leaf.IsLeafHurt);
    }

    [Fact]
    public void DeathExplodesTheLeafThenTheTitleReturns()
    {
        Swipe();
        BranchFactory branches = Find("Branch Factory").GetComponent<BranchFactory>();
        // A changed spawn time, health of 1 and a score of 2 let the test see the reset at the
        // title and the save written at death.
        branches.SpawnTime = 0.5f;
        leaf.LeafHealth = 1;
        Scene.Level.scoreControl.Score = 2;
        Vector3 at = At;
        PlaceBranch(At);
        Play("wait 0.05");

        Assert.False(Scene.Leaf.activeSelf);
        GameObject death = Find("Leaf Death(Clone)");
        Assert.True(Vector3.Distance(at, death.transform.position) < 0.2f);
        foreach (GameObject piece in death.GetComponent<LeafDeathAnimation>().SpriteObjects)
        {
            Vector3 away = piece.transform.position - death.transform.position;
            Vector2 velocity = piece.GetComponent<Rigidbody2D>().velocity;
            // A positive dot product of offset and velocity means each piece flies away from the
            // centre.
            Assert.True(away.x * velocity.x + away.y * velocity.y > 0);
            Assert.InRange(piece.GetComponent<SpinSlowly>().spinSpeed, 10, 30);
        }

        // Play ends between 1.95 and 2.15 seconds after the hit, when the title returns and no
        // objects with the listed tags remain.
        Play("wait 1.9");
        Assert.True(Scene.Level.isPlayingTheGame);
        Play("wait 0.2");
        Assert.False(Scene.Level.isPlayingTheGame);
        Assert.NotNull(Find("Main Title"));
        foreach (string tag in new[] { "Wind", "Branch", "Particle", "Twig", "Bird" })
        {
            Assert.Empty(GameObject.FindGameObjectsWithTag(tag));
        }
        Assert.Equal(3, branches.SpawnTime);
        Assert.True(Scene.Leaf.activeSelf);
        Assert.Equal(3, leaf.LeafHealth);
        Assert.True(Vector3.Distance(new Vector3(0, 0, -0.2f), At) < 0.1f);
        Assert.Contains("\"scores\":[2,2]", File.ReadAllText(DataFolder + "/data.sav"));
    }
}
