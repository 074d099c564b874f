// Stand-in for the Unity engine's player loop, time, scene loading and object copying: a plain
// replacement, not the engine. Engine.Step is not an engine member; the example calls it once a
// frame, as the engine's own loop would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Engine
    {
        // Length of one frame in unscaled seconds.
        public const float Frame = 0.02f;
        // Every exception a script threw; the engine logs it and carries on.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Func<bool>> tweens = new List<Func<bool>>();
        static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string sceneToLoad;
        static bool building;
        static float fixedOwed;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        public static void AddScene(string name, Action build) => scenes[name] = build;

        internal static void LoadScene(string name) => sceneToLoad = name;

        // Runs one frame: Starts, Updates, the FixedUpdate steps owed, then delayed calls,
        // coroutines, destroys and a queued scene load.
        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = Frame;
            Time.unscaledTime += Frame;
            // Every frame is a fixed 0.02 s here, while Unity measures the real time each frame
            // takes.
            Time.deltaTime = Frame * Time.timeScale;
            Time.time += Time.deltaTime;

            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live.Where(b => !b.started && Runs(b)).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            // Update runs before the FixedUpdate steps here, while Unity runs FixedUpdate first in
            // a frame; this stub also makes no LateUpdate or OnEnable calls.
            foreach (MonoBehaviour b in live)
                if (b.started && Runs(b)) Send(b, "Update");

            fixedOwed += Time.deltaTime;
            while (fixedOwed >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedOwed -= Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Behaviours())
                    if (b.started && Runs(b)) Send(b, "FixedUpdate");
                foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                    body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }

            foreach (Func<bool> tween in tweens.ToList())
                if (!tween()) tweens.Remove(tween);

            foreach (var call in invokes.Where(c => c.at <= Time.time).ToList())
            {
                invokes.Remove(call);
                // Invoking a method the owner lacks does nothing here, while Unity logs an error.
                if (call.owner) Guard(() => Message(call.owner.GetType(), call.method)?.Invoke(call.owner, BindingFlags.DoNotWrapExceptions, null, null, null));
            }

            foreach (Routine r in routines.Where(r => r.frame < Time.frameCount && r.resumeAt <= Time.time).ToList())
            {
                routines.Remove(r);
                if (r.owner && r.owner.gameObject.activeInHierarchy) Resume(r);
            }

            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }

            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject go in all.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
                Build(scenes[name]);
            }
        }

        // Builds objects as a scene load does: Awake runs once all are made, in creation order.
        public static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in all.ToList()) Wake(go);
        }

        // Destroys everything, kept objects too, and sets time and input back to their start.
        public static void Reset()
        {
            foreach (GameObject go in all.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            all.Clear();
            tweens.Clear();
            destroys.Clear();
            invokes.Clear();
            routines.Clear();
            Exceptions.Clear();
            sceneToLoad = null;
            fixedOwed = 0;
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = 0;
            Time.frameCount = 0;
            Input.Clear();
        }

        static List<MonoBehaviour> Behaviours() => all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        internal static void WakeTree(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            Wake(go);
            foreach (Transform child in go.transform.children.ToList()) WakeTree(child.gameObject);
        }

        static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken || b.destroyed) continue;
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(type, name)] = found;
        }

        static void Send(MonoBehaviour b, string name)
        {
            MethodInfo m = Message(b.GetType(), name);
            if (m == null) return;
            Guard(() =>
            {
                object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            });
        }

        internal static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e)
            {
                Exceptions.Add(e);
                Debug.LogError(e);
            }
        }

        internal static void Later(MonoBehaviour owner, string method, float seconds) => invokes.Add((owner, method, Time.time + seconds));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Resume(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        static void Resume(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more) return;
            r.frame = Time.frameCount;
            // Any yield other than WaitForSeconds resumes on the next frame, so a nested coroutine
            // or WaitForEndOfFrame is not waited on as it is in Unity.
            r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            routines.Add(r);
        }

        internal static void Destroy(Object obj, float seconds)
        {
            if (obj) destroys.Add((obj, Time.time + seconds));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) Gone(c);
                go.transform.Attach(null);
                go.destroyed = true;
                all.Remove(go);
            }
            else if (obj is Component c)
            {
                Gone(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Gone(Component c)
        {
            if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
            c.destroyed = true;
        }

        // Instantiate: copies the hierarchy and its serialized fields, then wakes the copy.
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.objName = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            if (parent != null) copy.transform.Attach(parent);
            WakeTree(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        static bool IsStub(Type t) => t.Assembly == typeof(Engine).Assembly;

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                    if (!IsStub(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (Copy(f.GetValue(from), f.FieldType, map, out object value)) f.SetValue(to, value);
                }
        }

        // The engine's serializer: plain values, engine structs, object references (pointed into
        // the copy where they lie in it), lists and arrays of those, and [Serializable] classes.
        static bool Copy(object value, Type type, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (type.IsValueType || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value != null && map.TryGetValue(value, out object mapped)) result = mapped;
                return true;
            }
            Type item = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (item != null)
            {
                var copies = new List<object>();
                foreach (object element in (IEnumerable)value ?? new object[0])
                {
                    if (!Copy(element, item, map, out object c)) return false;
                    copies.Add(c);
                }
                IList list = type.IsArray ? Array.CreateInstance(item, copies.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < copies.Count; i++)
                    if (type.IsArray) list[i] = copies[i]; else list.Add(copies[i]);
                result = list;
                return true;
            }
            if ((type.Attributes & TypeAttributes.Serializable) == 0 || typeof(Delegate).IsAssignableFrom(type)) return false;
            // A null [Serializable] field stays null in the copy, while Unity's serializer gives
            // such a field a new instance.
            if (value == null) return true;
            result = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, result, map);
            return true;
        }
    }
}
