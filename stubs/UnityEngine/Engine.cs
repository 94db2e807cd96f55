// Stand-in for the engine side of Unity: simulated frames and time, the lifecycle calls (Start,
// Update, FixedUpdate), Invoke, coroutines, Destroy, scene loading through the builders that the
// start registers, and the mouse messages. Unity is not on these machines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale = 1;
    }

    public static class Input
    {
        /// <summary>Set by the start as it moves the mouse.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            /// <summary>The scene is swapped at the end of the frame.</summary>
            public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        }
    }

    public static class Engine
    {
        public const float FrameTime = 1 / 60f;
        internal static List<GameObject> Roots = new List<GameObject>();
        internal static string pendingScene;
        internal static HashSet<Graphic> dirty = new HashSet<Graphic>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Object> doomed = new List<Object>();
        static List<IEnumerator> routines = new List<IEnumerator>();
        static List<Invocation> invocations = new List<Invocation>();
        static float fixedTime;

        class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due, Rate;
        }

        /// <summary>The builder stands for the scene file: it makes the scene's objects.</summary>
        public static void Register(string scene, Action build) => builders[scene] = build;

        /// <summary>Forgets every object, call and coroutine and sets the clock back to 0.</summary>
        public static void Reset()
        {
            Roots.Clear();
            dirty.Clear();
            doomed.Clear();
            routines.Clear();
            invocations.Clear();
            pendingScene = null;
            Time.time = fixedTime = 0;
            Time.timeScale = 1;
        }

        /// <summary>Takes the object out of the scene: it becomes a prefab, which gets no calls.</summary>
        public static GameObject Prefab(GameObject go)
        {
            Roots.Remove(go);
            return go;
        }

        /// <summary>Active objects of the loaded scene, parents before children.</summary>
        public static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<Transform>(Roots.ToList().Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeSelf || t.gameObject.destroyed) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        /// <summary>Sends a message such as OnMouseDown to the scripts of the object.</summary>
        public static void Message(GameObject go, string message)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.isActiveAndEnabled) Send(b, message);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        /// <summary>One frame; input, such as a click, is handled after the fixed steps and before
        /// Update, as Unity does.</summary>
        public static void Frame(Action input = null)
        {
            var waiting = routines.ToList();
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Send(b, "Start");
            }
            float frameDelta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                Each(live, "FixedUpdate");
            }
            Time.deltaTime = frameDelta;
            input?.Invoke();
            Each(live, "Update");
            foreach (var call in invocations.ToList())
            {
                if (call.Owner.destroyed) invocations.Remove(call);
                else if (Time.time >= call.Due)
                {
                    if (call.Rate < 0) invocations.Remove(call);
                    else call.Due += call.Rate;
                    Send(call.Owner, call.Method);
                }
            }
            foreach (var routine in waiting) Step(routine);
            EndOfFrame();
        }

        static void Each(List<MonoBehaviour> live, string message)
        {
            foreach (var b in live)
            {
                if (b.started && b.isActiveAndEnabled) Send(b, message);
            }
        }

        static void EndOfFrame()
        {
            foreach (var g in dirty.ToList())
            {
                if (g.gameObject.activeInHierarchy) g.Rebuild();
            }
            dirty.Clear();
            foreach (var obj in doomed)
            {
                if (obj is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else if (obj is GameObject go && !go.destroyed)
                {
                    go.transform.SetParent(null, false);
                    Roots.Remove(go);
                    Doom(go);
                }
            }
            doomed.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Roots.ToList().ForEach(Doom);
                Roots.Clear();
                builders[scene]();
            }
        }

        static void Doom(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(t => Doom(t.gameObject));
        }

        internal static void Destroy(Object obj) => doomed.Add(obj);

        /// <summary>Runs to the first yield now; a WWW yielded is waited on until it is done. A
        /// coroutine runs to its end even when its scene is unloaded, so that posts are sent.</summary>
        internal static void StartCoroutine(IEnumerator routine)
        {
            routines.Add(routine);
            Step(routine);
        }

        static void Step(IEnumerator routine)
        {
            if (!routine.MoveNext()) routines.Remove(routine);
            else if (routine.Current is WWW www) www.Wait();
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate) =>
            invocations.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });

        static void Send(object target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            try
            {
                m?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Copies the fields that Unity serialises: the stand-in's own state, and a
        /// script's public fields, with references into the copied tree pointed at the copies.</summary>
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || t.Assembly == typeof(Object).Assembly))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is not Array array) return value;
            var made = (Array)array.Clone();
            if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
            {
                for (int i = 0; i < array.Length; i++) made.SetValue(Remap(array.GetValue(i), map), i);
            }
            return made;
        }
    }
}
