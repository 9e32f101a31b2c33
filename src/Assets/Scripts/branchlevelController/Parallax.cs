/*
 * Each physics step, offsets an object from its start position by a fraction of the leaf's x and
 * y, with the fraction set by the object's depth.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
	public Vector3 startpos;
	public float parallaxAmount = 0.01f;
	public float intensity = 0.1f;
	public Vector3 offset;
	private GameObject leaf;

	void Awake()
	{
		startpos = transform.position;
		// Example: z 10 with parallaxAmount 0.01 gives (1 - 0.1) × 0.01 = 0.009; any inspector
		// value of intensity is overwritten.
		intensity = 1f - (transform.position.z / 100f);
		intensity *= parallaxAmount;
        leaf = GameObject.Find("Main Leaf");
    }

	void FixedUpdate()
	{
		transform.position = new Vector3(leaf.transform.position.x * intensity, leaf.transform.position.y * intensity, 0) + startpos;
	}
}
