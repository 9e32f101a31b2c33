/*
 * Moves a bird along a cubic Bézier curve defined by the four children of its parent. It turns the
 * bird to face its direction of travel and animates wing frames from a randomly chosen sprite set.
 * At a random point along the curve it spawns a wind obstacle once, starting a single flap
 * animation shortly before. When the curve parameter reaches 1 with no routes left, the parent
 * object is destroyed.
 */
using UnityEngine;

public class Bird : MonoBehaviour
{
	// bird Obstacle controller

	[Header("Bird Level Controller")]
	
	private GameObject birdWind;
	/// <summary>
	/// Range for RandomWindTime, which is compared against the curve parameter t running from 0 to
	/// 1.
	/// </summary>
	public Vector2 RandomWindSpawnTime = Vector2.zero;
	[SerializeField]
	private bool windPlaced = false;
	[SerializeField]
	private bool flapping = false;
	[SerializeField]
	private bool flapDone = false;
	[SerializeField]
	private float flapTimer = 0.0f;
	[SerializeField]
	private int flapindex = 0;
	[SerializeField]
	private float flapIncrease = 0.75f;


    // curve level controller

	public float moveSpeed;
	[Header("Curve Level Controller")]
	public Transform[] routes;
	private int routeToGo;
	private float t;
	private Vector3 birdPosition = Vector3.zero;
	private int birdSpriteIndex = 0;
	private Vector2 previousPosition = Vector2.zero;
	private Sprite[] birdSprites;
	private float RandomWindTime;

	private void Awake()
	{
		birdWind = Resources.Load("Prefabs/Obstacles/Birdair") as GameObject;
		// Integer Range excludes its max, so this picks sprite set 0 or 1.
		birdSpriteIndex = Random.Range(0, 2);
		birdSprites = Resources.LoadAll<Sprite>("Art/Obstacles/bird_animation"+birdSpriteIndex);

		// Only the parent is used as a route, so each bird runs one curve.
		routes = new Transform[1];
		routes[0] = transform.parent;
	}

	private void Start()
	{
		RandomWindTime = Random.Range(RandomWindSpawnTime.x, RandomWindSpawnTime.y);
	}

	private void Update()
	{
		GoByTheRoute(routeToGo);
	}

	protected void GoByTheRoute(int routeNumber)
	{
		Vector2 p0 = routes[routeNumber].GetChild(0).position;
		Vector2 p1 = routes[routeNumber].GetChild(1).position;
		Vector2 p2 = routes[routeNumber].GetChild(2).position;
		Vector2 p3 = routes[routeNumber].GetChild(3).position;
		if (t < 1.0f)
		{
			t += Time.deltaTime * moveSpeed;
			// Cubic Bézier: at t = 0.5 the weights for p0..p3 are 0.125, 0.375, 0.375 and 0.125.
			birdPosition = Mathf.Pow(1 - t, 3) * p0 + 3 * Mathf.Pow(1 - t, 2) * t * p1 + 3 * (1 - t) * Mathf.Pow(t, 2) * p2 + Mathf.Pow(t, 3) * p3;
			transform.position = birdPosition;
			// Takes the atan2 of the previous point minus the new one and adds 180, which turns
			// the bird to face its travel direction.
			transform.eulerAngles = new Vector3(0, 0, (Mathf.Atan2(previousPosition.y - birdPosition.y, previousPosition.x - birdPosition.x) * Mathf.Rad2Deg) + 180);

			if (t > RandomWindTime && !windPlaced)
			{
				windPlaced = true;
				// Vector3.forward / 2 places the wind half a unit further along z than the bird.
				Instantiate(birdWind, birdPosition + Vector3.forward / 2, transform.rotation);
            }

			else if (t > RandomWindTime - 0.2f && !flapping && !flapDone)
			{
				flapping = true;
			}

            if (flapping)
            {
                /*FROM NOT FLAPPING TO FLAPPING*/
                if (flapindex <= birdSprites.Length - 1 && flapTimer >= flapIncrease)
                {
                    flapTimer = 0;
                    flapindex++;
                    if (flapindex == birdSprites.Length) //finished flapping
                    {
                        flapping = false;
                        flapDone = true;
						flapindex--;
                    }
                }
            }
            else
            {
                // Outside a flap, frame 1 is shown while rising and frame 0 while falling. A
                // higher index left over from a flap steps back down one frame per interval.
                if (flapindex <= 1)
                {
                    if (birdPosition.y > previousPosition.y)
                    {
                        flapindex = 1;
                    }
                    else if (birdPosition.y < previousPosition.y) //Going Down
                    {
                        flapindex = 0;
                    }
                }
                else
                {
                    /*FROM FLAPPING TO NO FLAPPING*/
                    if (flapindex > 0 && flapTimer >= flapIncrease)
                    {
                        flapTimer = 0;
                        flapindex--;
                    }
                }
            }
            
            //Timer to play each frame
            if (flapping || flapindex > 1)
            {
                flapTimer += Time.deltaTime;
            }
            
            GetComponent<SpriteRenderer>().sprite = birdSprites[Mathf.Clamp(flapindex, 0, 7)];
			// Stores this frame's point (same formula as birdPosition) for next frame's direction
			// and rise/fall checks.
			previousPosition = Mathf.Pow(1 - t, 3) * p0 + 3 * Mathf.Pow(1 - t, 2) * t * p1 + 3 * (1 - t) * Mathf.Pow(t, 2) * p2 + Mathf.Pow(t, 3) * p3;
        }
		else if(t>=1f)
		{
			// Resets t and moves to the next route; with the single route set in Awake, this leads
			// to destroying the parent.
			t = 0;
			routeToGo++;
			if(routeToGo > routes.Length - 1)
			{
				Destroy(transform.parent.gameObject);
			}
		}
	}
}
