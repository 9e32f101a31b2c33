/*
 * Drives a swaying leaf sprite that changes image with its health, flashes and shakes the main
 * camera after being hurt, and spawns an explosion once its health drops below one. Each frame
 * Update runs the sway, the flash and the sprite choice, then applies the two debug toggles. Other
 * code polls LeafIsAlive and ExplosionIsNull, and calls ResetLeafVariables to restore the
 * position, rotation and health captured in Start. The timer field is shared by the flash and the
 * camera shake.
 */
using UnityEngine;

//Put it at Game Object 'Main Leaf'
public class LeafController : MonoBehaviour
{
    /// <summary>
    /// Indexed by health minus one, so the last entry is the full-health sprite that a reset
    /// restores.
    /// </summary>
    [SerializeField] Sprite[] leafStages;
    [Header("Leaf Debug")]
    //These variables are for debugging. If true, they keep the leaf from losing health or being hurt
    public bool LeafWillNeverTakeDamage;
    public bool LeafWillNotGetHurt;
    [Header("Sway info")]
    float swaySpeed;
    /// <summary>
    /// Phase of the sway sine wave, wrapped back to zero after one period.
    /// </summary>
    float t;
    Vector3 defaultLeafPos;
    Vector3 defaultLeafAngle;
    float timer;
    GameObject explosionArchetype;
    GameObject explosion;
    bool exploded;

    //Hurt and InvulnerabilityAfterLeafHurt are used to customize experience.
    public bool IsLeafHurt;
    [Header("Leaf Health")]
    public int MaximumLeafHealth = 3;
    public int LeafHealth = 3;
    public float TimeTillResetameAfterLeafExplodes = 2;
    [Header("Leaf Invulnerability")]
    public float InvulnerabilityAfterLeafHurtTime = 1;
    public float CameraShakeAfterHurtIntensity = .2f;
    public float LeafFlashingSpeedAfterHurtSpeed = 4;

    private void Awake()
    {
        // Loaded in Awake so the prefab is ready before LeafIsAlive can instantiate it; the as
        // cast gives null if the asset is not a GameObject.
        explosionArchetype = Resources.Load("Prefabs/Environmental/Leaf Death") as GameObject;
    }

    // Start is called before the first frame update
    void Start()
    {
        defaultLeafPos = transform.position;
        defaultLeafAngle = transform.eulerAngles;
        //Sets sway speed to a randomized range
        swaySpeed = Random.Range(20f, 30f);
        //Rotates leaf (it moves due to receiving update in 'SwayLeaf()')
        gameObject.transform.eulerAngles = new Vector3(0, 0, -swaySpeed);
    }

    // Update is called once per frame
    void Update()
    {
        //Sway
        SwayLeaf();
        //Flashes and shakes camera
        FlashIfHurt();
        //Changes the sprite based on the leaf's health
        SetLeafSprite();

        //Mechanical changes
        if (LeafWillNotGetHurt && LeafHealth != MaximumLeafHealth)
        {
            LeafHealth = MaximumLeafHealth;
        }

        //Aesthetic changes
        if (IsLeafHurt && LeafWillNeverTakeDamage)
        {
            IsLeafHurt = false;
        }
    }

    public bool ExplosionIsNull()
    {
        return explosion == null;
    }

    void Flash()
    {
        // The flash lasts only while the level is being played and the invulnerability window is
        // open; otherwise everything is reset at once.
        if (timer <= InvulnerabilityAfterLeafHurtTime && GameObject.Find("Level Controller").GetComponent<LevelController>().isPlayingTheGame)
        {
            // Alpha is |sin(timer * speed)|, so with speed 4 the leaf fades out and back in about
            // every 0.79 s, starting fully transparent at timer 0.
            GetComponent<SpriteRenderer>().material.color = new Color(1, 1, 1, Mathf.Abs(Mathf.Sin(timer * LeafFlashingSpeedAfterHurtSpeed)));
            ShakeCamera();
        }
        else
        {
            ResetValuesForFlash();
        }
    }

    void ResetValuesForFlash()
    {
        timer = 0;
        GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
        Camera.main.transform.eulerAngles = new Vector3(0, 0, 0);
        IsLeafHurt = false;
    }

    void ShakeCamera()
    {
        // Compared with the timer, so this value acts as a duration: with 0.2 the camera rolls by
        // cos(timer * 100) degrees for the first 0.2 s, then levels.
        if (timer <= CameraShakeAfterHurtIntensity)
        {
            Camera.main.transform.eulerAngles = new Vector3(0, 0, Mathf.Cos(timer * 100));
        }
        else
        {
            Camera.main.transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }


    public bool LeafIsAlive()
    {
        if (LeafHealth < 1)
        {
            gameObject.SetActive(false);
            // The exploded flag stops a second explosion once the first instance is gone, until
            // ResetLeafVariables clears it.
            if (explosion == null && !exploded)
            {
                explosion = Instantiate(explosionArchetype, transform.position, transform.rotation);
                explosion.GetComponent<TimedDeath>().lifeTime = TimeTillResetameAfterLeafExplodes;
                explosion.transform.rotation = transform.rotation;
            }
            exploded = true;
            return false;
        }

        return true;
    }

    public void ResetLeafVariables()
    {
        GetComponent<Renderer>().material.color = Color.white;
        Camera.main.transform.eulerAngles = Vector3.zero;
        GetComponent<SpriteRenderer>().sprite = leafStages[leafStages.Length - 1];
        IsLeafHurt = false;
        // Disables this component, so Update stops running until something enables it again.
        enabled = false;
        exploded = false;
        transform.position = defaultLeafPos;
        transform.eulerAngles = defaultLeafAngle;
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        LeafHealth = MaximumLeafHealth;
        gameObject.SetActive(true);
    }

    void SwayLeaf()
    {
        // The turn rate is sin(t) * swaySpeed degrees per second, which integrates to zero over
        // one period. Starting from -swaySpeed, with swaySpeed 25 the leaf swings between -25 and
        // +25 degrees.
        gameObject.transform.eulerAngles += new Vector3(0, 0, Mathf.Sin(t)) * Time.deltaTime * swaySpeed;
        if (t > 2 * Mathf.PI)
        {
            t = 0;
        }
        t += Time.deltaTime;
    }

    void FlashIfHurt()
    {
        if (IsLeafHurt)
        {
            Flash();
            // The timer advances after Flash, so the first hurt frame uses timer 0.
            timer += Time.deltaTime;
        }
    }

    void SetLeafSprite() {
        // Health outside 1..Maximum leaves the sprite unchanged, and the clamp guards against
        // fewer sprites than health points.
        if (LeafHealth >= 1 && LeafHealth <= MaximumLeafHealth) {
            GetComponent<SpriteRenderer>().sprite = leafStages[Mathf.Clamp((LeafHealth - 1), 0, leafStages.Length - 1)];
        }
    }
}
