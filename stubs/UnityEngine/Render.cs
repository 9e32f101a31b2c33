// Stands in for Unity's rendering and sound: sprites, materials and renderers (nothing is
// drawn), audio sources that play for their clip's length, particle systems and gizmos.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        // Each renderer has a material of its own.
        internal override void Cloned()
        {
            base.Cloned();
            material = new Material { color = material.color };
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        // Placeholder sprites are centred on their object.
        public Bounds bounds
        {
            get { return new Bounds(transform.position); }
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        float playingUntil = -1;

        public AudioClip clip;
        public float pitch = 1;
        float clampedVolume = 1;

        public float volume
        {
            get { return clampedVolume; }
            set { clampedVolume = Mathf.Clamp(value, 0, 1); }
        }

        public bool isPlaying
        {
            get { return clip != null && Time.unscaledTime < playingUntil; }
        }

        public void Play()
        {
            playingUntil = clip == null ? -1 : Time.unscaledTime + clip.length;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    // What was drawn in the frame, for the host to print.
    public static class Gizmos
    {
        public static readonly List<string> drawn = new List<string>();

        public static void DrawSphere(Vector3 center, float radius)
        {
            drawn.Add("sphere " + center);
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            drawn.Add("line " + from + " " + to);
        }
    }
}
