/*
 * Spawns bursts of ambient particles from a prefab below the view at a fixed interval, each with
 * an upward velocity, a random spin, a random size and a random sprite from the art folder named
 * after this GameObject. The speed offsets in Start are applied once, so every particle from one
 * controller moves at the same speed.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public Vector2 randomSizeMin = new Vector2(0, 0);
    public float ParticleSpawnAmount = 3;
    public float ParticleSpawningTime = 1f;
    public float ParticleMovementSpeed = 2f;
    public float ParticleRandomMovementSpeedOffset = 1f;
    public float ParticleRotationSpeed = 5f;
    public float ParticleRandomRotationSpeedOffset = 1f;
    public float YPositionStart = -6f;
    
    Sprite[] particles;
    GameObject leafArchetype;
    private float timer;

    void Awake()
    {
        leafArchetype = Resources.Load("Prefabs/Environmental/Ambient Particle") as GameObject;

        // Sprites come from a folder matching this object's name, so renaming the GameObject
        // changes which art is used.
        particles = Resources.LoadAll<Sprite>("Art/Environment/" + gameObject.name);
    }

    void Start()
    {
        ParticleMovementSpeed += Random.Range(-ParticleRandomMovementSpeedOffset, ParticleRandomMovementSpeedOffset);
        ParticleRotationSpeed += Random.Range(-ParticleRandomRotationSpeedOffset, ParticleRandomRotationSpeedOffset);
    }

    void Update()
    {
        if (timer >= ParticleSpawningTime)
        {
            timer = 0;
            for (int i = 0; i < ParticleSpawnAmount; i++)
            {
                GameObject newParticle = Instantiate(leafArchetype, new Vector3(Random.Range(-10f, 10f), YPositionStart + Random.Range(-1f, 1f), Random.Range(-.5f, .5f)),
                gameObject.transform.rotation);

                newParticle.GetComponent<Rigidbody>().velocity = new Vector3(0, 1, 0) * ParticleMovementSpeed;
                newParticle.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, Random.Range(-1f, 1f) * ParticleRotationSpeed);
                // x and y act as the lower and upper bounds of the random uniform scale.
                float size = Random.Range(randomSizeMin.x, randomSizeMin.y);
                newParticle.transform.localScale = new Vector3(size, size, 1);

                // Scaling by 30 and dividing back maps the random integer to a sprite index; with
                // 3 sprites the value lies in 0..88, and 88 / 30 gives index 2.
                int randomSprite = Random.Range(0, (particles.Length * 30) - 1);
                newParticle.GetComponent<SpriteRenderer>().sprite = particles[randomSprite / 30];
            }
        }

        timer += Time.deltaTime;
    }
}
