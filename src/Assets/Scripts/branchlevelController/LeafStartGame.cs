/*
 * Starts the level the first time the leaf moves along both axes at once. Frames where either
 * velocity component is about zero are ignored.
 */
using UnityEngine;

public class LeafStartGame : MonoBehaviour
{

	private GameObject levelController;

	private void Awake()
	{
		// Requires a scene object named "Level Controller" carrying a LevelController.
		levelController = GameObject.Find("Level Controller");
    }
    // Update is called once per frame
    void Update()
    {
        if (Mathf.Approximately(gameObject.GetComponent<Rigidbody2D>().velocity.x,0.0f) || Mathf.Approximately(gameObject.GetComponent<Rigidbody2D>().velocity.y, 0.0f))
        {
			return;
        }
		if (!levelController.GetComponent<LevelController>().isPlayingTheGame)
		{
			levelController.GetComponent<LevelController>().StartGame();
		}
	}
}
