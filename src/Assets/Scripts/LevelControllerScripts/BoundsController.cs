/*
 * Pushes the leaf back toward the middle of the screen when it nears one of four edge objects.
 * Awake finds the leaf by name and takes the first four children as the bounds. Each frame, for
 * each bound, Update checks whether the leaf sits in a band just inside or just outside that bound
 * on x and on y. If it does, it adds a velocity proportional to the bound's coordinate, with the
 * opposite sign.
 */
using UnityEngine;

public class BoundsController : MonoBehaviour
{
    private GameObject[] bounds;
    private GameObject leaf;

    /*
     * 1) Have a parent call it bounds.
     * 2) Have 4 children. One for each side of the screen on the edge.
     * 3) Set this script onto the parent.
     * 
     */

    public float minDist = 1f;
    public float bounce = 2;

    public float defaultMinDist = 1f;
    public float defaultBounce = 2f;

    void Awake()
    {
        // Requires an object named "Main Leaf" with a Rigidbody2D.
        this.leaf = GameObject.Find("Main Leaf");
        this.bounds = new GameObject[4];

        for (int i = 0; i < this.bounds.Length; i++)
        {
            this.bounds[i] = this.transform.GetChild(i).gameObject;
        }
    }

    /// <summary>
    /// Inclusive on both ends; for example a = 4.6, b = 5 and elipson = 0.5 gives true.
    /// </summary>
    private bool isEqual(float a, float b, float elipson)
    {
        if (
            a >= b - elipson
            &&
            a <= b + elipson
        )
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Each bound is tested on both axes, so a bound's nonzero coordinate decides which axis it
        // pushes on.
        foreach (GameObject bound in this.bounds)
        {
            // Left bounds check
            if (this.isEqual(this.leaf.transform.position.x, bound.transform.position.x - minDist, 0.5f))
            {
                // A bound at x = 0 is skipped, which lets a top or bottom bound avoid the
                // horizontal push.
                if (bound.transform.position.x != 0)
                {
                    // Example: bound x = 8, bounce 2 and deltaTime 0.02 add -0.32 to x velocity,
                    // pushing a leaf on the right back toward the left.
                    this.leaf.GetComponent<Rigidbody2D>().velocity += new Vector2(
                                                                        bound.transform.position.x, 0) * Time.deltaTime * bounce * -1;
                }
            }

            // right bounds check
            else
            if (this.isEqual(this.leaf.transform.position.x, bound.transform.position.x + minDist, 0.5f))
            {
                if (bound.transform.position.x != 0)
                {
                    this.leaf.GetComponent<Rigidbody2D>().velocity += new Vector2(
                                                                        bound.transform.position.x, 0) * Time.deltaTime * bounce * -1;
                }
            }

            //up bounds check
            if(this.isEqual(this.leaf.transform.position.y, bound.transform.position.y - minDist, 0.5f))
            {
                if(bound.transform.position.y != 0)
                {
                    this.leaf.GetComponent<Rigidbody2D>().velocity += new Vector2(0, 
                                                                        bound.transform.position.y) * Time.deltaTime * bounce * -1;
                }                
            }

            // down bounds check
            else
            if (this.isEqual(this.leaf.transform.position.y, bound.transform.position.y + minDist, 0.5f))
            {
                if (bound.transform.position.y != 0)
                {
                    this.leaf.GetComponent<Rigidbody2D>().velocity += new Vector2(0,
                                                                        bound.transform.position.y) * Time.deltaTime * bounce * -1;
                }
            }
        }
    }
}
