using UnityEngine;

public class TimedDeath : MonoBehaviour
{
    public float lifeTime = 10f;

    // Update is called once per frame
    void Update()
    {
        // lifeTime counts down in seconds. The object is destroyed on the frame after it reaches
        // zero.
        if (lifeTime <= 0f)
        {
            Destroy(gameObject);
        }
        else
        {
            lifeTime -= Time.deltaTime;
        }
    }
}
