/*
 * Moves an object along direction at speed while the level is being played. At max.y it either
 * destroys the object or, when destroying is false, disables this component so the object stays in
 * place.
 */
using UnityEngine;

public class GoVerticalTill : MonoBehaviour
{
    [SerializeField]
    private Vector3 direction = Vector3.up;
    [SerializeField]
    private Vector3 max = new Vector3(0, 15, 0);
    public float speed = 10f;

    public bool destroying = true;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Looks up the "Level Controller" object by name every frame; movement pauses while no
        // game is running.
        if (!GameObject.Find("Level Controller").GetComponent<LevelController>().isPlayingTheGame)
        {
            return;
        }
        gameObject.transform.position += direction * speed * Time.deltaTime;
        if (gameObject.transform.position.y >= max.y && destroying)
        {
            Destroy(gameObject);
        }
        else if (!destroying)
        {
            if (gameObject.transform.position.y >= max.y)
            {
                enabled = false;
            }
        }
    }
}
