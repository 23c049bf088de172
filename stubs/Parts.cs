// Stand-in for the Unity engine (namespace UnityEngine): colliders, camera, physics queries, sound and
// art. It is not Unity: sounds are only marked as playing, and art is blank named placeholders.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of the given size around its transform.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x) < (size.x + other.size.x) / 2 && Math.Abs(d.y) < (size.y + other.size.y) / 2 && Math.Abs(d.z) < (size.z + other.size.z) / 2;
        }
    }

    /// <summary>A collider whose Move shifts its transform; nothing blocks it.</summary>
    public sealed class CharacterController : Collider
    {
        public void Move(Vector3 motion) { transform.position = transform.position + motion; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest collider in front of the ray's origin along +z, the only way the camera casts.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float fNearest = float.MaxValue;
            foreach (Collider c in Engine.Objects().SelectMany(g => g.components.OfType<Collider>()))
            {
                Vector3 p = c.transform.position;
                float z = p.z - c.size.z / 2;
                if (Math.Abs(ray.origin.x - p.x) <= c.size.x / 2 && Math.Abs(ray.origin.y - p.y) <= c.size.y / 2 && z >= ray.origin.z && z < fNearest)
                {
                    fNearest = z;
                    hit.point = new Vector3(ray.origin.x, ray.origin.y, z);
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }

    /// <summary>Orthographic, looking along +z; orthographicSize is half the visible height.</summary>
    public sealed class Camera : Component
    {
        public float orthographicSize = 1;

        public static Camera main
        {
            get { return Engine.Objects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>From a screen pixel, origin bottom left.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 c = transform.position;
            float x = c.x + (position.x / Screen.width * 2 - 1) * HalfWidth;
            float y = c.y + (position.y / Screen.height * 2 - 1) * orthographicSize;
            return new Ray(new Vector3(x, y, c.z), new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((position.y - c.y) / orthographicSize + 1) / 2 * Screen.height, position.z - c.z);
        }
    }

    /// <summary>Nothing is heard: a source only knows whether it plays and which clip it played last.</summary>
    public sealed class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public AudioClip lastPlayedClip { get; private set; }

        internal override void OnCloned() { isPlaying = false; lastPlayedClip = null; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastPlayedClip = clip; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastPlayedClip = clip; }
    }

    public class Asset : Object
    {
        public Asset(string name) { this.name = name; }
    }

    public sealed class AudioClip : Asset { public AudioClip(string name) : base(name) { } }

    public class Texture : Asset { public Texture(string name) : base(name) { } }

    public sealed class Texture2D : Texture { public Texture2D(string name) : base(name) { } }

    public sealed class GUISkin : Asset { public GUISkin(string name) : base(name) { } }

    public sealed class Material : Asset
    {
        public Texture mainTexture;

        public Material(string name) : base(name) { }
    }

    public sealed class Renderer : Component
    {
        public Material material = new Material("Default");
    }
}
