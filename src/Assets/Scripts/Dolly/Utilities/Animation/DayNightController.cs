using UnityEngine;

/// <summary>
/// Moves a sun/moon sprite along an arc and tints the sky, gradient, leaf and background groups.
/// Each half cycle of t runs from 0 to PI, and then the sprite swaps.
/// </summary>
public class DayNightController : MonoBehaviour
{

    //Gettable GameObjects
    GameObject Celestial;
    GameObject SunRiseSetGradiant;
    GameObject[] holderBackgrounds;
    GameObject Sky;
    GameObject leaf;

    //Sun/Moon art
    [SerializeField] Sprite moon;
    [SerializeField] Sprite sun;

    //SerializeField Color types...
    [SerializeField] Color skySunsetColor;
    [SerializeField] Color skySunriseColor;
    [SerializeField] Color skyMidnightColor;
    [SerializeField] Color skyNoonColor;
    [SerializeField] Color gradientSunsetColor;
    [SerializeField] Color gradientSunriseColor;
    [SerializeField] Color gradientMidnightColor;
    [SerializeField] Color gradientNoonColor;
    [SerializeField] Color backgroundSunsetColor;
    [SerializeField] Color backgroundSunriseColor;
    [SerializeField] Color backgroundMidnightColor;
    [SerializeField] Color backgroundNoonColor;
    Color skyFromColor;
    Color skyToColor;
    Color gradientToColor;
    Color gradientFromColor;
    Color backgroundToColor;
    Color backgroundFromColor;

    Color curr;

    /// <summary>
    /// Phase within the current half cycle, kept in [0, PI) and reset to 0 at each swap.
    /// </summary>
    float t = 0;

    //Used to customise how the animation behaves
    public float CelestialYSubtracter = .35f;
    public float CelestialYMultiplier = .725f;
    public float CelestialXColorMultiplier = .9f;
    public float CelestialXMultiplier = 1.1f;
    public float BaseTransparentValueForCelestial = 0.1f;
    public float BackgroundObjectsColorTintMultiplier = .25f;
    public float DayNightCycleSpeed = .01f;
    /// <summary>
    /// Start copies this into DayNightCycleSpeed, replacing any Inspector value. At .01 a half
    /// cycle takes about 314 seconds of scaled time (PI / .01).
    /// </summary>
    float defaultSpeed = .01f;

    //Run on awake; gets the game objects
    private void Awake()
    {
        //Get game objects (do not change names!)
        leaf = GameObject.Find("Main Leaf");
        Celestial = GameObject.Find("Celestial");
        SunRiseSetGradiant = GameObject.Find("SunRiseSetGradiant");
        Sky = GameObject.Find("Sky");
        // Children are captured once here, so objects added under "Background Objects" later are
        // not tinted.
        holderBackgrounds = new GameObject[GameObject.Find("Background Objects").transform.childCount];
        var backgroundObjects = GameObject.Find("Background Objects");
        for (int i = 0; i < backgroundObjects.transform.childCount; i++)
        {
            holderBackgrounds[i] = backgroundObjects.transform.GetChild(i).gameObject;
        }
    }

    //Run after awake; initializes the colors and the speed
    void Start()
    {
        // Assumes Celestial starts on the sun sprite, with sunrise colors at t = 0 shading to noon
        // at t = PI/2.
        skyFromColor = skyNoonColor;
        skyToColor = skySunriseColor;

        gradientFromColor = gradientNoonColor;
        gradientToColor = gradientSunriseColor;

        backgroundFromColor = backgroundNoonColor;
        backgroundToColor = backgroundSunriseColor;

        DayNightCycleSpeed = defaultSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        // x runs from -1.1 at t = 0 through 0 at PI/2 to 1.1 at PI; y goes from -.35 up to .375
        // and back.
        float x = Mathf.Cos(t) * -1 * CelestialXMultiplier;
        float y = Mathf.Abs(Mathf.Sin(t)) * CelestialYMultiplier - CelestialYSubtracter;
        //Update the position of Celestial and SunRiseSetGradiant based on the time;
        Celestial.transform.position = new Vector3(x, y, 5) * 10;
        SunRiseSetGradiant.transform.localPosition = new Vector3(x * 9.9f, y * 9, 51);
        // Height is 2.4 - 1.5|x|: 0.75 at the horizon and 2.4 at the top of the arc.
        SunRiseSetGradiant.transform.localScale = new Vector3(5, 1.7f - Mathf.Abs(x * 1.5f) + .7f);

        //Rotate SunRiseSetGradiant to face the same direction as the Celestial body
        Vector2 direction = Celestial.transform.position - SunRiseSetGradiant.transform.position;
        // The +90 turns the sprite so its local down axis points at Celestial.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 90;
        SunRiseSetGradiant.transform.eulerAngles = new Vector3(0, 0, angle);

        // 'Animates' the colors of the sky, Celestial, gradient. and leaf based on which stage of day it is;
        SetCelestialsBackgroundsAndLeafColor(x);

        //Pumps up the brightness of objects when day starts
        SetBackgroundObjectsColorInGroup(holderBackgrounds, x, Color.clear);

        //Pumps up the brightness of objects when day starts
        SetBackgroundObjectsColorInGroup(GameObject.FindGameObjectsWithTag("Cloud"), x, Color.clear);

        //Pumps up the brightness of objects when day starts
        SetBackgroundObjectsColorInGroup(GameObject.FindGameObjectsWithTag("Branch"), x, Color.clear);

        //Pumps up the brightness of objects when day starts
        SetBackgroundObjectsColorInGroup(GameObject.FindGameObjectsWithTag("Background Branch"), x, new Color(-.3f, -.3f, -.3f));

        //Pumps up the brightness of objects when day starts
        SetBackgroundObjectsColorInGroup(GameObject.FindGameObjectsWithTag("Particle"), x, new Color(-.3f, -.3f, -.5f));

        //If t reaches PI, resets t to 0, swaps the art on 'Celestial' between 'sun' and 'moon' and swaps the colors; similar logic is used for the half-way point
        bool midnight = t >= Mathf.PI;
        // Both flags are true once t >= PI, so midnight must be tested first. The sunset branch
        // reassigns the same colors on every frame of the second half.
        bool sunset = t >= Mathf.PI / 2;
        if (midnight)
        {
            // Position and colors were already drawn from this frame's t, so the swap shows from
            // the next frame.
            t = 0;
            // A sprite that is neither sun nor moon leaves the colors unchanged.
            if (Celestial.GetComponent<SpriteRenderer>().sprite == sun)
            {
                Celestial.GetComponent<SpriteRenderer>().sprite = moon;
                backgroundFromColor = backgroundMidnightColor;
                backgroundToColor = backgroundSunsetColor;

                gradientFromColor = gradientMidnightColor;
                gradientToColor = gradientSunsetColor;

                skyFromColor = skyMidnightColor;
                skyToColor = skySunsetColor;
            }
            else if (Celestial.GetComponent<SpriteRenderer>().sprite == moon)
            {
                Celestial.GetComponent<SpriteRenderer>().sprite = sun;
                backgroundFromColor = backgroundNoonColor;
                backgroundToColor = backgroundSunriseColor;

                gradientFromColor = gradientNoonColor;
                gradientToColor = gradientSunriseColor;

                skyFromColor = skyNoonColor;
                skyToColor = skySunriseColor;
            }
        }
        else if (sunset)
        {
            if (Celestial.GetComponent<SpriteRenderer>().sprite == sun)
            {
                backgroundFromColor = backgroundNoonColor;
                backgroundToColor = backgroundSunsetColor;

                gradientFromColor = gradientNoonColor;
                gradientToColor = gradientSunsetColor;

                skyFromColor = skyNoonColor;
                skyToColor = skySunsetColor;
            }
            else if (Celestial.GetComponent<SpriteRenderer>().sprite == moon)
            {
                backgroundFromColor = backgroundMidnightColor;
                backgroundToColor = backgroundSunriseColor;

                gradientFromColor = gradientMidnightColor;
                gradientToColor = gradientSunriseColor;

                skyFromColor = skyMidnightColor;
                skyToColor = skySunriseColor;
            }
        }
        //Increases t according to speed and time;
        t += Time.deltaTime * DayNightCycleSpeed;
    }

    /// <summary>
    /// Sets the color of celestials and leaves by lerping between 2 colors based on time and x.
    /// </summary>
    /// <param name="x"></param>
    void SetCelestialsBackgroundsAndLeafColor(float x)
    {
        // The lerp factor is .9|x|: .99 at the horizon (almost fully the To color) and 0 at the
        // top (the From color). Vector4.Lerp clamps the factor to [0, 1].
        Sky.GetComponent<SpriteRenderer>().color = Vector4.Lerp(skyFromColor, skyToColor, Mathf.Abs(x) * CelestialXColorMultiplier);
        // Alpha is 1.1 - .9|x|: .11 at the horizon and 1.1 at the top.
        Celestial.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1 - Mathf.Abs(x) * CelestialXColorMultiplier + BaseTransparentValueForCelestial);
        SunRiseSetGradiant.GetComponent<SpriteRenderer>().color = Vector4.Lerp(gradientFromColor, gradientToColor, Mathf.Abs(x) * CelestialXColorMultiplier);
        leaf.GetComponent<SpriteRenderer>().color = Vector4.Lerp(backgroundFromColor, backgroundToColor, Mathf.Abs(x) * CelestialXColorMultiplier);
    }

    /// <summary>
    /// Sets colors of background objects based on lerping between two colors (and adding an offset)
    /// </summary>
    /// <param name="objs"></param>
    /// <param name="x"></param>
    /// <param name="offset"></param>
    void SetBackgroundObjectsColorInGroup(GameObject[] objs, float x, Color offset)
    {
        foreach (GameObject o in objs)
        {
            // Color.clear adds nothing, while negative offsets darken both ends of the lerp.
            o.GetComponent<SpriteRenderer>().color = Vector4.Lerp(backgroundFromColor + offset, backgroundToColor + offset, Mathf.Abs(x) * CelestialXColorMultiplier);
        }
    }
}
