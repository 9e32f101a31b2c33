/*
 * Damages the leaf once on contact. The first trigger entry by "Main Leaf" while it is not already
 * hurt marks it hurt, takes one health and pushes it away.
 */
using UnityEngine;

public class HurtOnTrigger : MonoBehaviour
{
    LevelController Controller;

    private void Start()
    {
        if(Controller == null)
        {
            Controller = GameObject.Find("Level Controller").GetComponent<LevelController>();
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Reads the leaf through the level controller rather than from other.
        LeafController LF = Controller.leaf.GetComponent<LeafController>();
        if(other.name == "Main Leaf")
        {
            if(LF.IsLeafHurt == false)
            {
                LF.IsLeafHurt = true;
                LF.LeafHealth--;
                Vector3 dir = other.transform.position - gameObject.transform.position;
                // Velocity is the offset from this object to the leaf, so the push grows with the
                // distance between their centres.
                other.gameObject.GetComponent<Rigidbody2D>().velocity = dir;
            }
        }
    }
}
