// Stand-in for the Unity engine: the built-in components that the game's scripts use. They hold what
// is set and return it; colliders give boxes for the trigger pass, the Animator keeps parameters and
// stands in for clip events, the particle system lives for a short while.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// A shader name that no shader has still gives a new Shader here, unlike Unity's
        /// Shader.Find, which returns null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source?.shader; color = source?.color ?? Color.white; }
        /// <summary>
        /// Only "_Color" is stored; any other property name is ignored, unlike Unity, which sets
        /// the named property on the material.
        /// </summary>
        public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        [NonSerialized] Material instance;
        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material { get => instance ??= new Material(sharedMaterial); set => instance = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] points) => positions = (Vector3[])points.Clone();
    }

    public class TextMesh : Component { public string text = ""; }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        /// <summary>Seconds that the system stays alive after it first wakes.</summary>
        public float lifetime = 1f;
        [NonSerialized] double born;
        internal override void Awaken() => born = Time.timeAsDouble;
        /// <summary>
        /// Aliveness here depends only on the time since the component woke compared with lifetime.
        /// Unity's IsAlive depends on whether the system is still emitting or has live particles.
        /// </summary>
        public bool IsAlive() => Time.timeAsDouble - born < lifetime;
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class Light : Behaviour { public Color color = Color.white; }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// The camera's enabled flag is not checked here, unlike Unity, which returns the first
        /// enabled Camera tagged MainCamera.
        /// </summary>
        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        [NonSerialized] bool playing, paused;
        [NonSerialized] public AudioClip lastOneShot;
        public bool isPlaying => playing && !paused;
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        /// <summary>
        /// This only records the clip in lastOneShot, and nothing plays, unlike Unity, which plays
        /// the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;
    }

    public class Rigidbody : Component { }
    public class ConstantForce : Component { public Vector3 force; }

    /// <summary>A box in world space: centre, three unit axes and the half size along each.</summary>
    public struct OrientedBox
    {
        public Vector3 center;
        public Vector3[] axes;
        public Vector3 half;

        float Radius(Vector3 axis) =>
            Math.Abs(Vector3.Dot(axes[0], axis)) * half.x + Math.Abs(Vector3.Dot(axes[1], axis)) * half.y + Math.Abs(Vector3.Dot(axes[2], axis)) * half.z;

        /// <summary>Separating-axis test over the 15 axes of two boxes; touching faces do not count.</summary>
        public bool Intersects(OrientedBox o)
        {
            var tests = new List<Vector3>(axes.Concat(o.axes));
            foreach (Vector3 a in axes)
                foreach (Vector3 b in o.axes)
                {
                    Vector3 c = Vector3.Cross(a, b);
                    if (c.magnitude > 1e-4f) tests.Add(c.normalized);
                }
            Vector3 d = o.center - center;
            foreach (Vector3 axis in tests)
                if (Math.Abs(Vector3.Dot(d, axis)) >= Radius(axis) + o.Radius(axis) - 1e-4f) return false;
            return true;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal abstract OrientedBox Bounds();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override OrientedBox Bounds()
        {
            Quaternion r = transform.rotation;
            return new OrientedBox
            {
                center = transform.TransformPoint(center),
                axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
                half = Vector3.Scale(transform.lossyScale, size) / 2f
            };
        }
    }

    public class PolygonCollider2D : Component
    {
        public Vector2[] points = new Vector2[0];
        /// <summary>
        /// The index is ignored, and the path replaces all points, unlike Unity, which sets only
        /// the path at that index.
        /// </summary>
        public void SetPath(int index, Vector2[] path) => points = (Vector2[])path.Clone();

        /// <summary>Whether the point, taken relative to this object's position, lies inside the polygon.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            // Only the object's position is taken off the point, and its rotation and scale are
            // ignored, unlike Unity, which tests against the collider in world space.
            Vector2 p = point - (Vector2)transform.position;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }
    }

    /// <summary>Stands in for a clip event: when parameter turns to value (or fires, for a trigger), method
    /// is sent to the Animator's object, or to the object tagged receiverTag. An empty parameter means
    /// the first frame the Animator plays.</summary>
    public class AnimatorEvent
    {
        public string parameter;
        public bool value = true;
        public string method;
        public string receiverTag;
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        [NonSerialized] Dictionary<string, bool> parameters;
        [NonSerialized] internal bool entered;
        public List<AnimatorEvent> events = new List<AnimatorEvent>();
        public float speed = 1f;
        public bool applyRootMotion;

        Dictionary<string, bool> Params => parameters ??= new Dictionary<string, bool>();

        public static int StringToHash(string name)
        {
            int hash = name.Aggregate(17, (h, ch) => h * 31 + ch);
            names[hash] = name;
            return hash;
        }

        public void SetBool(string name, bool value)
        {
            bool changed = !Params.TryGetValue(name, out bool old) || old != value;
            Params[name] = value;
            if (changed) Fire(name, value);
        }
        /// <summary>
        /// An id that StringToHash never produced throws KeyNotFoundException here. Unity only logs
        /// a warning for an unknown parameter.
        /// </summary>
        public void SetBool(int id, bool value) => SetBool(names[id], value);
        public bool GetBool(string name) => Params.TryGetValue(name, out bool v) && v;
        public bool GetBool(int id) => GetBool(names[id]);
        public void SetTrigger(string name) { Params[name] = true; Fire(name, true); }

        internal void Fire(string parameter, bool value)
        {
            if (!enabled || !go.live || !go.activeInHierarchy) return;
            foreach (AnimatorEvent e in events.Where(e => e.parameter == parameter && e.value == value).ToList())
                (e.receiverTag == null ? go : GameObject.FindWithTag(e.receiverTag))?.SendMessage(e.method);
        }
    }
}
