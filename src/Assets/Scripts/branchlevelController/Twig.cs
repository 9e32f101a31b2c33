/*
 * Drives one twig from idle, through a shaking warning, to a fall. It uses the inherited flags
 * telegraph and fall, with TimerUntilNextSpawn as the shake clock and SpawnTime as the warning
 * length. An idle twig that has scrolled above the top of the screen disables itself. A falling
 * twig gets a Rigidbody2D once and is destroyed below y -10.
 */
using UnityEngine;

public class Twig : TwigFactory
{
    private void Update()
    {
        if (transform.position.y >= 0)
        {
            // World y of the top screen edge at depth 10.
            if (transform.position.y >= Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 10)).y)
            {
                if (!fall && !telegraph)
                {
                    enabled = false;
                    return;
                }
            }
        }
        Vector3 p = leaf.transform.position;

        // The warning starts when the leaf is at or below the twig and within
        // TelegraphAboutToFallTime units of it horizontally.
        if (p.y <= transform.position.y && !telegraph && !fall)
        {
            if (transform.position.x <= p.x + TelegraphAboutToFallTime && transform.position.x >= p.x - TelegraphAboutToFallTime)
            {
                telegraph = true;
            }
        }
        else
        {
            if (telegraph && !fall)
            {
                TimerUntilNextSpawn += Time.deltaTime;
                // Sine wobble added to the current angle each frame.
                gameObject.transform.eulerAngles = new Vector3(0, 0, gameObject.transform.eulerAngles.z + (Mathf.Sin(TimerUntilNextSpawn * TelegraphShakeSpeed) * TelegraphShakeIntensity));

                if (TimerUntilNextSpawn >= SpawnTime)
                {
                    telegraph = false;
                    fall = true;
                }
            }
            else
            {
                if (fall && !telegraph)
                {
                    // The parent check makes the detach and spin run only on the first falling
                    // frame.
                    if (gameObject.transform.parent != null)
                    {
                        SetTwigToFall();
                        AddRandomRotation();
                    }
                    if (gameObject.transform.position.y <= -10)
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }
    }

    private void SetTwigToFall()
    {
        gameObject.transform.parent = null;
        gameObject.AddComponent<Rigidbody2D>();
        gameObject.GetComponent<Rigidbody2D>().gravityScale = FallingSpeed;
    }

    private void AddRandomRotation()
    {
        // Integer Range gives 0..99, so the spin direction flips with even odds.
        float r = Random.Range(0, 100);
        if (r >= 50.0f)
        {
            RotationSpeedAfterFalling *= -1;
        }
        gameObject.GetComponent<Rigidbody2D>().angularVelocity += RotationSpeedAfterFalling;
    }
}
