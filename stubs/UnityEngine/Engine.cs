// Stand-in for the Unity engine: the player loop (Awake, OnEnable, Start, Update, coroutines,
// LateUpdate, OnDisable, OnDestroy), Instantiate's cloning and the end-of-frame destroys and
// scene loads. The public members are the host's side: what a Unity player does for a game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> Roots = new List<GameObject>();
        internal static List<Coroutine> Coroutines = new List<Coroutine>();
        internal static bool BuildingAssets;
        internal static string ActiveSceneName = "";
        internal static int FrameCount;

        private static List<Object> destroyQueue = new List<Object>();
        private static List<Component> pendingAwake;
        private static string pendingScene;
        private static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        private static Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static List<string> log = new List<string>();

        /// <summary>Set when the game calls Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static string ActiveScene
        {
            get { return ActiveSceneName; }
        }

        public static IEnumerable<string> SceneNames
        {
            get { return scenes.Keys; }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterResource(string path, Object asset)
        {
            Resources[path] = asset;
        }

        /// <summary>Builds a prefab: objects made inside are assets, never awake, never updated.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool before = BuildingAssets;
            BuildingAssets = true;
            try
            {
                return build();
            }
            finally
            {
                BuildingAssets = before;
            }
        }

        public static IEnumerable<GameObject> RootObjects
        {
            get { return Roots.ToArray(); }
        }

        /// <summary>The log lines written since the last call.</summary>
        public static List<string> TakeLog()
        {
            List<string> lines = log;
            log = new List<string>();
            return lines;
        }

        internal static void Log(string line)
        {
            log.Add(line);
        }

        /// <summary>Destroys every object and forgets time, input and log; registrations stay.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots.ToArray())
            {
                DestroyNow(root);
            }
            Roots.Clear();
            Coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            pendingAwake = null;
            Time.ResetClock();
            Input.Clear();
            Physics2D.Clear();
            QuitRequested = false;
            log.Clear();
        }

        /// <summary>Unloads every object and builds the named scene at once.</summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                throw new ArgumentException("Scene '" + name + "' is not registered");
            }
            foreach (GameObject root in Roots.ToArray())
            {
                if (root.sceneName != "DontDestroyOnLoad")
                {
                    DestroyNow(root);
                }
            }
            ActiveSceneName = name;
            List<Component> outer = pendingAwake;
            pendingAwake = new List<Component>();
            try
            {
                build();
            }
            finally
            {
                List<Component> toAwake = pendingAwake;
                pendingAwake = outer;
                foreach (Component c in toAwake)
                {
                    if (!c.destroyed && c.gameObject.activeInHierarchy)
                    {
                        Awaken(c);
                    }
                }
            }
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
        }

        /// <summary>Runs one frame of the player loop with the given unscaled time step.</summary>
        public static void RunFrame(float unscaledDeltaTime)
        {
            FrameCount++;
            Time.Advance(unscaledDeltaTime);

            // Physics2D.Step runs exactly once per frame here, and no behaviour is ever sent
            // FixedUpdate. Unity differs: it calls FixedUpdate and steps physics on its fixed
            // timestep, which can happen zero or more times in one frame.
            Physics2D.Step();

            List<Behaviour> live = LiveBehaviours();
            foreach (Behaviour b in live)
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in live)
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.Ready())
                {
                    co.Step();
                }
            }
            foreach (Behaviour b in live)
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Send(b, "LateUpdate");
                }
            }
            Input.EndFrame();

            while (destroyQueue.Count > 0)
            {
                Object[] queued = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queued)
                {
                    DestroyNow(o);
                }
            }

            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadScene(next);
            }
        }

        private static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject root in Roots.ToArray())
            {
                Collect(root.transform, list);
            }
            return list;
        }

        private static void Collect(Transform t, List<Behaviour> list)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            foreach (Component c in t.gameObject.components)
            {
                if (c is MonoBehaviour b)
                {
                    list.Add(b);
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                Collect(child, list);
            }
        }

        /// <summary>Calls a message method found by name, public or private, most-derived first.</summary>
        internal static object Send(Component target, string message, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            Dictionary<string, MethodInfo> byName;
            if (!messageCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                messageCache[type] = byName;
            }
            string key = message + "/" + argCount;
            MethodInfo found;
            if (byName.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == argCount && !m.IsGenericMethod)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            byName[key] = found;
            return found;
        }

        internal static void Awaken(Component c)
        {
            if (pendingAwake != null)
            {
                pendingAwake.Add(c);
                return;
            }
            Behaviour b = c as Behaviour;
            if (b == null || b.destroyed)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                Send(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && !b.awoken)
                {
                    Awaken(c);
                }
                else if (c is Behaviour e && e.enabled)
                {
                    Send(e, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.awoken && b.enabled)
                {
                    Send(b, "OnDisable");
                }
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.destroyQueued)
            {
                return;
            }
            obj.destroyQueued = true;
            destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                Transform parent = go.transform.parentTransform;
                if (parent != null)
                {
                    parent.children.Remove(go.transform);
                }
                Roots.Remove(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.awoken && b.enabled && c.gameObject.activeInHierarchy)
                {
                    Send(b, "OnDisable");
                }
                if (b != null && b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                }
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return original.ShallowCopy();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            }
            clone.name = source.name + "(Clone)";
            if (parent != null)
            {
                Roots.Remove(clone);
                clone.transform.parentTransform = parent;
                parent.children.Add(clone.transform);
            }
            if (clone.activeInHierarchy)
            {
                AwakenTree(clone);
            }
            return map[original];
        }

        private static void AwakenTree(GameObject go)
        {
            if (!go.activeSelf)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Awaken(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakenTree(child.gameObject);
            }
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject clone = new GameObject(source.name);
            clone.SetActiveSilently(source.activeSelf);
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            foreach (Component c in source.components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component copy;
                if (c is Transform)
                {
                    if (c is RectTransform)
                    {
                        clone.AddComponent(typeof(RectTransform));
                    }
                    copy = clone.transform;
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType());
                    copy.owner = clone;
                    clone.components.Add(copy);
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map, pairs);
                Roots.Remove(childClone);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                && IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsArray)
            {
                return IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(target, CloneValue(f.GetValue(source), map, depth + 1));
                    }
                }
            }
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || depth > 10)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map, depth + 1));
                }
                return copy;
            }
            object result = t.IsValueType ? RuntimeHelpers.GetObjectValue(value)
                : t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, result, t, map, depth);
            return result;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        private Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waiting;
        private float resumeAt;
        private int lastStepFrame = -1;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            Done = true;
            Engine.Coroutines.Remove(this);
            Owner.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (Done || lastStepFrame == Engine.FrameCount)
            {
                return false;
            }
            if (Owner.destroyed || !Owner.gameObject.activeInHierarchy)
            {
                Stop();
                return false;
            }
            if (waiting is Coroutine other)
            {
                return other.Done;
            }
            if (waiting is WaitForSeconds)
            {
                return Time.time >= resumeAt;
            }
            if (waiting is WaitForSecondsRealtime)
            {
                return Time.unscaledTime >= resumeAt;
            }
            return true;
        }

        internal void Step()
        {
            lastStepFrame = Engine.FrameCount;
            waiting = null;
            while (!Done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waiting = current;
                if (current is WaitForSeconds w)
                {
                    resumeAt = Time.time + w.seconds;
                }
                else if (current is WaitForSecondsRealtime r)
                {
                    resumeAt = Time.unscaledTime + r.seconds;
                }
                return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// In Unity, WaitForSecondsRealtime derives from CustomYieldInstruction and so is an
    /// IEnumerator. Here it is a plain class and neither. Coroutine recognises it by its type and
    /// resumes once unscaled time reaches the end of the wait, so it is never pushed as a nested
    /// routine.
    /// </summary>
    public class WaitForSecondsRealtime
    {
        internal float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }
}
