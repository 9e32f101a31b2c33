/*
 * Clamps the object each frame into xConstraints and yConstraints (x holds the min, y the max),
 * with z fixed at -0.2.
 */
using UnityEngine;

public class KeepWithinConstraints : MonoBehaviour
{
    public Vector2 yConstraints = Vector2.zero;
    public Vector2 xConstraints = Vector2.zero;
    // Update is called once per frame
    void Update()
    {
        // Within one unit of the top limit, all velocity is cancelled; with a max of 5 that starts
        // at y 4.
        if(transform.position.y >= yConstraints.y - 1)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, xConstraints.x, xConstraints.y), Mathf.Clamp(transform.position.y, yConstraints.x, yConstraints.y),-0.2f);
    }
}
