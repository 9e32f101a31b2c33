/*
 * Moves an object in a straight, slightly rising line each frame. It destroys the object once its
 * x passes ±limit on the side that direction.x points toward.
 */
using UnityEngine;

public class GoHorizontalTill : MonoBehaviour
{
    [SerializeField]
    private Vector3 direction = Vector3.zero;
    public float horizontalSpeed = 2f;
    public float raiseSpeed = 0.1f;
    protected float limit = 15f;
    // Start is called before the first frame update
    void Start()
    {
        // Speeds scale with the object's x scale; with scale 1 and the defaults, horizontal speed
        // becomes 4 and raise speed 0.1.
        horizontalSpeed *= gameObject.transform.localScale.x * 2;
        raiseSpeed *= gameObject.transform.localScale.x;
        // Normalized, so the climb only tilts the path; the distance per second comes from
        // horizontalSpeed, 4 units in the example above.
        direction = Vector3.Normalize(new Vector3(horizontalSpeed, raiseSpeed, 0));
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.position += direction * horizontalSpeed * Time.deltaTime;
        if (direction.x > 0)
        {
            if (gameObject.transform.position.x > limit)
            {
                Destroy(gameObject);
            }
        }

        if (direction.x < 0)
        {
            if (gameObject.transform.position.x < limit * -1)
            {
                Destroy(gameObject);
            }
        }
    }
}
