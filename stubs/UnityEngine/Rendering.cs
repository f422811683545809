// Stand-in for Unity's rendering, animation, audio and physics types. Nothing is drawn, played or simulated:
// each keeps the state the game sets and reads back. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3 }

    // Unity's built-in layers.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        internal static Texture2D Blank(string name) => new Texture2D(4, 4) { name = name };
        /// <summary>
        /// Always returns an empty array, unlike Unity, which returns the texture's pixels encoded
        /// as PNG.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
        /// <summary>
        /// Does nothing, unlike Unity, which copies pixels from the active render target into the
        /// texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
    }

    public class RenderTexture : Texture
    {
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name, unlike Unity, which returns null when
        /// no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    // Keeps the properties the game sets, by name.
    public class Material : Object
    {
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Texture mainTexture { get; set; }
        public void SetFloat(string n, float v) => _props[n] = v;
        public float GetFloat(string n) => _props.TryGetValue(n, out object v) && v is float f ? f : 0f;
        public void SetColor(string n, Color v) => _props[n] = v;
        public void SetInt(string n, int v) => _props[n] = v;
        public void SetTexture(string n, Texture t) => _props[n] = t;
        public void SetTextureOffset(string n, Vector2 offset) => _props[n + "_ST"] = offset;
    }

    // Per-renderer property values laid over the shared materials, by name.
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public void SetFloat(string n, float v) => _props[n] = v;
        public void SetColor(string n, Color v) => _props[n] = v;
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material((Shader)null);
        /// <summary>
        /// Only one material is kept: the getter gives a one-element array and the setter keeps the
        /// first, unlike Unity, where a renderer holds any number of materials.
        /// </summary>
        public Material[] materials { get => new[] { material }; set => material = value.FirstOrDefault(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        readonly Dictionary<string, object> _block_props = new Dictionary<string, object>();
        public void GetPropertyBlock(MaterialPropertyBlock block) { block._props.Clear(); foreach (var p in _block_props) block._props[p.Key] = p.Value; }
        public void SetPropertyBlock(MaterialPropertyBlock block) { _block_props.Clear(); foreach (var p in block._props) _block_props[p.Key] = p.Value; }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Falls back to any active camera when none is tagged MainCamera, unlike Unity, which then
        /// returns null.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        Matrix4x4? _world_to_camera;
        // Set by scripts (camera shake); reset goes back to the one from the transform (camera looks down -z).
        public Matrix4x4 worldToCameraMatrix
        {
            get => _world_to_camera ?? Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;
            set => _world_to_camera = value;
        }
        public void ResetWorldToCameraMatrix() => _world_to_camera = null;
        // Orthographic mapping around the camera's position.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // Ignores the camera's rotation, projection mode and field of view, and z is the raw z
            // offset, unlike Unity, which projects through the camera's full matrices.
            float unit = Screen.height / (2f * orthographicSize);
            Vector3 d = p - transform.position;
            return new Vector3(Screen.width / 2f + d.x * unit, Screen.height / 2f + d.y * unit, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float unit = Screen.height / (2f * orthographicSize);
            return transform.position + new Vector3((s.x - Screen.width / 2f) / unit, (s.y - Screen.height / 2f) / unit, s.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    // Scene-view icons: drawn by the editor only, never in a player.
    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    // The legacy Animation component: records what is played; a clip ends at once (no clips are loaded).
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public string clipPlaying { get; private set; }
        public bool isPlaying => false;
        public bool Play() => true;
        public bool Play(string animation) { clipPlaying = animation; return true; }
        public void Stop() => clipPlaying = null;
    }

    public class ParticleSystem : Component
    {
    }

    public sealed class AudioClip : Object
    {
    }

    // Silent: keeps the clip, volume and play state the game sets.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, unlike Unity, where it turns false when a
        /// non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }


    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    // Evaluates between keys with Hermite interpolation on the keys' tangents, as Unity does.
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 0;
            while (keys[i + 1].time < time) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time, t = (time - a.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
        public bool OverlapPoint(Vector2 point) { Bounds b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.position + (Vector3)offset, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0)); }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    // No physics engine: a ray hits the active 2D colliders whose box it crosses (sampled along the ray).
    public static class Physics2D
    {
        /// <summary>
        /// Uses 1000 as the default distance, unlike Unity, whose default is infinity.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => RaycastAll(origin, direction, 1000f);
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                for (float s = 0; s <= distance; s += 0.05f)
                {
                    Vector2 p = origin + d * s;
                    if (c.OverlapPoint(p)) { hits.Add(new RaycastHit2D { collider = c, point = p, distance = s }); break; }
                    if (d.sqrMagnitude == 0) break;
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
