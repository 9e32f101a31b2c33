/*
 * Spawns branches on a timer while the game is being played and the leaf is alive. For each spawn
 * it chooses either one of its own prefabs or, by a percentage roll, a twig prefab taken from the
 * TwigFactory found in Awake. Each branch is placed at a jittered spot, tilted, and scaled by 1 to
 * 1 + BranchSizeRandomOffset. It may also be mirrored to the other side. The scale sets the extra
 * wait before the next spawn. SetDefaults and AdditionalReset snapshot and restore the tunables.
 */
using UnityEngine;

public class BranchFactory : Factory
{
    [Header("Start Level Controller")]
    public float BranchSpawnXStartPosition = -10f;
    public float BranchSpawnXRandomStartOffsetPosition = 1f;
    public float BranchSpawnYStartPosition = -12f;
    public float BranchSpawnYRandomStartOffsetPosition = 1f;
    /// <summary>
    /// Despite its name, this is used as the ± range of the random tilt in degrees.
    /// </summary>
    public float BranchStartSize = -5;
    public float BranchSizeRandomOffset = .65f;
    public float DefaultTimeToAddIfSpawnTimeIsZero = .5f;

    [Header("Twigs Chance")]
    public float percentChangeOfTwig = 25;

    protected LevelController levelController;
    protected GameObject leaf;

    protected GameObject branchToSpawn;
    protected bool branchSideToSpawn;
    [SerializeField]
    private TwigFactory twigFactory;

    /// <summary>
    /// Extra seconds added to SpawnTime before the next spawn; starts at 0 and is set from the last
    /// branch's scale.
    /// </summary>
    protected float timeToAdd;

    private float DBranchSpawnXBase;
    private float DBranchSpawnXVariation;
    private float DBranchSpawnYBase;
    private float DBranchSpawnYVariation;
    private float DBranchAngleVariance;
    private float DBranchSizeRandomAddition;
    private float DdefaultTimePadding;
    private float DpercentChangeOfTwig;

    private void SpawnBranches()
    {
        if (this.TimerUntilNextSpawn >= this.SpawnTime + timeToAdd)
        {
            this.TimerUntilNextSpawn = 0; // Reset the timer.
            // Compounds each spawn; for example a multiplier of 0.9 turns a SpawnTime of 2 into
            // 1.8.
            this.SpawnTime *= this.SpawnDifficultyMultiplier;

            branchToSpawn = GetBranchToSpawn();

            float xPos = this.BranchSpawnXStartPosition + UnityEngine.Random.Range(0, this.BranchSpawnXRandomStartOffsetPosition);
            float yPos = this.BranchSpawnYStartPosition + UnityEngine.Random.Range(0, this.BranchSpawnYRandomStartOffsetPosition);

            GameObject os = 
                GameObject.Instantiate(
                    branchToSpawn,
                    new Vector3(xPos,yPos,0),
                    this.gameObject.transform.rotation);
            // With the default of -5, the range is written as (5, -5); it still yields a tilt
            // within ±5 degrees.
            os.transform.eulerAngles += new Vector3(0, 0, Random.Range(-BranchStartSize, BranchStartSize));

            // The base scale is fixed at 1 here, so sizes run from 1 to 1.65 with the default
            // offset.
            float scale = 1;
            scale += Random.Range(0, BranchSizeRandomOffset);

            os.transform.localScale = new Vector3(scale, scale, 1);

            // With those sizes this adds 3.5 to 5.775 seconds to the wait.
            timeToAdd = scale * 3.5f;

            SetBranchSpawnSide(os);
        }
    }

    private void SetBranchSpawnSide(GameObject branch)
    {
        int num = Random.Range(0, 100);
        // num is 0–99 and the threshold is 25–49, so the side flips on roughly half to three
        // quarters of spawns.
        if(num >= Random.Range(25, 50))
        {
            branchSideToSpawn = !branchSideToSpawn;
        }

        if (branchSideToSpawn)
        {
            // Mirrors across x = 0 and negates the x scale, so the branch faces the other way.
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
        // The index is rolled before the twig check and only used on the branch path; for 2
        // prefabs num is 0–58, so num / 30 gives 0 or 1.
        int num = Random.Range(0, (this.ToCreate.Length * 30) - 1);

        // With the default of 25, a roll of 25 or more picks a branch prefab, so about 75% of
        // spawns are branches.
        if (UnityEngine.Random.Range(0, 100f) >= this.percentChangeOfTwig)
        {
            return this.ToCreate[Mathf.FloorToInt(num / 30)];
        }
        else
        {
            // Indexes the twig factory's ToCreate directly, so that array must be filled and
            // non-empty.
            return this.twigFactory.ToCreate[Random.Range(0, this.twigFactory.ToCreate.Length)];
        }
    }

    
    

    void Awake()
    {
        // Replaces any twig factory set in the inspector with the object named "Twig Factory".
        twigFactory = GameObject.Find("Twig Factory").GetComponent<TwigFactory>();
        this.levelController = GameObject.Find("Level Controller").GetComponent<LevelController>();
        this.leaf = this.levelController.leaf;
        this.WakeUp();
    }

    // Update is called once per frame
    void Update()
    {
        if (this.levelController.isPlayingTheGame && this.leaf.GetComponent<LeafController>().LeafIsAlive())
        {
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
        this.BranchStartSize = DBranchAngleVariance;
        this.BranchSizeRandomOffset = DBranchSizeRandomAddition;
        this.DefaultTimeToAddIfSpawnTimeIsZero = DdefaultTimePadding;
        this.percentChangeOfTwig = DpercentChangeOfTwig;
    }

    public override void SetDefaults()
    {

        DBranchSpawnXBase = this.BranchSpawnXStartPosition;
        DBranchSpawnXVariation = this.BranchSpawnXRandomStartOffsetPosition;
        DBranchSpawnYBase = this.BranchSpawnYStartPosition;
        DBranchSpawnYVariation = this.BranchSpawnYRandomStartOffsetPosition;
        DBranchAngleVariance = this.BranchStartSize;
        DBranchSizeRandomAddition = this.BranchSizeRandomOffset;
        DdefaultTimePadding = this.DefaultTimeToAddIfSpawnTimeIsZero;
        DpercentChangeOfTwig = this.percentChangeOfTwig;
    }
}
