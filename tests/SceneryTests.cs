/*
 * Tests the scenery: day-night colouring, ambience timing, in-play particles and dust, keeping the
 * leaf on screen with the camera following, and small animations. The four colours are the
 * expected phase colours. AssertPhase recomputes the blend from the sun or moon's x position and
 * compares colour strings across every coloured sprite. Swipe starts play with a drag and makes
 * the leaf unhurt.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : Game
{
    static readonly Color Noon = new Color(0.55f, 0.8f, 1f), Sunrise = new Color(1f, 0.75f, 0.55f);
    static readonly Color Sunset = new Color(0.95f, 0.5f, 0.35f), Midnight = new Color(0.1f, 0.12f, 0.3f);
    static LeafController Leaf => Scene.Leaf.GetComponent<LeafController>();

    static void Swipe()
    {
        Play("press 500 900", "drag 560 980", "drag 620 1060", "release 620 1060", "wait 0.1");
        Leaf.LeafWillNotGetHurt = true;
    }

    // Sky, gradient, leaf, hills and clouds between two phase colours, by the body's distance from the top.
    static void AssertPhase(string sprite, Color from, Color to)
    {
        var celestial = Find("Celestial").GetComponent<SpriteRenderer>();
        // The blend factor is 0.9 × |x / 10|; for example, x -5 gives 0.45, and x 10 gives 0.9, so
        // a blend never fully reaches the second colour.
        float f = Mathf.Abs(celestial.transform.position.x / 10) * 0.9f;
        string expected = ((Color)Vector4.Lerp(from, to, f)).ToString();
        Assert.Equal(sprite, celestial.sprite.name);
        var coloured = new[] { Find("Sky"), Find("SunRiseSetGradiant"), Scene.Leaf, Find("Hill 1") }.Concat(GameObject.FindGameObjectsWithTag("Cloud"));
        Assert.All(coloured, o => Assert.Equal(expected, o.GetComponent<SpriteRenderer>().color.ToString()));
    }

    [Fact]
    public void TheSunCrossesColouringTheSceneThenTheMoon()
    {
        Play("wait 0.1");
        // With cycle speed 1, the checks fall 0.7, 2.3, 3.5, 5.1 and 6.5 seconds later. Each check
        // must show the sun or moon and the colour pair for that point in the cycle.
        Find("Day Night Controller").GetComponent<DayNightController>().DayNightCycleSpeed = 1;
        Play("wait 0.7");
        AssertPhase("Sun 0", Noon, Sunrise);
        Play("wait 1.6");
        AssertPhase("Sun 0", Noon, Sunset);
        Play("wait 1.2");
        AssertPhase("Moon 0", Midnight, Sunset);
        Play("wait 1.6");
        AssertPhase("Moon 0", Midnight, Sunrise);
        Play("wait 1.4");
        AssertPhase("Sun 0", Noon, Sunrise);
    }

    [Fact]
    public void AmbiencePlaysAClipTheDelayAfterTheLastEnds()
    {
        Find("Ambience Controller").GetComponent<AmbienceController>().AmbiencePlayTimeRandomOffset = 0;
        var source = Find("Ambience Controller").GetComponent<AudioSource>();
        // With no random offset, the clip has not started at 9.9 seconds but has by 10.1, at
        // roughly the 0.4 volume that was set.
        Play("send Ambience_Controller SetAmbienceVolume 0.4", "wait 9.9");
        Assert.False(source.isPlaying);
        Play("wait 0.2");
        Assert.True(source.isPlaying);
        Assert.InRange(source.volume, 0.3f, 0.5f);
        // After the clip ends, the next one starts about ten seconds later, between 9.8 and 10.1.
        Play(System.FormattableString.Invariant($"wait {source.clip.length + 9.8f}"));
        Assert.False(source.isPlaying);
        Play("wait 0.3");
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void InPlayParticlesRiseAndTurnAndDustPlays()
    {
        // Seed 3 fixes which particle sprites are picked.
        Random.InitState(3);
        var dust = Find("Dust System").GetComponent<ParticleSystem>();
        Play("wait 1.5");
        Assert.False(dust.isPlaying);
        Swipe();
        Assert.True(dust.isPlaying);
        Play("wait 1.1");
        var particles = GameObject.FindGameObjectsWithTag("Particle");
        // The first six particles are three leaves and three seeds, judged by the first word of
        // each sprite name.
        Assert.Equal("Leaf Leaf Leaf Seed Seed Seed", string.Join(" ", particles.Select(p => p.GetComponent<SpriteRenderer>().sprite.name.Split(' ')[0]).OrderBy(n => n)));
        Assert.All(particles, p => Assert.InRange(p.transform.localScale.x, 0.2f, 0.5f));
        var was = particles.Select(p => new Vector2(p.transform.position.y, p.transform.eulerAngles.z)).ToArray();
        Play("wait 1");
        Assert.Equal(12, GameObject.FindGameObjectsWithTag("Particle").Length);
        // A second later there are 12 particles, and each of the first six has risen and turned.
        Assert.All(particles.Zip(was), x => Assert.True(x.First.transform.position.y > x.Second.x && x.First.transform.eulerAngles.z != x.Second.y));
        Leaf.LeafWillNotGetHurt = false;
        Leaf.LeafHealth = 0;
        // Death stops the dust and clears every particle.
        Play("wait 3");
        Assert.False(dust.isPlaying);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Particle"));
    }

    [Fact]
    public void TheLeafStaysOnScreenAndTheViewFollows()
    {
        Play("wait 1");
        Swipe();
        Play("wait 3");
        var leaf = Scene.Leaf.transform;
        var body = Scene.Leaf.GetComponent<Rigidbody2D>();
        leaf.position = new Vector3(4.5f, 0, -0.2f);
        body.velocity = Vector2.zero;
        Play("wait 0.01");
        // With the leaf at x 4.5, the camera goes to x 0.45 (a tenth), and Hill 0 shifts by 4.5 ×
        // 0.009 from -4. The right wall sits at 5.95, and the leaf's x velocity becomes -2 × 5.95
        // / 60, about -0.198.
        Assert.Equal(new Vector3(0.45f, 0, -10), Camera.main.transform.position);
        Assert.Equal(new Vector3(-4 + 4.5f * 0.009f, -6, 10), Find("Hill 0").transform.position);
        Assert.Equal(new Vector3(5.95f, 0, 0), Find("Right Wall").transform.position);
        Assert.Equal(-2 * 5.95f / 60, body.velocity.x, 4);

        leaf.position = new Vector3(-9, 9, 3);
        body.velocity = new Vector2(-1, 2);
        Play("wait 0.01");
        // A leaf placed at (-9, 9) is clamped to (-4.5, 7) with z back to -0.2, and its velocity
        // is zeroed.
        Assert.Equal(new Vector3(-4.5f, 7, -0.2f), leaf.position);
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void SmallAnimationsRun()
    {
        Random.InitState(5);
        var finger = Find("Tutorial Mouse").GetComponent<SpriteRenderer>();
        string Finger() => finger.sprite.name + " " + finger.transform.position.y.ToString("F1") + " " + finger.material.color.a.ToString("F1");
        Play("wait 0.5");
        // The tutorial finger steps through its sprites, moves up, and fades, checked at 0.5, 1.5,
        // 4.25 and 5.25 seconds.
        Assert.Equal("Finger 0 -3.0 1.0", Finger());
        Play("wait 1");
        Assert.Equal("Finger 1 -2.0 1.0", Finger());
        Play("wait 2.75");
        Assert.Equal("Finger 3 3.0 0.8", Finger());
        Play("wait 1");
        Assert.Equal("Finger 0 -3.0 0.2", Finger());

        Find("Guide Arrow").transform.position = new Vector3(2, 2, 0);
        Play("wait 0.01");
        // The guide arrow returns to the origin within one frame.
        Assert.Equal(Vector3.zero, Find("Guide Arrow").transform.position);

        Swipe();
        var wind = GameObject.FindGameObjectsWithTag("Wind")[0].GetComponent<SpriteRenderer>();
        // The Select is lazy, so the 30 waits run only when Assert.Equal enumerates the ordered
        // sequence.
        var frames = Enumerable.Range(0, 30).Select(i => { Play("wait 0.01"); return wind.sprite.name; }).Distinct();
        Assert.Equal(new[] { "Wind 0", "Wind 1", "Wind 2", "Wind 3" }, frames.OrderBy(f => f));

        while (GameObject.Find("BirdRoute(Clone)") == null)
        {
            Play("wait 0.1");
        }
        Play("wait 0.01");
        // One frame with a bird route present draws 20 gizmo spheres and 2 lines.
        Assert.Equal(20, Gizmos.drawn.Count(d => d.StartsWith("sphere")));
        Assert.Equal(2, Gizmos.drawn.Count(d => d.StartsWith("line")));

        Leaf.LeafWillNotGetHurt = false;
        Leaf.LeafHealth = 0;
        Play("wait 0.5");
        var piece = GameObject.Find("Leaf Death(Clone)").transform.GetChild(0);
        float z = piece.eulerAngles.z;
        Play("wait 0.5");
        // Adding 360 before the modulo keeps the turn positive when the angle wraps; the piece
        // turns 5 to 15 degrees in half a second.
        Assert.InRange((piece.eulerAngles.z - z + 360) % 360, 5, 15);
        Play("wait 1.1");
        // The death effect is gone 2.1 seconds after death.
        Assert.Null(GameObject.Find("Leaf Death(Clone)"));
    }
}
