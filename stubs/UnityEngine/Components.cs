// A stand-in for the Unity engine: renderers, sound, animation, camera, physics and input. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    /// <summary>A blank placeholder for a picture, known only by its name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>A silent placeholder for a sound, with a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class LineRenderer : Renderer
    {
        [NonSerialized] Vector3[] points = new Vector3[0];

        public int positionCount => points.Length;

        public void SetVertexCount(int count) => Array.Resize(ref points, count);

        public void SetPositions(Vector3[] positions) => Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
    }

    /// <summary>Holds the parameters that scripts set; no animation is played.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public IEnumerable<KeyValuePair<string, object>> Parameters => parameters;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Plays nothing; keeps time so that a clip that does not loop ends after its length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] double startedAt;

        public bool isPlaying => playing && clip != null && (loop || Time.now - startedAt < clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.now;
        }

        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour { }

    public class Canvas : Behaviour { }

    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual float? Hit(Ray ray) => null;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float? Hit(Ray ray)
        {
            Vector3 offset = ray.origin - transform.position;
            // Unity scales a sphere collider's radius by the largest of all three scale axes; this
            // stub looks only at x and y.
            float r = radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
            float b = Vector3.Dot(offset, ray.direction), c = Vector3.Dot(offset, offset) - r * r;
            float d = b * b - c;
            if (d < 0)
            {
                return null;
            }
            float t = -b - (float)Math.Sqrt(d);
            return t >= 0 ? t : c <= 0 ? 0 : (float?)null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>The box as it stands in the world along the axes, ignoring its turn.</summary>
        internal override float? Hit(Ray ray)
        {
            Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f, center = transform.position;
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { center.x - Math.Abs(half.x), center.y - Math.Abs(half.y), center.z - Math.Abs(half.z) };
            float[] hi = { center.x + Math.Abs(half.x), center.y + Math.Abs(half.y), center.z + Math.Abs(half.z) };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-7f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    /// <summary>A corner of a UI mesh.</summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.magnitude > 0 ? direction / direction.magnitude : direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of the loaded scene that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (Collider c in Engine.SceneComponents().OfType<Collider>().Where(c => c.enabled))
            {
                // Here a ray that starts inside a sphere or box meets it at distance 0. Unity's
                // Physics.Raycast does not report a collider the ray starts inside.
                float? t = c.Hit(ray);
                if (t.HasValue && t.Value < best)
                {
                    best = t.Value;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t.Value };
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>An orthographic camera: orthographicSize world units from the middle of the screen to its top.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Unity's Camera.main is the first enabled camera tagged MainCamera; this stub matches the
        /// object name Main Camera instead.
        /// </summary>
        public static Camera main => Engine.SceneComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.name == "Main Camera");

        float PixelsPerUnit => Screen.height / 2f / orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x * PixelsPerUnit, Screen.height / 2f + local.y * PixelsPerUnit, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, (position.y - Screen.height / 2f) / PixelsPerUnit, 0);
            return new Ray(transform.position + transform.rotation * local, transform.rotation * Vector3.forward);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 x 720 here; in Unity these report the real window size.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    /// <summary>The pointer that the host set for this frame; a button counts as down or up for one frame.</summary>
    public static class Input
    {
        internal static bool held, wasHeld;
        internal static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static bool touchSupported { get; internal set; }
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only button 0 is ever down here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
    }
}
