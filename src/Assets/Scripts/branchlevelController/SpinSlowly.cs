using UnityEngine;

public class SpinSlowly : MonoBehaviour
{
	public float spinSpeed = 1f;
    // Update is called once per frame
    void Update()
    {
		// spinSpeed is in degrees per second around z.
		gameObject.transform.eulerAngles += new Vector3(0, 0, Time.deltaTime * spinSpeed);
    }
}
