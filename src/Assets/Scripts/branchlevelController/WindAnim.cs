/*
 * Loops through spriteFrames, advancing one frame each frameLength seconds and wrapping to the
 * first frame after the last.
 */
using UnityEngine;

public class WindAnim : MonoBehaviour
{
    [SerializeField]
    private Sprite[] spriteFrames;
    protected float frameCount;
    protected int frame;
    protected float timer;
    public float frameLength = 0.1f;

    // Start is called before the first frame update
    void Start()
    {
        frameCount = spriteFrames.Length;
    }

    // Update is called once per frame
    void Update()
    {
        if (timer >= frameLength)
        {
            // Overshoot is dropped, so with 4 frames at 0.1 s a loop takes slightly more than 0.4
            // s.
            timer = 0.0f;
            if (frame < frameCount - 1)
            {
                frame++;
            }
            else
            {
                frame = 0;
            }
        }
        timer += Time.deltaTime;
        gameObject.GetComponent<SpriteRenderer>().sprite = spriteFrames[frame];
    }
}
