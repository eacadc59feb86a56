// Stand-in for the Unity engine's built-in components and assets in the headless build: nothing renders or
// plays; they keep their state (animator parameters, audio clip and isPlaying) and 2D physics moves bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = "";
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.AllSceneObjects().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")); }
        }
        /// <summary>
        /// The default here is 6.4, where a new Unity camera starts at an orthographic size of 5.
        /// </summary>
        public float orthographicSize { get; set; } = 6.4f;
        /// <summary>An orthographic camera at the transform's place: the screen spans 2*orthographicSize units high.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
    }

    /// <summary>Keeps its parameters and the state it was asked to play; no clip runs.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> Triggers = new List<string>();
        /// <summary>
        /// A trigger stays set here and is only added to Triggers; in Unity a transition that uses
        /// a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { Triggers.Add(name); parameters[name] = true; }
        public void SetBool(string name, bool v) { parameters[name] = v; }
        public void SetInteger(string name, int v) { parameters[name] = v; }
    }

    /// <summary>Plays nothing; keeps clip, volume and whether it is playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying stays true until Stop or Pause, because no playback time passes; in Unity
        /// it turns false by itself when a clip that does not loop reaches its end.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        /// <summary>
        /// The empty body plays nothing and leaves isPlaying as it was; Unity plays the clip over
        /// what the source is already playing, scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public int maxParticles { get; set; } = 1000;
    }

    // ---- 2D physics: bodies move by velocity, gravity and drag; the host says when triggers and collisions happen.
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float mass { get; set; } = 1f;
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            angularVelocity += mode == ForceMode2D.Impulse ? torque / mass : torque / mass * Time.fixedDeltaTime;
        }

        internal void Step(float dt)
        {
            if (!simulated || !gameObject.activeInHierarchy) return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                velocity *= 1f / (1f + drag * dt);
                angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            if (bodyType == RigidbodyType2D.Static) return;
            transform.position = transform.position + (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.Rotate(new Vector3(0, 0, angularVelocity * dt));
        }
    }

    public class Collider2D : Behaviour
    {
    }
    public class CircleCollider2D : Collider2D { }

    public class SphereCollider : Behaviour { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.AllSceneObjects().ToList())
                foreach (Rigidbody2D rb in go.components.OfType<Rigidbody2D>().ToList())
                    if (!rb.destroyed) rb.Step(dt);
        }

        static Collider2D ColliderOf(GameObject go)
        {
            return go.GetComponent<Collider2D>() ?? go.AddComponent<CircleCollider2D>();
        }

        /// <summary>The host's `trigger`: the object's collider enters (or exits) the named collider.</summary>
        public static void Trigger(GameObject obj, GameObject other, bool exit)
        {
            string message = exit ? "OnTriggerExit2D" : "OnTriggerEnter2D";
            Collider2D a = ColliderOf(obj), b = ColliderOf(other);
            obj.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (other != obj) other.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>The host's `collide`: the object hits a body with the given tag.</summary>
        public static void Collide(GameObject obj, GameObject other)
        {
            Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
            Collider2D a = ColliderOf(obj), b = ColliderOf(other);
            Vector2 v = rb != null ? rb.velocity : Vector2.zero;
            obj.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a, relativeVelocity = v }, SendMessageOptions.DontRequireReceiver);
            other.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b, relativeVelocity = v }, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Android's Java bridge: nothing to call here, so it only logs the intent it is given. An object
    /// keeps the calls made on it, so an intent shows what was set on it; a constant or a static
    /// call's result stands as its name.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        readonly List<string> calls = new List<string>();
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject " + className + (args.Length > 0 ? " " + string.Join(", ", args) : ""));
        }
        public override string ToString() { return calls.Count == 0 ? className : className + " {" + string.Join("; ", calls) + "}"; }
        public void Call(string method, params object[] args)
        {
            string call = method + "(" + string.Join(", ", args) + ")";
            calls.Add(call);
            Debug.Log("AndroidJava " + className + "." + call);
        }
        /// <summary>
        /// This logs and records the call but always gives default(T), so a Java method's result is
        /// never seen here; on Android Unity calls the Java method and returns what it gives.
        /// </summary>
        public T Call<T>(string method, params object[] args) { Call(method, args); return default(T); }
        public T GetStatic<T>(string field)
        {
            Debug.Log("AndroidJava " + className + "." + field);
            return Named<T>(className + "." + field);
        }
        protected static T Named<T>(string name)
        {
            if (typeof(T) == typeof(string)) return (T)(object)name;
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T CallStatic<T>(string method, params object[] args) { Call(method, args); return Named<T>(className + "." + method + "(" + string.Join(", ", args) + ")"); }
    }
}
