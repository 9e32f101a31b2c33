/*
 * Spawns branch prefabs on a timer while the game is being played and the leaf is alive, using the
 * timer, spawn time and prefab list from the Factory base. Each spawn picks a prefab, places it at
 * a jittered spot, tilts and scales it, and sets its vertical speed from the scale. It then may
 * mirror it to the other side of the screen. The scale also lengthens the wait before the next
 * spawn. SetDefaults snapshots the tunables into the D-prefixed fields and AdditionalReset copies
 * them back.
 */
using UnityEngine;

public class BackgroundBranchController : Factory
{
    [Header("Start Level Controller")]
    public float BranchSpawnXStartPosition = -10f;
    public float BranchSpawnXRandomStartOffsetPosition = 1f;
    public float BranchSpawnYStartPosition = -12f;
    public float BranchSpawnYRandomStartOffsetPosition = 1f;
    public float BranchAngleRandomOffset = -5f;
    public float BranchStartSize = 1f;
    public float BranchSizeRandomOffset = .65f;
    public float defaultTimePadding = .5f;

    /// <summary>
    /// Found by name in Awake; its play flag and leaf gate spawning in Update.
    /// </summary>
    protected LevelController levelController;
    protected GameObject leaf;

    protected GameObject branchToSpawn;
    /// <summary>
    /// Persists between spawns, so the side only changes when SetBranchSpawnSide rolls a flip.
    /// </summary>
    protected bool branchSideToSpawn;

    /// <summary>
    /// Extra seconds added to SpawnTime before the next spawn; starts at 0 and is set from each
    /// branch's scale.
    /// </summary>
    protected float timeToAdd;

    /// <summary>
    /// Snapshots written by SetDefaults and read back by AdditionalReset.
    /// </summary>
    private float DBranchSpawnXBase;
    private float DBranchSpawnXVariation;
    private float DBranchSpawnYBase;
    private float DBranchSpawnYVariation;
    private float DBranchAngleVariance;
    private float DBranchStartSize;
    private float DBranchSizeRandomAddition;
    private float DdefaultTimePadding;

    private void SpawnBranches()
    {
        // Example: SpawnTime 2 and a previous scale of 1.3 give timeToAdd 4.55, so the next branch
        // waits until the timer reaches 6.55 seconds.
        if (this.TimerUntilNextSpawn >= this.SpawnTime + timeToAdd)
        {
            this.TimerUntilNextSpawn = 0; // Reset the timer.
            // Compounds on every spawn; with a multiplier of 0.9, a SpawnTime of 2 becomes 1.8 and
            // then 1.62.
            this.SpawnTime *= this.SpawnDifficultyMultiplier;

            branchToSpawn = GetBranchToSpawn();

            // Float Random.Range includes both ends, so x lands between the start position and
            // start plus the offset; with the defaults that is -10 to -9.
            float xPos = this.BranchSpawnXStartPosition + UnityEngine.Random.Range(0, this.BranchSpawnXRandomStartOffsetPosition);
            float yPos = this.BranchSpawnYStartPosition + UnityEngine.Random.Range(0, this.BranchSpawnYRandomStartOffsetPosition);

            GameObject os =
                GameObject.Instantiate(
                    branchToSpawn,
                    new Vector3(xPos, yPos, 0),
                    this.gameObject.transform.rotation);
            // The rotation is added on top of the factory's own rotation, between
            // -BranchAngleRandomOffset and +BranchAngleRandomOffset.
            os.transform.eulerAngles += new Vector3(0, 0, Random.Range(-BranchAngleRandomOffset, BranchAngleRandomOffset));

            float scale = BranchStartSize;
            scale += Random.Range(0, BranchSizeRandomOffset);

            os.transform.localScale = new Vector3(scale, scale, 1);
            // Larger branches also move faster, since GoVerticalTill's speed is set to the same
            // scale value.
            os.GetComponent<GoVerticalTill>().speed = scale;

            // With the defaults, scale runs from 1 to 1.65, so this adds 3.5 to 5.775 seconds.
            timeToAdd = scale * 3.5f;

            SetBranchSpawnSide(os);
        }
    }

    private void SetBranchSpawnSide(GameObject branch)
    {
        int num = Random.Range(0, 100);
        // num is 0–99 and the threshold is 25–49, so a flip happens on roughly half to three
        // quarters of calls.
        if (num >= Random.Range(25, 50))
        {
            branchSideToSpawn = !branchSideToSpawn;
        }

        if (branchSideToSpawn)
        {
            // Mirrors across x = 0 and negates the x scale, so the branch faces the other way on
            // the opposite side.
            branch.transform.position = new Vector3(
                branch.transform.position.x * -1,
                branch.transform.position.y,
                0
                );
            branch.transform.localScale = new Vector3(
                branch.transform.localScale.x * -1,
                branch.transform.localScale.y,
                branch.transform.localScale.z
                );
        }
    }

    private GameObject GetBranchToSpawn()
    {
        // Integer Random.Range excludes its max; with 3 prefabs num is 0–88, and num / 30 maps
        // 0–29, 30–59 and 60–88 to indexes 0, 1 and 2.
        int num = Random.Range(0, (this.ToCreate.Length * 30) - 1);

        return this.ToCreate[Mathf.FloorToInt(num / 30)];
    }

    void Awake()
    {
        // Requires an object named "Level Controller" with a LevelController component to exist
        // when Awake runs.
        this.levelController = GameObject.Find("Level Controller").GetComponent<LevelController>();
        this.leaf = this.levelController.leaf;
        this.WakeUp();
    }

    // Update is called once per frame
    void Update()
    {
        if (this.levelController.isPlayingTheGame && this.leaf.GetComponent<LeafController>().LeafIsAlive())
        {
            // The spawn check runs before the timer is advanced, so a reset timer still gets this
            // frame's delta added.
            this.SpawnBranches();
            this.TimerUntilNextSpawn += Time.deltaTime;
        }
    }

    public override void AdditionalReset()
    {
        this.BranchSpawnXStartPosition = DBranchSpawnXBase;
        this.BranchSpawnXRandomStartOffsetPosition = DBranchSpawnXVariation;
        this.BranchSpawnYStartPosition = DBranchSpawnYBase;
        this.BranchSpawnYRandomStartOffsetPosition = DBranchSpawnYVariation;
        this.BranchAngleRandomOffset = DBranchAngleVariance;
        this.BranchSizeRandomOffset = DBranchSizeRandomAddition;
        this.defaultTimePadding = DdefaultTimePadding;

    }

    public override void SetDefaults()
    {

        DBranchSpawnXBase = this.BranchSpawnXStartPosition;
        DBranchSpawnXVariation = this.BranchSpawnXRandomStartOffsetPosition;
        DBranchSpawnYBase = this.BranchSpawnYStartPosition;
        DBranchSpawnYVariation = this.BranchSpawnYRandomStartOffsetPosition;
        DBranchAngleVariance = this.BranchAngleRandomOffset;
        DBranchSizeRandomAddition = this.BranchSizeRandomOffset;
        DdefaultTimePadding = this.defaultTimePadding;

    }

}
