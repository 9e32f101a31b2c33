/*
 * Creates background clouds from a prefab and a set of sprites loaded in Awake. Start places a
 * random batch across the screen. Update then spawns more on the base-class timer, with no play or
 * leaf check, so clouds keep appearing in menus too. Every cloud goes through the same three
 * steps: random flip, random size with a leftward shift, and random sprite. SetDefaults and
 * AdditionalReset snapshot and restore the tunables.
 */
using UnityEngine;

public class CloudFactory : Factory
{
    public float SpawnNumberRandomOffset = 2f;
    public float SpawnNumberStartValue = 3f;
    public float SpawnStartX = -11f;
    public float SpawnRandomXOffset = 2f;
    public float SpawnStartY = 2.5f;
    public float SpawnRandomYOffset = 2.5f;
    public float CloudMinimumRandomSize = 0.25f;
    public float CloudMaximumRandomSize = 1.25f;

    private float DspawnNumOffset = 2f;
    private float DspawnNumBaseValue = 3f;
    private float DspawnRandomXBaseValue = -11f;
    private float DspawnRandomXOffset = 2f;
    private float DspawnRandomYBaseValue = 2.5f;
    private float DspawnRandomYOffset = 2.5f;
    private float DcloudSizeMin = 0.25f;
    private float DcloudSizeMax = 1.25f;

    /// <summary>
    /// Overwritten in Awake by every sprite under the Art/Environment/Clouds resources folder.
    /// </summary>
    [SerializeField]
    private Sprite[] clouds;

    public void SpawnClouds()
    {
        // A jitter of ±0.5 seconds is rolled on each check, so intervals vary around SpawnTime.
        var spawnTimeOffset = Random.Range(-0.5f, 0.5f);
        if (this.TimerUntilNextSpawn >= this.SpawnTime + spawnTimeOffset)
        {
            this.TimerUntilNextSpawn = 0; // Reset the timer.

            GameObject os =
                GameObject.Instantiate(
                    this.ToCreate[0],
                    new Vector3(SpawnStartX + Random.Range(-SpawnRandomXOffset,SpawnRandomXOffset),
                                SpawnStartY + Random.Range(-SpawnRandomYOffset,SpawnRandomYOffset),
                                5f),
                    this.gameObject.transform.rotation);

            this.SetCloudStartSide(os);
            this.SetCloudSizeAndScale(os);
            this.SetCloudRandomSprite(os);
        }
    }

    private void SetCloudRandomSprite(GameObject cloud)
    {
        // With 4 sprites num is 0–118, and integer num / 30 gives buckets 0–3; RoundToInt receives
        // an already whole value.
        int num = Random.Range(0, (clouds.Length * 30) - 1);

        cloud.GetComponent<SpriteRenderer>().sprite = clouds[Mathf.RoundToInt(num / 30)];
    }

    private void SetCloudSizeAndScale(GameObject cloud)
    {
        // Float Random.Range includes both ends, so the size is 0.25 to 1.25 with the defaults.
        float num = Random.Range(CloudMinimumRandomSize, CloudMaximumRandomSize);
        cloud.transform.localScale = new Vector3(num, num, 1);
        // The cloud moves left by its own size, so larger clouds start farther out.
        cloud.transform.position -= new Vector3(num, 0, 0);
    }

    private void SetCloudStartSide(GameObject cloud)
    {
        var num = Random.Range(0, 100);
        // flipX is only set, never cleared, and about half of the clouds are flipped.
        if(num >= 50)
        {
            cloud.GetComponent<SpriteRenderer>().flipX = true;
        }
    }

    public void SpawnInitialClouds()
    {
        // A float count; with the defaults it is 1 to 5.
        var num = SpawnNumberStartValue + Random.Range(-SpawnNumberRandomOffset,SpawnNumberRandomOffset);

        // The loop runs for each integer below num, so 2.3 gives 3 clouds and 4.01 gives 5.
        for (int i = 0; i < num; i++)
        {
            GameObject os =
                GameObject.Instantiate(
                    this.ToCreate[0],
                    new Vector3(Random.Range(-10.0f, 10f),
                                Random.Range(1f, 6f),
                                5f),
                    this.gameObject.transform.rotation);

            this.SetCloudStartSide(os);
            this.SetCloudSizeAndScale(os);
            this.SetCloudRandomSprite(os);
        }
    }

    void Awake()
    {
        this.ToCreate = new GameObject[1]; // 1 for amount of prefabs available.
        this.ToCreate[0] = Resources.Load("Prefabs/Environmental/Cloud") as GameObject;

        this.clouds = Resources.LoadAll<Sprite>("Art/Environment/Clouds");

        this.WakeUp();
    }

    // Use this for initialization
    void Start()
    {
        // Runs after Awake, so the prefab and sprites are already loaded.
        this.SpawnInitialClouds();
    }

    // Update is called once per frame
    void Update()
    {
        this.SpawnClouds();
        // Advanced after the check, so a reset timer starts the next interval with this frame's
        // delta.
        this.TimerUntilNextSpawn += Time.deltaTime;
    }

    public override void AdditionalReset()
    {
        SpawnNumberRandomOffset = DspawnNumOffset;
        SpawnNumberStartValue = DspawnNumBaseValue;
        SpawnStartX = DspawnRandomXBaseValue;
        SpawnRandomXOffset = DspawnRandomXOffset;
        SpawnStartY = DspawnRandomYBaseValue;
        SpawnRandomYOffset = DspawnRandomYOffset;
        CloudMinimumRandomSize = DcloudSizeMin;
        CloudMaximumRandomSize = DcloudSizeMax;
    }

    public override void SetDefaults()
    {
        DspawnNumOffset = this.SpawnNumberRandomOffset;
        DspawnNumBaseValue = this.SpawnNumberStartValue;
        DspawnRandomXBaseValue = this.SpawnStartX;
        DspawnRandomXOffset = this.SpawnRandomXOffset;
        DspawnRandomYBaseValue = this.SpawnStartY;
        DspawnRandomYOffset = this.SpawnRandomYOffset;
        DcloudSizeMin = this.CloudMinimumRandomSize;
        DcloudSizeMax = this.CloudMaximumRandomSize;
    }
}
