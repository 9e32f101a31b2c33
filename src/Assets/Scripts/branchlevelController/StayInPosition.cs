/*
 * Forces the object's world position to position every frame, overriding other movement.
 */
using UnityEngine;

public class StayInPosition : MonoBehaviour
{
	public Vector3 position = Vector3.zero;
	
	protected void Update()
	{
		gameObject.transform.position = position;
	}
}
