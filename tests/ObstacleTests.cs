/*
 * Tests the obstacle spawners: twigged branches whose twigs shake and fall, birds flying a route,
 * background branches, and clouds. It also checks that they stop and reset when play ends. The
 * constructor seeds Random with 4 so spawn choices repeat each run. StartGame starts play by
 * giving the leaf a small velocity rather than a swipe, and can make it unhurt. All finds
 * obstacles by tag, and several checks poll in 0.02 second frames until a state appears.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ObstacleTests : Game
{
    public ObstacleTests()
    {
        // Runs after Game's constructor has built the scene, so the seed covers every random spawn
        // choice made from the first frame on.
        Random.InitState(4);
    }

    // As a swipe's wind: the leaf moves, LeafStartGame starts the game.
    static void StartGame(bool unhurt = true)
    {
        Play("wait 0.1");
        Scene.Leaf.GetComponent<Rigidbody2D>().velocity = new Vector2(0.01f, 0.01f);
        Play("wait 0.1");
        Assert.True(Scene.Level.isPlayingTheGame);
        Scene.Leaf.GetComponent<LeafController>().LeafWillNotGetHurt = unhurt;
    }

    static GameObject[] All(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    [Fact]
    public void BranchesRiseWithTwigsThatShakeThenFall()
    {
        // A twig chance of 100 makes every branch a twigged one.
        Find("Branch Factory").GetComponent<BranchFactory>().percentChangeOfTwig = 100;
        StartGame();
        // No branch exists at 2.8 seconds; one exists by 3.0.
        Play("wait 2.8");
        Assert.Empty(All("Branch"));
        Play("wait 0.2");
        Transform branch = All("Branch").Single().transform;
        Assert.StartsWith("Twigged Branch", branch.name);
        // The branch starts below the view (y under -10.5) at a side (|x| at least 9), with
        // localScale.x of opposite sign to x, so it is mirrored toward the centre.
        Assert.True(branch.position.y < -10.5f && Mathf.Abs(branch.position.x) >= 9 && branch.localScale.x * branch.position.x < 0);
        Assert.InRange(branch.childCount, 2, 3);
        Transform twig = branch.GetChild(0);
        Assert.True(twig.tag == "Twig" && Mathf.Abs(twig.position.x) < Mathf.Abs(branch.position.x), "rides its mirrored branch");

        // The leaf, clear of the branch, waits below the twig.
        Scene.Leaf.GetComponent<Collider2D>().enabled = false;
        // The leaf is held at y -5 under the twig, for at most 400 frames (8 seconds), until the
        // twig telegraphs.
        for (int i = 0; i < 400 && !twig.GetComponent<Twig>().telegraph; i++)
        {
            Scene.Leaf.transform.position = new Vector3(twig.position.x, -5, 0);
            Play("wait 0.02");
        }
        Assert.True(twig.GetComponent<Twig>().telegraph && twig.position.y >= -5);
        // 0.9 seconds after the telegraph the twig is still attached; by 1.1 seconds it has
        // dropped off with gravity 1 and is spinning.
        Play("wait 0.9");
        Assert.Same(branch, twig.parent);
        Play("wait 0.2");
        Rigidbody2D body = twig.GetComponent<Rigidbody2D>();
        Assert.True(twig.parent == null && body.gravityScale == 1 && body.angularVelocity != 0);
        Play("wait 2");
        // The twig is destroyed within 2 seconds of falling.
        Assert.True(twig == null);
    }

    // The twig factory holds fewer branches than the branch factory: each spawn still takes one of its own.
    [Fact]
    public void TwiggedBranchesComeFromTheTwigFactorysOwnList()
    {
        BranchFactory branches = Find("Branch Factory").GetComponent<BranchFactory>();
        TwigFactory twigs = Find("Twig Factory").GetComponent<TwigFactory>();
        // Cutting the twig factory's list to one prefab means every twigged branch must be
        // "Twigged Branch 1".
        twigs.ToCreate = new[] { twigs.ToCreate[0] };
        branches.percentChangeOfTwig = 100;
        StartGame();
        for (int i = 0; i < 8; i++)
        {
            // A timer of 100 forces a spawn on each of the eight frames.
            branches.TimerUntilNextSpawn = 100;
            Play("wait 0.02");
        }
        Assert.Equal(8, All("Branch").Count(b => b.name == "Twigged Branch 1(Clone)"));
    }

    [Fact]
    public void BirdsFlyTheirRouteFlappingAndDropOneBirdair()
    {
        StartGame();
        Find("Bird Factory").GetComponent<BirdFactory>().TimerUntilNextSpawn = 100;
        Play("wait 0.02");
        Transform route = Find("BirdRoute(Clone)").transform;
        Transform bird = route.Find("Bird");
        // The route's first and fourth points lie on opposite sides of x 0.
        Assert.True(route.GetChild(0).position.x * route.GetChild(3).position.x < 0, "side to side");

        var seen = new HashSet<Object>();
        int frames = 0;
        // Polls until the route is destroyed. Each frame, the bird's right vector must point along
        // its movement. The loop also collects its sprites and any Wind objects, adding null once
        // the bird is gone.
        for (Vector3 last = bird.position; route != null; frames++, last = bird.position)
        {
            Play("wait 0.02");
            Vector3 way = bird.position - last;
            Assert.True(frames == 0 || bird == null || bird.right.x * way.x + bird.right.y * way.y > 0, "facing its way");
            seen.Add(bird == null ? null : bird.GetComponent<SpriteRenderer>().sprite);
            seen.UnionWith(All("Wind"));
        }
        // 300 to 303 frames of 0.02 seconds is about six seconds on the route.
        Assert.InRange(frames, 300, 303);
        Assert.True(seen.OfType<Sprite>().Count() >= 4, "flaps through its sprites");
        // Exactly one Wind-tagged object appears, a Birdair clone.
        Assert.Equal("Birdair(Clone)", seen.OfType<GameObject>().Single().name);
    }

    [Fact]
    public void BackgroundBranchesRiseAtTheirSizeAndCloudsDriftAcross()
    {
        CloudFactory clouds = Find("Cloud Factory").GetComponent<CloudFactory>();
        // With no random offset, three clouds exist after the first frames.
        clouds.SpawnNumberRandomOffset = 0;
        Play("wait 0.1");
        GameObject[] first = All("Cloud");
        Assert.Equal(3, first.Length);
        Play("wait 3.3");
        for (int frame = 0; frame < 70 && !All("Cloud").Except(first).Any(); frame++)
        {
            Play("wait 0.02");
        }
        // The new cloud enters between x -14.25 and -9.15 and drifts right; once moved to x 14.99,
        // it is destroyed within 0.05 seconds.
        Transform cloud = All("Cloud").Except(first).Single().transform;
        float x = cloud.position.x;
        Assert.InRange(x, -14.25f, -9.15f);
        Play("wait 1");
        Assert.True(cloud.position.x > x + 1);
        cloud.position = new Vector3(14.99f, 3, 5);
        Play("wait 0.05");
        Assert.True(cloud == null);

        StartGame();
        Play("wait 1");
        Transform branch = All("Background Branch").Single().transform;
        float speed = branch.GetComponent<GoVerticalTill>().speed;
        // A background branch's speed equals its absolute x scale to four places, and its y rises
        // by that speed each second.
        Assert.Equal(Mathf.Abs(branch.localScale.x), speed, 4);
        float y = branch.position.y;
        Play("wait 1");
        Assert.Equal(y + speed, branch.position.y, 1);
        // The wait ends 0.2 seconds short of speed × 3.5; for example, at speed 0.8 it lasts 2.6
        // seconds. Within the next 0.3 seconds a second branch appears.
        Play(System.FormattableString.Invariant($"wait {speed * 3.5f - 0.2f}"));
        Assert.Single(All("Background Branch"));
        Play("wait 0.3");
        Assert.Equal(2, All("Background Branch").Length);
        branch.position = new Vector3(0, 14.99f, 0);
        Play("wait 0.05");
        Assert.True(branch == null);
    }

    [Fact]
    public void OnlyCloudsComeWhileNotPlayingAndTheTitleScreenResetsTheFactories()
    {
        BranchFactory branches = Find("Branch Factory").GetComponent<BranchFactory>();
        BirdFactory birds = Find("Bird Factory").GetComponent<BirdFactory>();
        string[] obstacles = { "Branch", "Twig", "Bird", "Background Branch", "Wind" };
        // Twelve seconds before play brings only clouds.
        Play("wait 12");
        Assert.All(obstacles, t => Assert.Empty(All(t)));
        Assert.NotEmpty(All("Cloud"));

        // The leaf can be hurt here, so zero health will end play.
        StartGame(false);
        branches.percentChangeOfTwig = 100;
        branches.SpawnDifficultyMultiplier = 0.5f;
        birds.BirdMovementSpeed = 1;
        Play("wait 3.1");
        // Spawn time starts at 3 (the reset values below) and the 0.5 multiplier halves it to 1.5.
        Assert.Equal(1.5f, branches.SpawnTime);

        Scene.Leaf.GetComponent<LeafController>().LeafHealth = 0;
        Play("wait 1");
        float[] timers = { branches.TimerUntilNextSpawn, birds.TimerUntilNextSpawn };
        Play("wait 0.5");
        // While the leaf dies, both spawn timers hold still.
        Assert.Equal(timers, new[] { branches.TimerUntilNextSpawn, birds.TimerUntilNextSpawn });

        Play("wait 1");
        Assert.False(Scene.Level.isPlayingTheGame);
        Assert.All(obstacles, t => Assert.Empty(All(t)));
        // The title screen restores the defaults: spawn time 3, multiplier 0.99, twig chance 25,
        // bird spawn time 6, bird speed 0.2, and bird timer 0.
        Assert.Equal(new[] { 3, 0.99f, 25, 6, 0.2f, 0 }, new[] { branches.SpawnTime, branches.SpawnDifficultyMultiplier,
            branches.percentChangeOfTwig, birds.SpawnTime, birds.BirdMovementSpeed, birds.TimerUntilNextSpawn });
    }
}
