/*
 * Moves this object each physics step to the "Main Leaf" object's x and y scaled by
 * LeafFollowIntensity, keeping z at -10.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private GameObject leaf;
    public float LeafFollowIntensity = 0.1f;

    void Awake()
    {
        this.leaf = GameObject.Find("Main Leaf");
    }

    void FixedUpdate()
    {
        // With intensity 0.1, a leaf at (20, 5) puts the camera at (2, 0.5, -10).
        this.gameObject.transform.position = new Vector3(this.leaf.transform.position.x * this.LeafFollowIntensity,
                                                        this.leaf.transform.position.y * this.LeafFollowIntensity,
                                                        -10);
    }
}
