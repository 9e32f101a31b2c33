using UnityEngine;

public class Wind : WindController
{
    public float timeCreated;
    // Start is called before the first frame update
    private void Start()
    {
        timeCreated = Time.fixedTime;
    }

    // Update is called once per frame; it hides WindController's, so a wind takes no swipes itself
    void Update()
    {

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Only objects whose name contains "Main Leaf" are pushed.
        if (!other.name.Contains("Main Leaf"))
        {
            return;
        }
        // Adds WindSpeed per second along the wind's right for every frame the leaf stays inside.
        other.gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2(gameObject.transform.right.x, gameObject.transform.right.y) * WindSpeed * Time.deltaTime;
    }
}
