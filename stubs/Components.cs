// Stand-in for the Unity engine's built-in components (UnityEngine). Physics keeps what is set on
// it and raycasts against box colliders, with no simulation; the rest only record their state, as
// nothing is drawn or heard here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1;
        /// <summary>
        /// Adds force / mass to velocity at once, which is the effect Unity gives
        /// ForceMode.Impulse; Unity's default mode spreads the force over the physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass;
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            var d = transform.position - position;
            if (d.magnitude < radius) velocity += d.normalized * force * (1 - d.magnitude / radius) / mass;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public virtual Vector3 ClosestPoint(Vector3 p) => transform.position;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal Vector3 Min => transform.position + center - Vector3.Scale(size, Abs(transform.lossyScale)) / 2;
        internal Vector3 Max => transform.position + center + Vector3.Scale(size, Abs(transform.lossyScale)) / 2;
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        public override Vector3 ClosestPoint(Vector3 p) => new Vector3(
            Math.Clamp(p.x, Min.x, Max.x), Math.Clamp(p.y, Min.y, Max.y), Math.Clamp(p.z, Min.z, Max.z));
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public float height = 2;
        public float radius = 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 impulse => relativeVelocity * (collider.GetComponent<Rigidbody>()?.mass ?? 1);
        internal Collision(Collider other, Vector3 relativeVelocity, Vector3 point)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { new ContactPoint { point = point } };
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

        // Boxes are axis-aligned; a ray that starts inside a box does not hit it, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            var dir = direction.normalized;
            float best = maxDistance;
            // Only enabled box colliders are tested, and their rotation is ignored; Unity's
            // raycast also hits sphere, capsule and other colliders.
            foreach (var box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled && (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                float near = 0, far = float.PositiveInfinity;
                Vector3 min = box.Min, max = box.Max;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                bool inside = origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z;
                if (!miss && !inside && near <= best)
                {
                    best = near;
                    hit = new RaycastHit { collider = box, point = origin + dir * near, distance = near };
                }
            }
            return hit.collider != null;
        }
    }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Only these built-in names resolve, so any layer a project defines gives -1, whereas
        /// Unity looks the name up in the project's layer settings.
        /// </summary>
        public static int NameToLayer(string name) => Array.IndexOf(builtIn, name);
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored, and parameters lists only the names set here. In Unity the
        /// parameters come from the controller, and an unknown name is not added.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
        public AnimatorControllerParameter[] parameters =>
            bools.Keys.Select(k => new AnimatorControllerParameter { name = k }).ToArray();
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public List<string> clips = new List<string>();
        public string playing;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState State(string name)
        {
            if (!clips.Contains(name)) clips.Add(name);
            return states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
        }
        /// <summary>
        /// Any name becomes a clip and Play always returns true; Unity returns false for a clip the
        /// component lacks.
        /// </summary>
        public bool Play(string name) { State(name); playing = name; return true; }
        public void CrossFade(string name) => Play(name);
        public bool IsPlaying(string name) => playing == name;
        public IEnumerator GetEnumerator() => clips.Select(State).ToList().GetEnumerator();
    }

    public class AudioSource : Behaviour
    {
        public int timesPlayed;
        public void Play() => timesPlayed++;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public float time;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Simulate(float t) => time = t;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public float farClipPlane = 1000;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public static class RenderSettings
    {
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f);
        public static float ambientIntensity = 1;
    }

    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { name = "Texture2D " + width + "x" + height; }
    }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material shared;
        public Material material { get => shared ??= new Material { name = name }; set => shared = value; }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class GUITexture : Behaviour
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class TerrainData : Object { }
    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }
}
