// Stand-in for the Unity engine's built-in components (UnityEngine): sound, renderers, particles,
// line renderer and camera keep their state for the game and the host. No sound is heard and
// nothing is drawn.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioSource : Behaviour
    {
        private bool playing;

        // A disabled source does not play, and disabling one stops it.
        public bool isPlaying { get { return playing && enabled; } }
        public void Play() { playing = enabled && gameObject.activeInHierarchy; }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;

        // There are no meshes or sprites: an object's renderer covers one unit square, scaled.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class SpriteRenderer : Renderer { }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public float startWidth { get; private set; }
        public float endWidth { get; private set; }
        public int positionCount { get { return positions.Length; } }

        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    /// <summary>An orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
    }
}
