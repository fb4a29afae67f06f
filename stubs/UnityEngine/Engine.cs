// A stand-in for the Unity engine: the frame loop, scene loading and prefab registry that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host program calls in place of the engine's own player loop.</summary>
    public static class Engine
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static bool detached, deferAwake;
        internal static int activeScene = -1;
        static int pendingScene = -1;
        static bool inFrame, inEndOfFrame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Adds a scene to the build order; build makes its objects as a scene file would.</summary>
        public static void AddScene(string name, Action build) => scenes.Add(new KeyValuePair<string, Action>(name, build));

        /// <summary>Builds a prefab outside any scene and registers it for Resources.Load.</summary>
        public static void AddPrefab(string path, Func<GameObject> build)
        {
            detached = deferAwake = true;
            Resources.prefabs[path] = build();
            detached = deferAwake = false;
        }

        /// <summary>The pointer as the next frame sees it: the mouse, or one finger when touch is on.</summary>
        public static void Pointer(Vector3 position, bool pressed, bool touch)
        {
            Input.touchSupported = touch;
            Input.mousePosition = position;
            // With touch on, the mouse button stays up here. By default, Unity also reports a
            // single touch as the left mouse button (Input.simulateMouseWithTouches).
            Input.held = pressed && !touch;
            Input.touches = pressed && touch ? new[] { new Touch { fingerId = 0, position = position } } : new Touch[0];
        }

        /// <summary>Destroys the loaded scene's objects, builds the scene and wakes its active objects.</summary>
        internal static void Load(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene " + index + " couldn't be loaded because it is not in the build order.");
                return;
            }
            if (inFrame)
            {
                pendingScene = index;
                return;
            }
            foreach (Transform t in roots.ToList())
            {
                Kill(t.gameObject);
            }
            roots.Clear();
            doomed.Clear();
            routines.Clear();
            activeScene = index;
            deferAwake = true;
            scenes[index].Value();
            deferAwake = false;
            foreach (Transform t in roots.ToList())
            {
                Awaken(t.gameObject);
            }
        }

        /// <summary>One frame: Start where due, Update, coroutines, destruction, end-of-frame coroutines, then a requested scene load.</summary>
        public static void Frame(float deltaTime)
        {
            inFrame = true;
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            List<MonoBehaviour> live = SceneComponents().OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                if (Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live.Where(b => b.started))
            {
                if (Live(b))
                {
                    // Only Awake, Start and Update are called, plus coroutines. Unlike Unity, this
                    // stub never calls FixedUpdate, LateUpdate, OnEnable, OnDisable or OnDestroy.
                    Call(b, "Update");
                }
            }
            Resume(false);
            Flush();
            inEndOfFrame = true;
            Resume(true);
            inEndOfFrame = false;
            Flush();
            Input.wasHeld = Input.held;
            inFrame = false;
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (c.owner.destroyed || !routines.Contains(c))
                {
                    routines.Remove(c);
                }
                else if (c.endOfFrame == endOfFrame && c.readyFrame <= Time.frameCount && Time.now >= c.wakeAt - 1e-6 && !Step(c))
                {
                    routines.Remove(c);
                }
            }
        }

        /// <summary>Runs a coroutine to its next yield and records when it may go on; false when it has ended.</summary>
        internal static bool Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Report(e, c.owner, "coroutine");
                return false;
            }
            object wait = c.routine.Current;
            c.endOfFrame = wait is WaitForEndOfFrame;
            c.readyFrame = Time.frameCount + (c.endOfFrame && !inEndOfFrame && inFrame ? 0 : 1);
            c.wakeAt = wait is WaitForSeconds w ? Time.now + w.seconds : 0;
            return true;
        }

        static void Flush()
        {
            foreach (Object o in doomed.ToList())
            {
                if (o is GameObject go)
                {
                    Kill(go);
                }
                else if (o is Component c && !(c is Transform))
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            doomed.Clear();
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Kill(child.gameObject);
            }
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.Siblings?.Remove(go.transform);
        }

        /// <summary>Every component on an active object of the loaded scene, depth first.</summary>
        internal static IEnumerable<Component> SceneComponents()
        {
            var found = new List<Component>();
            foreach (Transform t in roots.ToList())
            {
                Collect(t, found);
            }
            return found;
        }

        static void Collect(Transform t, List<Component> found)
        {
            if (t.gameObject.active && !t.destroyed)
            {
                found.AddRange(t.gameObject.components.Where(c => !c.destroyed));
                foreach (Transform child in t.children)
                {
                    Collect(child, found);
                }
            }
        }

        internal static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return roots.Contains(t);
        }

        /// <summary>Calls Awake once on each behaviour of an active object in the scene, and on its children.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy || !InScene(go))
            {
                return;
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, b, name);
            }
        }

        /// <summary>As the engine does, an exception in a script is logged and the game goes on.</summary>
        static void Report(Exception e, MonoBehaviour b, string where)
        {
            Debug.LogError(e.GetType().Name + " in " + b.GetType().Name + "." + where + ": " + e.Message);
        }

        /// <summary>Copies serialized fields, pointing references inside the cloned tree at the clone's own parts.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field not marked NonSerialized is copied, private and
                    // readonly ones included. Unity's Instantiate copies only the fields it
                    // serializes, such as public ones or those marked SerializeField, and leaves
                    // other private fields at their initial values.
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, Map(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    Array newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(Map(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list:
                    IList newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(Map(item, map));
                    }
                    return newList;
                case IDictionary dictionary:
                    IDictionary newDictionary = (IDictionary)Activator.CreateInstance(dictionary.GetType());
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        newDictionary[entry.Key] = Map(entry.Value, map);
                    }
                    return newDictionary;
                default:
                    return value;
            }
        }
    }
}
