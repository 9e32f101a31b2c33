using UnityEngine;

/// <summary>
/// Tutorial finger: fades in, plays the click frames, moves up to the negated start height,
/// releases, fades out, then loops.
/// </summary>
public class MouseAnimator : MonoBehaviour
{
	[SerializeField]
	private Sprite[] sprites = null;
	private Vector3 defaultPos;

	//Counters
	private float timer;
	public int CurrentFrameFingerIsOn = 0;

    //Flags
    private bool fadeOut = true;
    private bool fadeIn = false;
	private bool initialClick = false;
	private bool drag = false;
	
    //Exposed Vars
    public float FingerMovementSpeed = 2.0f;
	public float PressFingerTime = 1f;
	public float FingerFadeSpeed = 1f;
	public float TimeEachFrameTakesToSwitch = 1f;

	/// <summary>
	/// Returns to the start state for another loop. The frame time is also set to 0.1, whatever the
	/// Inspector says.
	/// </summary>
	public void Reset()
	{
		fadeOut = true;
		gameObject.transform.position = defaultPos;
		gameObject.GetComponent<SpriteRenderer>().material.color =  new Color(1, 1, 1, 0);
		fadeIn = false;
		initialClick = false;
		drag = false;
		timer = 0;
		TimeEachFrameTakesToSwitch = 0.1f;
		CurrentFrameFingerIsOn = 0;
	}

	// Start is called before the first frame update
	void Start()
	{
		// Reset returns to this position, and the drag target is its y negated.
		defaultPos = gameObject.transform.position;
		gameObject.GetComponent<SpriteRenderer>().sprite = sprites[0];
	}

	// Update is called once per frame
	void Update()
	{
		//Fade-In
		if (gameObject.GetComponent<SpriteRenderer>().material.color.a >= 1 && !fadeIn)
		{
			fadeIn = true;
			gameObject.GetComponent<SpriteRenderer>().material.color = new Color(1, 1, 1, 1);
		}
		else if (gameObject.GetComponent<SpriteRenderer>().material.color.a <= 1 && !drag)
		{
			gameObject.GetComponent<SpriteRenderer>().material.color += new Color(0, 0, 0, 1) * Time.deltaTime * FingerFadeSpeed;
		}

		//=============Animating Finger=============//
		//Play 'Click' animation
		//Sprite frame is clicking(if clicking is not done), stop frame means its finished clicking, goes to next animation
		if (timer >= TimeEachFrameTakesToSwitch && fadeIn && CurrentFrameFingerIsOn < sprites.Length - 2)
		{
			if (!initialClick)
			{
				initialClick = true;
			}
			CurrentFrameFingerIsOn++;
			timer = 0f;
		}
		else if (fadeIn)
		{
			timer += Time.deltaTime;
		}

		//Play Drag Animation if not dragging
		if (!drag && gameObject.transform.position.y >= defaultPos.y * -1)
		{
			drag = true;
			fadeOut = false;
			CurrentFrameFingerIsOn++;//RELEASE FINGER
		}
        //execute drag in animation if not dragging
        else if (initialClick)
        {
			//GOTO THE Y POSITION
			if (gameObject.transform.position.y <= defaultPos.y *-1)
			{
				gameObject.transform.position += new Vector3(0, 1, 0) * Time.deltaTime * FingerMovementSpeed;
			}
		}
		

		//fade out
		if (gameObject.GetComponent<SpriteRenderer>().material.color.a <= 0 && !fadeOut)
		{
			Reset();
		}
		else if(gameObject.GetComponent<SpriteRenderer>().material.color.a >= 0 && drag)
		{
			gameObject.GetComponent<SpriteRenderer>().material.color += new Color(0, 0, 0, -1) * Time.deltaTime * FingerFadeSpeed;
		}

		// sprites needs enough entries for the click frames plus the release frame.
		gameObject.GetComponent<SpriteRenderer>().sprite = sprites[CurrentFrameFingerIsOn];
	}
}
