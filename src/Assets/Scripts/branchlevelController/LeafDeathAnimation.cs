using UnityEngine;

public class LeafDeathAnimation : MonoBehaviour
{
	public GameObject[] SpriteObjects;
	public float ExplodeStrength = 50f;

	// Start is called before the first frame update
	void Start()
	{
        // Without frames, the component removes itself.
        if (SpriteObjects == null)
        {
			Debug.Log("DEATH FRAMES ARE NULL");
			Destroy(this);
			return;
        }
		for (int i = 0; i < SpriteObjects.Length; i++)
		{
			// Pieces fly outward, faster the farther they start from the centre. Each one needs a
			// Rigidbody2D and a SpinSlowly.
			SpriteObjects[i].GetComponent<Rigidbody2D>().velocity = (SpriteObjects[i].transform.position - transform.position) * ExplodeStrength * Time.deltaTime;
			SpriteObjects[i].GetComponent<SpinSlowly>().spinSpeed = Random.Range(10f, 30f);
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
