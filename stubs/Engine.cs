// Stand-in for the Unity player loop: scene roots, Awake/Start/Update, Invoke, coroutines, triggers, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Stubs
{
    public static class Engine
    {
        internal class Timed
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        public static List<GameObject> roots = new List<GameObject>();
        internal static List<Timed> invokes = new List<Timed>();
        internal static List<Coroutine> waiting = new List<Coroutine>();
        internal static List<UnityEngine.Object> pendingDestroy = new List<UnityEngine.Object>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static float time;
        static bool loading;

        public static float Time { get { return time; } }

        /// <summary>Drops the scene and everything that lived in it, as a new start of the program.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject g in AllObjects()) Kill(g);
            roots.Clear();
            invokes.Clear();
            waiting.Clear();
            pendingDestroy.Clear();
            touching.Clear();
            time = 0;
            loading = true;
            UnityEngine.Random.source = new System.Random(1);
            UnityEngine.Time.captureFramerate = 0;
            Application.persistentDataPath = dataPath;
            System.IO.Directory.CreateDirectory(dataPath);
            PlayerPrefs.Open();
            Resources.Clear();
            Input.Clear();
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        /// <summary>Ends the scene load: every active object gets its Awake.</summary>
        public static void Loaded()
        {
            loading = false;
            foreach (GameObject g in roots.ToArray()) if (g.activeInHierarchy) Awaken(g);
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject g in roots.ToArray())
            {
                foreach (GameObject c in Tree(g)) yield return c;
            }
        }

        public static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform t in g.transform.children.ToArray())
            {
                foreach (GameObject c in Tree(t.gameObject)) yield return c;
            }
        }

        internal static void Awaken(GameObject g)
        {
            if (loading) return;
            foreach (GameObject o in Tree(g))
            {
                if (!o.activeInHierarchy) continue;
                foreach (Component c in o.components.ToArray())
                {
                    if (c is MonoBehaviour m && !m.awoken && !m.destroyed)
                    {
                        m.awoken = true;
                        Call(m, "Awake");
                    }
                }
            }
        }

        static MethodInfo Find(Type t, string name, int args)
        {
            for (; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == args) return m;
                }
            }
            return null;
        }

        static bool Call(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Fault(e.InnerException);
            }
            return true;
        }

        internal static bool Send(GameObject g, string name, object[] args)
        {
            bool any = false;
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) any |= Call(c, name, args);
            }
            return any;
        }

        /// <summary>Calls a scene-wired method with its stored arguments, or else with the event's own.</summary>
        internal static void CallPersistent(UnityEngine.Object target, string method, object[] args, object[] dynamicArgs)
        {
            if (target == null) return;
            if (!Call(target, method, args) && !Call(target, method, dynamicArgs)) Debug.LogError("missing method " + method);
        }

        static bool Alive(MonoBehaviour m)
        {
            return !m.destroyed && (m.gameObject is null || m.gameObject.activeInHierarchy);
        }

        // As in Unity, a script's exception is logged and the frame goes on.
        static void Fault(Exception e)
        {
            Debug.LogError(e);
            Console.Error.WriteLine(e);
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Fault(e);
                return;
            }
            object y = c.routine.Current;
            c.endOfFrame = y is WaitForEndOfFrame;
            // Any yielded value other than WaitForSeconds or WaitForEndOfFrame, including a nested
            // coroutine, resumes on the next frame here, whereas Unity waits until a yielded
            // coroutine has finished.
            c.wake = y is WaitForSeconds w ? time + w.seconds : c.endOfFrame ? time : time + 0.001f;
            waiting.Add(c);
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            time += UnityEngine.Time.deltaTime;
            Input.NextFrame();
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour m && m.enabled && !m.destroyed) live.Add(m);
                }
            }
            foreach (MonoBehaviour m in live)
            {
                if (!m.started && Alive(m))
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            foreach (MonoBehaviour m in live)
            {
                if (Alive(m) && m.enabled) Call(m, "Update");
            }
            Triggers();
            foreach (Timed t in invokes.ToArray())
            {
                if (t.due > time + 1e-4f) continue;
                invokes.Remove(t);
                if (t.owner.destroyed) continue;
                if (!Call(t.owner, t.method))
                {
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                }
            }
            Resume(false);
            Resume(true);
            foreach (UnityEngine.Object o in pendingDestroy.ToArray()) Kill(o);
            pendingDestroy.Clear();
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in waiting.ToArray())
            {
                if (c.endOfFrame != endOfFrame || c.wake > time + 1e-4f) continue;
                waiting.Remove(c);
                if (Alive(c.owner)) Step(c);
            }
        }

        /// <summary>
        /// Only sphere colliders are checked, by the distance between transform positions against
        /// the summed radii, with no Rigidbody needed, and only OnTriggerEnter is sent. Unity also
        /// needs a Rigidbody on one side and sends OnTriggerStay and OnTriggerExit.
        /// </summary>
        static void Triggers()
        {
            List<SphereCollider> all = new List<SphereCollider>();
            foreach (GameObject g in AllObjects())
            {
                SphereCollider s = g.activeInHierarchy ? g.GetComponent<SphereCollider>() : null;
                if (s != null) all.Add(s);
            }
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    bool near = (a.transform.position - b.transform.position).magnitude < a.radius + b.radius;
                    if (!(a.isTrigger || b.isTrigger) || !near)
                    {
                        touching.Remove((a, b));
                        continue;
                    }
                    if (!touching.Add((a, b))) continue;
                    Send(a.gameObject, "OnTriggerEnter", new object[] { b });
                    Send(b.gameObject, "OnTriggerEnter", new object[] { a });
                }
            }
        }

        /// <summary>
        /// Only flags the objects and detaches them; no OnDestroy is sent, which Unity sends to the
        /// scripts of destroyed objects.
        /// </summary>
        static void Kill(UnityEngine.Object o)
        {
            if (o is GameObject g)
            {
                foreach (GameObject c in Tree(g))
                {
                    c.destroyed = true;
                    foreach (Component k in c.components) k.destroyed = true;
                }
                g.transform.parent = null;
                roots.Remove(g);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Instantiate: copies the whole hierarchy; references inside it point at the copies.</summary>
        internal static UnityEngine.Object Clone(UnityEngine.Object original, Transform parent)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            if (parent is not null) copy.transform.parent = parent;
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component from) Fields(from, (Component)pair.Value, map);
            }
            if (copy.activeInHierarchy) Awaken(copy);
            return original is GameObject ? copy : (UnityEngine.Object)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            bool was = loading;
            loading = true;
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            loading = was;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform t in source.transform.children)
            {
                Copy(t.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        static void Fields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field not marked NonSerialized is copied, private ones
                    // without SerializeField included, whereas Unity leaves those at their initial
                    // values in the copy.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object copy)) return copy;
            if (value is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList l && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object o in l) n.Add(Remap(o, map));
                return n;
            }
            if (value is UnityEngine.Events.UnityEventBase e) return e.Copy(map);
            // Any other object, such as an instance of a plain class, is shared with the original,
            // whereas Unity gives the copy its own instance of a serializable class.
            return value;
        }
    }
}
