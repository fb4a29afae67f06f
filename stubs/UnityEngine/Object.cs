// A stand-in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>A destroyed object equals null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>Clones the whole hierarchy into the loaded scene and wakes the clone at once.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // A null original gives a NullReferenceException here when the cast result is
            // dereferenced, where Unity throws an ArgumentException saying the object to
            // instantiate is null.
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasDetached = Engine.detached, wasDeferring = Engine.deferAwake;
            Engine.detached = Engine.deferAwake = true;
            GameObject copy = CopyTree(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c)
                {
                    Engine.CopyFields(c, (Component)pair.Value, map);
                }
            }
            Engine.detached = wasDetached;
            Engine.deferAwake = wasDeferring;
            copy.name = source.name + "(Clone)";
            if (!wasDetached)
            {
                Engine.roots.Add(copy.transform);
            }
            if (!wasDeferring)
            {
                Engine.Awaken(copy);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        /// <summary>Marks the object to be destroyed at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !Engine.doomed.Contains(o))
            {
                Engine.doomed.Add(o);
            }
        }

        /// <summary>The first component of type T on an active object of the loaded scene.</summary>
        public static T FindObjectOfType<T>() where T : Object => Engine.SceneComponents().OfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneComponents().OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        /// <summary>A game object with a RectTransform in place of its Transform when that type is named.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            if (!Engine.detached)
            {
                Engine.roots.Add(transform);
            }
            foreach (Type t in types.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(t);
            }
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value && !Engine.deferAwake)
            {
                Engine.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the components named by RequireComponent first, then wakes the new one if the object is live.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(need.type.IsInstanceOfType))
                {
                    AddComponent(need.type);
                }
            }
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (!Engine.deferAwake && c is MonoBehaviour)
            {
                Engine.Awaken(this);
            }
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field here, so switching it calls nothing. In Unity it is a property,
        /// and setting it runs OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        /// <summary>Runs the named IEnumerator method of this behaviour as a coroutine, up to its first yield.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName);
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            Coroutine c = StartCoroutine((IEnumerator)method.Invoke(this, args));
            c.method = methodName;
            return c;
        }

        /// <summary>Stops every coroutine of this behaviour started by that method name.</summary>
        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(c => c.owner == this && c.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // This starts the routine even when the owner's game object is inactive or the
            // behaviour is disabled. Unity refuses to start a coroutine on an inactive game object
            // and logs an error instead.
            Coroutine c = new Coroutine { owner = this, routine = routine };
            if (Engine.Step(c))
            {
                Engine.routines.Add(c);
            }
            return c;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal int readyFrame;
        internal double wakeAt;
        internal bool endOfFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        /// <summary>The prefab the host registered under this path, or null.</summary>
        public static T Load<T>(string path) where T : Object => prefabs.TryGetValue(path, out Object o) ? o as T : null;
    }
}
