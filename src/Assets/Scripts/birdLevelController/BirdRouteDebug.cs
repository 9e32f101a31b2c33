/*
 * Draws the cubic Bézier the bird follows as editor gizmos: spheres at t steps of 0.05, plus lines
 * from each end point to its neighbouring control point. Needs four control points assigned.
 */
using UnityEngine;

public class BirdRouteDebug : MonoBehaviour
{
	[SerializeField]
	protected Transform[] controlPoints;
	protected Vector2 gizmosPosition;

	protected void OnDrawGizmos()
	{
		for(float t = 0; t< 1; t += 0.05f)
		{
			gizmosPosition = Mathf.Pow(1 - t, 3) * controlPoints[0].position + 3 * Mathf.Pow(1 - t, 2) * t * controlPoints[1].position + 3 * (1 - t) * Mathf.Pow(t, 2) * controlPoints[2].position + Mathf.Pow(t, 3)*controlPoints[3].position;
			Gizmos.DrawSphere(gizmosPosition, 0.25f);
		}
		Gizmos.DrawLine(controlPoints[0].position, controlPoints[1].position);
		Gizmos.DrawLine(controlPoints[2].position, controlPoints[3].position);
	}
}
