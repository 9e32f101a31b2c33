/*
 * Populates a branch with twigs in Awake. Its children mark candidate positions and are then
 * removed. A random number of twig prefabs are placed at distinct positions, rotated outward from
 * the branch sprite's centre with a random offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class TwiggedBranch : MonoBehaviour
{
	[SerializeField]
	private TwigFactory twigFactory;
	[SerializeField]
	private List<Vector3> twigSpawnPositions = null;
	[SerializeField]
	private GameObject[] twigArchetypes;

	private void Awake()
	{
		twigFactory = GameObject.Find("Twig Factory").GetComponent<TwigFactory>();
		twigSpawnPositions = new List<Vector3>();

        for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			twigSpawnPositions.Add(gameObject.transform.GetChild(i).position);
		} 
        // Destroy is deferred to the end of the frame, so childCount stays the same during this
        // loop, and the twigs added below are not among those removed.
        for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			Destroy(gameObject.transform.GetChild(i).gameObject);
		}

        if (twigArchetypes == null)
        {
			Debug.Log("TWIGS ARE NULL");
			return;
        }

		// Integer Range excludes its max: 5 markers give 2 to 4 twigs.
		int AmountOfTwigs = Random.Range(2, twigSpawnPositions.Count);
		for (int i = 0; i < AmountOfTwigs; i++)
		{
			//Choose which twig we're going to clone
			GameObject chosenTwig = twigArchetypes[Random.Range(0, twigArchetypes.Length)];

			//Choose which position on the branch it's going to go on
			int randomIndex = Random.Range(0, twigSpawnPositions.Count);
			Vector3 spawnTwigPosition = twigSpawnPositions[randomIndex];
			// Removing the used position keeps two twigs off the same spot.
			twigSpawnPositions.RemoveAt(randomIndex);

			//Instantiate that twig
			GameObject twig = Instantiate(chosenTwig, spawnTwigPosition, gameObject.transform.rotation, gameObject.transform);

			//Calculate variables
			Vector3 middleBranchPosition = GetComponent<SpriteRenderer>().bounds.center;
			// Outward angle of the spawn point from the sprite centre.
			float angleToRotateFrom = Mathf.Atan2(spawnTwigPosition.y - middleBranchPosition.y, spawnTwigPosition.x - middleBranchPosition.x);
			float angleToRotateFromConvertedToDeg = angleToRotateFrom * Mathf.Rad2Deg;
			float bufferMin = angleToRotateFromConvertedToDeg + twigFactory.TwigRotationBuffer;
			float bufferMax = angleToRotateFromConvertedToDeg * 1.5f;
			float ZeroToOneConvert = (angleToRotateFromConvertedToDeg - bufferMin) / (bufferMax - bufferMin);
			Vector3 startingRotation = new Vector3(0, 0, angleToRotateFromConvertedToDeg);
			// Example: angle 90 and TwigRotationBuffer 10 give bufferMin 100, bufferMax 135 and
			// ZeroToOneConvert about -0.29. The subtraction is then drawn between -0.29 and 100,
			// so the twig ends between about -10 and 90.3 degrees.
			Vector3 rotationsToSubtract = new Vector3(0, 0, Random.Range(bufferMin, ZeroToOneConvert));
			twig.transform.eulerAngles = startingRotation - rotationsToSubtract;
		}
	}
}
