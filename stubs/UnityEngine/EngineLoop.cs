// Stand-in for Unity's player loop: lifecycle messages, frames in simulated time, Invoke, coroutines,
// Destroy, Instantiate, 2D triggers and scene loading through builders that the player registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal bool done;
    }

    public static class EngineLoop
    {
        internal class PendingInvoke
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
        }

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static List<Component> deferred;
        static string pendingScene;

        /// <summary>Lines the game logged (Debug.Log, print), in order.</summary>
        public static readonly List<string> Logs = new List<string>();

        /// <summary>Called with each line the game logs.</summary>
        public static Action<string> OnLog;

        public static bool QuitRequested { get; internal set; }

        public static string ActiveScene { get; private set; } = "";

        /// <summary>Forgets every object, scene, invoke, coroutine, log, input and preference in memory.</summary>
        public static void Reset()
        {
            foreach (var t in roots.ToList())
                MarkDestroyed(t.gameObject);
            roots.Clear();
            invokes.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            scenes.Clear();
            sceneOrder.Clear();
            overlaps.Clear();
            Logs.Clear();
            deferred = null;
            pendingScene = null;
            ActiveScene = "";
            QuitRequested = false;
            Time.time = 0;
            Random.InitState(Environment.TickCount);
            Input.Reset();
            Screen.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
            GUI.Labels.Clear();
        }

        public static void RegisterScene(string name, Action builder)
        {
            if (!scenes.ContainsKey(name))
                sceneOrder.Add(name);
            scenes[name] = builder;
        }

        /// <summary>Runs a builder: Awake and OnEnable of the components it adds wait until it ends,
        /// as Unity sets a scene's fields before it wakes the scene.</summary>
        public static void Build(Action builder)
        {
            if (deferred != null)
            {
                builder();
                return;
            }
            deferred = new List<Component>();
            try
            {
                builder();
            }
            finally
            {
                var list = deferred;
                deferred = null;
                foreach (var c in list)
                    Wake(c);
            }
        }

        /// <summary>Loads a scene now: what SceneManager.LoadScene does at the end of a frame.</summary>
        public static void LoadSceneNow(string name)
        {
            if (!scenes.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded: no builder is registered under that name.");
            // Unloaded objects are only marked destroyed: they get no OnDisable or OnDestroy,
            // which Unity sends when a scene unloads.
            foreach (var t in roots.ToList())
                if (!t.gameObject.dontDestroy)
                {
                    MarkDestroyed(t.gameObject);
                    roots.Remove(t);
                }
            ActiveScene = name;
            Build(scenes[name]);
            // The index is the scene's position in registration order, standing where Unity passes
            // the build index.
            int index = sceneOrder.IndexOf(name);
            foreach (var t in roots.ToList())
                if (t.gameObject.dontDestroy)
                    foreach (var c in t.gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                        Send(c, "OnLevelWasLoaded", index);
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            else
                pendingScene = name;
        }

        /// <summary>Every live GameObject, roots first, depth first, in sibling order.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToList())
                foreach (var go in Walk(r))
                    yield return go;
        }

        static IEnumerable<GameObject> Walk(Transform t)
        {
            if (t.destroyed)
                yield break;
            yield return t.gameObject;
            foreach (var c in t.children.ToList())
                foreach (var go in Walk(c))
                    yield return go;
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            foreach (var go in AllObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (!c.destroyed)
                            yield return c;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return ActiveComponents().OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken).ToList();
        }

        /// <summary>Runs one frame of simulated time.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            GUI.Labels.Clear();
            foreach (var b in Running())
                if (!b.started && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once per frame, with the frame's step; Unity runs it on its
            // own fixed timestep, zero or more times a frame.
            foreach (var b in Running())
                if (Alive(b))
                    Send(b, "FixedUpdate");
            Physics2D.Step(overlaps);
            foreach (var b in Running())
                if (Alive(b) && b.started)
                    Send(b, "Update");
            foreach (var i in invokes.Where(i => i.Time <= Time.time).OrderBy(i => i.Time).ToList())
            {
                invokes.Remove(i);
                if (!i.Target.destroyed)
                    CallByName(i.Target, i.Method);
            }
            foreach (var c in coroutines.ToList())
                Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var b in Running())
                if (Alive(b) && b.started)
                    Send(b, "LateUpdate");
            foreach (var b in Running())
                if (Alive(b) && b.started)
                    Send(b, "OnGUI");
            EndOfFrame();
            Input.EndFrame();
        }

        static bool Alive(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void EndOfFrame()
        {
            foreach (var o in toDestroy.ToList())
                DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj))
                toDestroy.Add(obj);
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent before an object is removed; Unity sends both.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                var t = go.transform;
                if (t.parentRef != null)
                    t.parentRef.children.Remove(t);
                else
                    roots.Remove(t);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.children.ToList())
                MarkDestroyed(child.gameObject);
            foreach (var c in go.components)
                c.destroyed = true;
            go.destroyed = true;
        }

        internal static void Added(Component c)
        {
            if (deferred != null)
                deferred.Add(c);
            else
                Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed || !c.gameObject.activeInHierarchy)
                return;
            c.awoken = true;
            Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed)
                Send(c, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            foreach (var c in go.GetComponentsInChildren<Component>())
            {
                if (deferred != null && !c.awoken)
                {
                    if (!deferred.Contains(c))
                        deferred.Add(c);
                }
                else if (!c.awoken)
                    Wake(c);
                else if (c is Behaviour b && b.enabled)
                    Send(c, "OnEnable");
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (var c in go.GetComponentsInChildren<Behaviour>(true))
                if (c.awoken && c.enabled)
                    Send(c, "OnDisable");
            foreach (var co in coroutines)
                if (co.Owner.gameObject == go || co.Owner.transform.IsChildOf(go.transform))
                    co.done = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name, bool parameterless)
        {
            var key = (type, parameterless ? name + "()" : name);
            if (methods.TryGetValue(key, out var m))
                return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (!parameterless || x.GetParameters().Length == 0));
            return methods[key] = m;
        }

        /// <summary>Sends a message to a component, as Unity's messages: found by name, any access.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            var m = Find(c.GetType(), message, false);
            if (m == null)
                return;
            var p = m.GetParameters();
            Call(c, m, p.Length == 0 ? null : args.Take(p.Length).ToArray());
        }

        internal static void CallByName(MonoBehaviour c, string method)
        {
            var m = Find(c.GetType(), method, true);
            if (m == null)
                Debug.LogError("Trying to Invoke method: " + c.GetType().Name + "." + method + " couldn't be called.");
            else
                Call(c, m, null);
        }

        static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb)
                    StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { Owner = owner };
            c.Stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static bool Ready(object waiting)
        {
            switch (waiting)
            {
                case WaitForSeconds w: return Time.time >= w.until;
                case Coroutine c: return c.done;
                case WWW w: w.Wait(); return true;
                // Null, AsyncOperation and any other value resume the coroutine on the next frame;
                // an AsyncOperation never makes it wait longer, as no operation here takes time.
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            if (c.done)
                return;
            if (c.Owner.destroyed)
            {
                c.done = true;
                return;
            }
            if (c.Waiting != null && !Ready(c.Waiting))
                return;
            c.Waiting = null;
            while (c.Stack.Count > 0)
            {
                bool more;
                try
                {
                    more = c.Stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.Stack.Pop();
                    continue;
                }
                var y = c.Stack.Peek().Current;
                if (y is IEnumerator nested)
                {
                    c.Stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds w)
                    w.until = Time.time + w.seconds;
                // As in Unity, a yielded WWW resumes the coroutine on a later frame, never the same one.
                if (y is WWW www)
                    www.Wait();
                c.Waiting = y;
                return;
            }
            c.done = true;
        }

        // Instantiate: clones the hierarchy, copies serialized fields, points references inside the
        // original hierarchy at their clones, then wakes the clone.
        internal static Object Clone(Object original, Transform parent)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CloneObject(go, map);
            clone.name = go.name + "(Clone)";
            var t = clone.transform;
            roots.Add(t);
            foreach (var pair in map.ToList())
                if (pair.Key is Component oc)
                    CopyFields(oc, (Component)pair.Value, map);
            if (parent != null)
                t.SetParent(parent, false);
            else
                t.position = go.transform.position;
            Build(() =>
            {
                foreach (var c in clone.GetComponentsInChildren<Component>(true))
                    Added(c);
            });
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject go, Dictionary<object, object> map)
        {
            var clone = new GameObject(go.name) { tag = go.tag };
            roots.Remove(clone.transform);
            map[go] = clone;
            map[go.transform] = clone.transform;
            clone.active = go.activeSelf;
            foreach (var c in go.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectRef = clone;
                clone.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in go.transform.children)
            {
                var cc = CloneObject(child.gameObject, map);
                cc.transform.parentRef = clone.transform;
                clone.transform.children.Add(cc.transform);
            }
            return clone;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    if (f.Name.Contains("k__BackingField"))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out var c) ? c : o;
            // Gives the clone a new empty event, so listeners set in the original are not carried
            // over; Unity's Instantiate copies persistent listeners.
            if (value is UnityEngine.Events.UnityEventBase)
                return Activator.CreateInstance(value.GetType());
            if (value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), a.GetType().GetElementType(), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(CopyValue(item, null, map));
                return copy;
            }
            if (value.GetType().IsValueType)
                return value;
            if (value.GetType().GetCustomAttribute<SerializableAttribute>() != null)
            {
                var copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other class without Serializable is shared by the original and the clone; Unity
            // does not serialize such a field, so its clone would keep the field's initial value.
            return value;
        }
    }
}
