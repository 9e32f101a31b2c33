/*
 * Builds bird routes from a BirdRoute prefab loaded in Awake. The Bird child gets its speed and
 * wind timing, and the route's first four children are four points. SpawnBird fires once the
 * base-class timer passes SpawnTime plus a fresh ±2 second jitter. It moves the start and end
 * points randomly and derives the two inner points from them. The four points may then be mirrored
 * to the other side. Update only advances the timer while the game is being played and the leaf is
 * alive. SetDefaults and AdditionalReset snapshot and restore the tunables and speed.
 */
using UnityEngine;

public class BirdFactory : Factory
{
    [Header("Start Level Controller")]
    public float BirdRandomStartOffsetX = 5f;
    public float BirdRandomStartOffsetY = 4f;
    public float BirdRandomStartModifierX = 4f;
    public float BirdRandomStartModifierY = 3f;
    public float BirdRandomEndModifierX = 4f;
    public float BirdRandomEndModifierY = 3f;
    public float BirdRandomEndOffsetX = 5f;
    public float BirdRandomEndOffsetY = 4f;

    public float BirdMovementSpeed;

    /// <summary>
    /// Restore values for AdditionalReset; the initializers match the public defaults, and
    /// SetDefaults overwrites them.
    /// </summary>
    private float DrandomStartOffsetX = 5f;
    private float DrandomStartOffsetY = 4f;
    private float DrandomStartModifierX = 4f;
    private float DrandomStartModifierY = 3f;
    private float DrandomEndModifierX = 4f;
    private float DrandomEndModifierY = 3f;
    private float DrandomEndOffsetX = 5f;
    private float DrandomEndOffsetY = 4f;
    private float DmoveSpeed;

    /// <summary>
    /// Handed unchanged to each spawned Bird.
    /// </summary>
    public Vector2 RandomWindSpawnTime = Vector2.zero;
    private Vector2 DRandomWindSpawnTime = Vector2.zero;

    protected LevelController levelController;
    protected GameObject leaf;

    /// <summary>
    /// Kept between spawns, so the side only changes when SetBirdStartingSide rolls a flip.
    /// </summary>
    protected bool birdSideToSpawn;

    public void SpawnBird()
    {
        // Checks if the time hit the set spawn timer.
        // It adds a slight random offset: plus or minus 2 seconds
        // to make spawning the slight bit more random.
        if (this.TimerUntilNextSpawn >= this.SpawnTime + Random.Range(-2f, 2f))
        {
            // The jitter is rolled again on each check, so the actual interval varies between
            // spawns.
            this.TimerUntilNextSpawn = 0; // Reset the timer.

            // Instantiated at the origin, so the child positions start at the prefab's local
            // layout.
            GameObject os =
                GameObject.Instantiate(
                    this.ToCreate[0], // Gets the object list,
                    Vector3.zero,
                    this.gameObject.transform.rotation);

            // Requires a child named "Bird" with a Bird component; the route's first four children
            // are the path points.
            os.transform.Find("Bird").GetComponent<Bird>().moveSpeed = BirdMovementSpeed;
            os.transform.Find("Bird").GetComponent<Bird>().RandomWindSpawnTime = RandomWindSpawnTime;

            Vector3 p0 = os.transform.GetChild(0).transform.position;
            Vector3 p1 = os.transform.GetChild(1).transform.position;
            Vector3 p2 = os.transform.GetChild(2).transform.position;
            Vector3 p3 = os.transform.GetChild(3).transform.position;

            // p1 and p2 are out parameters, so the positions read from children 1 and 2 are
            // discarded and replaced.
            RandomizeBirdPath(ref p0, out p1, out p2, ref p3);
            SetBirdStartingSide(os, ref p0, ref p1, ref p2, ref p3);

            os.transform.GetChild(0).transform.position = p0;
            os.transform.GetChild(1).transform.position = p1;
            os.transform.GetChild(2).transform.position = p2;
            os.transform.GetChild(3).transform.position = p3;
        }
    }

    /// <summary>
    /// Example: a start point at x = -9 jittered by +1 becomes -8. p1 then sits 8.7 to the right,
    /// at 0.7, minus a modifier roll. p2 is built the same way, 8.7 to the left of the jittered end
    /// point.
    /// </summary>
    private void RandomizeBirdPath(ref Vector3 p0, out Vector3 p1, out Vector3 p2, ref Vector3 p3)
    {
        // Start and end points are pushed 0.5 toward the camera on z. The inner points undo that
        // by subtracting -0.5, so they end up at the start or end point's original z.
        p0 = p0 + new Vector3(Random.Range(-BirdRandomStartOffsetX, BirdRandomStartOffsetX), Random.Range(-BirdRandomStartOffsetY, BirdRandomStartOffsetY), -0.5f);
        p1 = p0 + new Vector3(8.7f, 0, 0);
        p1 = p1 - new Vector3(Random.Range(-BirdRandomStartModifierX, BirdRandomStartModifierX), Random.Range(-BirdRandomStartModifierY, BirdRandomStartModifierY), -0.5f);

        p3 = p3 + new Vector3(Random.Range(-BirdRandomEndOffsetX, BirdRandomEndOffsetX), Random.Range(-BirdRandomEndOffsetY, BirdRandomEndOffsetY), -0.5f);
        p2 = p3 + new Vector3(-8.7f, 0, 0);
        p2 = p2 - new Vector3(Random.Range(-BirdRandomEndModifierX, BirdRandomEndModifierX), Random.Range(-BirdRandomEndModifierY, BirdRandomEndModifierY), -0.5f);
    }

    private void SetBirdStartingSide(GameObject birdRoute, ref Vector3 p0, ref Vector3 p1, ref Vector3 p2, ref Vector3 p3)
    {
        int num = Random.Range(0, 100);
        // num is 0–99 and the threshold is 25–49, so the side flips on roughly half to three
        // quarters of spawns.
        if (num >= Random.Range(25, 50))
        {
            birdSideToSpawn = !birdSideToSpawn;
        }

        if (birdSideToSpawn)
        {
            // Negating every x mirrors the whole path across x = 0 while keeping its shape.
            p0 = new Vector3(p0.x * -1, p0.y, p0.z);
            p1 = new Vector3(p1.x * -1, p1.y, p1.z);
            p2 = new Vector3(p2.x * -1, p2.y, p2.z);
            p3 = new Vector3(p3.x * -1, p3.y, p3.z);
        }
    }

    void Awake()
    {
        // The array is rebuilt here, so any prefab assigned in the inspector is replaced by the
        // Resources load.
        ToCreate = new GameObject[1]; // 1 for amount of prefabs available.
        // Resources.Load returns null if the path is missing, and the cast then leaves ToCreate[0]
        // null.
        ToCreate[0] = Resources.Load("Prefabs/Obstacles/BirdRoute") as GameObject;

        this.levelController = GameObject.Find("Level Controller").GetComponent<LevelController>();
        this.leaf = this.levelController.leaf;
        this.WakeUp();
    }

    // Update is called once per frame
    void Update()
    {
        if (this.levelController.isPlayingTheGame && this.leaf.GetComponent<LeafController>().LeafIsAlive())
        {
            // The timer is held while paused or after the leaf dies, so those periods do not count
            // toward the next bird.
            this.TimerUntilNextSpawn += Time.deltaTime;
        }
    }

    public override void AdditionalReset()
    {
        BirdRandomStartOffsetX = DrandomStartOffsetX;
        BirdRandomStartOffsetY = DrandomStartOffsetY;
        BirdRandomStartModifierX = DrandomStartModifierX;
        BirdRandomStartModifierY = DrandomStartModifierY;
        BirdRandomEndModifierX = DrandomEndModifierX;
        BirdRandomEndModifierY = DrandomEndModifierY;
        BirdRandomEndOffsetX = DrandomEndOffsetX;
        BirdRandomEndOffsetY = DrandomEndOffsetY;
        BirdMovementSpeed = DmoveSpeed;
        RandomWindSpawnTime = DRandomWindSpawnTime;
    }

    public override void SetDefaults()
    {
        DrandomStartOffsetX = BirdRandomStartOffsetX;
        DrandomStartOffsetY = BirdRandomStartOffsetY;
        DrandomStartModifierX = BirdRandomStartModifierX;
        DrandomStartModifierY = BirdRandomStartModifierY;
        DrandomEndModifierX = BirdRandomEndModifierX;
        DrandomEndModifierY = BirdRandomEndModifierY;
        DrandomEndOffsetX = BirdRandomEndOffsetX;
        DrandomEndOffsetY = BirdRandomEndOffsetY;
        DmoveSpeed = BirdMovementSpeed;
        DRandomWindSpawnTime = RandomWindSpawnTime;
    }
}
