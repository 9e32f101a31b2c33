/*
 * Turns a mouse drag into a gust: pressing the button creates an arrow, holding it re-aims and
 * resizes the arrow from the drag, and releasing spawns a wind object at the arrow's center
 * pointing along the drag. The clamped drag length stored in magnitude during the drag later sets
 * the wind's width and lifetime. Before spawning, if the count of Wind-tagged objects has reached
 * the limit, the oldest one not named Bird is destroyed.
 */
using UnityEngine;

public class WindController : MonoBehaviour
{
    private GameObject windArchetype;
    private GameObject arrowArchetype;
    [SerializeField] private Sprite[] arrowSprites;
    GameObject Arrow;

    public bool IsFingerDragging;
    protected bool maxWindReached;
    protected int windCount;

    public float WindSpeed = 5f;
    public int MaximumWindAmountAllowed = 5;
    protected Vector3 startDrag = Vector3.zero;
    protected Vector3 endDrag = Vector3.zero;

    float magnitude;
    float minWindStrength = 1;

    private void ResetDrag()
    {
        startDrag = Vector3.zero;
        endDrag = Vector3.zero;
        IsFingerDragging = false;
    }

    private void SpawnNewWind()
    {
        // A release within one world unit of the press point spawns nothing.
        if (Vector3.Distance(startDrag, endDrag) <= minWindStrength)
        {
            return;
        }

        Vector3 direction = endDrag - startDrag;

        Bounds arrowBounds = Arrow.GetComponent<SpriteRenderer>().bounds;

        GameObject wind = Instantiate(windArchetype, arrowBounds.center, gameObject.transform.rotation);
        SetWindDirection(direction, wind);
        SetWindSpeadAndLifeTime(wind);
    }

    void SetWindSpeadAndLifeTime(GameObject wind)
    {
        // magnitude is the clamped drag value from Update; for example, 3.6 gives an x scale of
        // 0.9 and a lifetime of 2.
        wind.transform.localScale = new Vector3(magnitude / 4, 1.25f, 1);
        wind.GetComponent<TimedDeath>().lifeTime = magnitude / 1.8f;
        wind.GetComponent<Wind>().WindSpeed = WindSpeed;
    }

    void SetWindDirection(Vector3 direction, GameObject wind)
    {
        // Atan2 measures from the +x axis, so a straight upward drag (0, 1) gives 90 degrees, and
        // the wind's x axis points along the drag.
        float angle = Mathf.Atan2(direction.y, direction.x);
        float degreeAngle = Mathf.Rad2Deg * angle;

        wind.transform.eulerAngles = new Vector3(0, 0, degreeAngle);
    }

    public void DestroyArrow()
    {
        if(Arrow != null)
        {Destroy(Arrow);}
    }

    void Awake()
    {
        arrowArchetype = Resources.Load("Prefabs/Environmental/Arrow") as GameObject;
        windArchetype = Resources.Load("Prefabs/Environmental/Wind") as GameObject;
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsFingerDragging && Input.GetMouseButton(0))
        {
            IsFingerDragging = true;
            // Depth 10 places the converted point 10 units in front of the camera.
            startDrag = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

            Arrow = Instantiate(arrowArchetype);
        }

        if (IsFingerDragging &&
            Input.GetMouseButton(0) &&
            Arrow != null)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            Vector3 endPoint = pos - startDrag;
            float angle = Mathf.Atan2(endPoint.y, endPoint.x);
            float degreeAngle = Mathf.Rad2Deg * angle;
            Arrow.transform.position = startDrag;
            // The drag length is scaled by 1.8 and clamped to the last sprite index; with 5
            // sprites, a 2-unit drag gives 3.6, which picks sprite 3.
            float dragMagnitude = Vector3.Distance(startDrag, pos) * 1.8f;
            dragMagnitude = Mathf.Clamp(dragMagnitude, 0, arrowSprites.Length - 1);
            Arrow.GetComponent<SpriteRenderer>().sprite = arrowSprites[Mathf.FloorToInt(dragMagnitude)];
            magnitude = dragMagnitude;
            Arrow.transform.eulerAngles = new Vector3(0, 0, degreeAngle - 90);

            if(dragMagnitude >= minWindStrength) { Arrow.SetActive(true); }
            else { Arrow.SetActive(false); }
        }

        if (IsFingerDragging && !Input.GetMouseButton(0))
        {
            IsFingerDragging = false;

            endDrag = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));

            CalculateWindCount();

            // The limit is checked only on release, and an old wind is removed only when this drag
            // is long enough to spawn a new one.
            if (windCount >= MaximumWindAmountAllowed)
            {
                maxWindReached = true;
            }
            else
            {
                maxWindReached = false;
            }

            if (maxWindReached && Vector3.Distance(startDrag, endDrag) > minWindStrength)
            {
                DestroyOldestWind();
            }

            // SpawnNewWind reads the arrow's bounds, so it has to run before the arrow is
            // destroyed.
            SpawnNewWind();

            if(Arrow != null)
            {Destroy(Arrow);}

            ResetDrag();
        }
    }

    private void DestroyOldestWind()
    {
        Destroy(GetOldestWind());
    }

    GameObject GetOldestWind()
    {
        GameObject oldestWind = null;
        float oldestTime = float.MaxValue;

        var windObjs = GameObject.FindGameObjectsWithTag("Wind");

        foreach (var item in windObjs)
        {
            // Bird objects share the Wind tag but are never chosen for removal; the <= comparison
            // makes the last of several equally old winds win.
            if (item.name.Contains("Bird")) { continue; }

            var wind = item.GetComponent<Wind>();
            float time = wind.timeCreated;
            if (time <= oldestTime)
            {
                oldestTime = time;
                oldestWind = item;
            }
        }
        return oldestWind;
    }

    private void CalculateWindCount()
    {
        var windObjs = GameObject.FindGameObjectsWithTag("Wind");

        windCount = 0;

        foreach (var item in windObjs)
        {
            // Tagged objects whose names lack Wind are not counted toward the limit.
            if (item.name.Contains("Wind"))
            {
                windCount++;
            }
        }
    }
}
