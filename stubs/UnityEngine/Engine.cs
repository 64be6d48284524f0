// Plain stand-in for the Unity engine's player loop: the one scene, the component lifecycle, end-of-frame
// destroys and level loads, coroutines and invokes on frame time. The host (the start, the tests) creates
// the objects, wires their fields, sends clicks and runs frames through this class.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Tuple<MonoBehaviour, string, double, int>> invokes = new List<Tuple<MonoBehaviour, string, double, int>>();
        private static readonly List<Tuple<Action, int>> later = new List<Tuple<Action, int>>();
        private static string pendingLevel;
        internal static double now;

        /// <summary>Scenes are not written: the host builds a loaded level's objects here, before OnLevelWasLoaded.</summary>
        public static Action<string> SceneBuilder;
        internal static int frameCount;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static GameObject[] Objects()
        {
            return objects.ToArray();
        }

        /// <summary>Runs one frame: Starts, Updates, coroutines and invokes due, OnGUI, then end-of-frame destroys and level loads.</summary>
        public static void RunFrame(float deltaTime = 0.02f, int count = 1)
        {
            for (int i = 0; i < count; i++)
                RunOneFrame(deltaTime);
        }

        private static void RunOneFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            frameCount++;

            foreach (Tuple<Action, int> item in later.ToArray())
            {
                if (item.Item2 <= frameCount)
                {
                    later.Remove(item);
                    Guard(item.Item1);
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && IsRunning(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            // Only Update and OnGUI are sent each frame here; FixedUpdate and LateUpdate never
            // are, unlike Unity.
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && IsRunning(mb))
                    Send(mb, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                coroutines.Remove(c);
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    continue;
                if (c.resumeFrame <= frameCount && c.resumeTime <= now + 1e-6)
                    Step(c);
                else
                    coroutines.Add(c);
            }
            foreach (Tuple<MonoBehaviour, string, double, int> inv in invokes.ToArray())
            {
                if (inv.Item1.destroyed)
                    invokes.Remove(inv);
                else if (inv.Item4 <= frameCount && inv.Item3 <= now + 1e-6)
                {
                    invokes.Remove(inv);
                    Send(inv.Item1, inv.Item2);
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                // OnGUI is sent once per frame here, while Unity calls it several times per frame,
                // once for each GUI event such as layout and repaint.
                if (mb.started && IsRunning(mb))
                    Send(mb, "OnGUI");
            }
            Input.keysDown.Clear();
            EndOfFrame();
        }

        private static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject go in Objects())
                {
                    if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed)
                        DestroyNow(go);
                }
                Application.loadedLevelName = level;
                Debug.Log("Level loaded: " + level);
                if (SceneBuilder != null)
                    SceneBuilder(level);
                // The message goes without an argument, so only an OnLevelWasLoaded with no
                // parameters is called; one that declares Unity's level index parameter is skipped
                // by Send.
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (IsRunning(mb))
                        Send(mb, "OnLevelWasLoaded");
                }
            }
        }

        /// <summary>Sends a message with its argument to every running MonoBehaviour (e.g. OnApplicationPause, true).</summary>
        public static void Broadcast(string methodName, object argument)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (IsRunning(mb))
                    Send(mb, methodName, argument);
            }
        }

        /// <summary>Clears the scene (kept objects too) and every pending frame-time job: for the tests.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            later.Clear();
            pendingLevel = null;
            Input.keysDown.Clear();
            Application.loadedLevelName = string.Empty;
        }

        internal static void LoadLevel(string name)
        {
            Debug.Log("LoadLevel " + name);
            pendingLevel = name;
        }

        internal static string PendingLevel
        {
            get { return pendingLevel; }
        }

        /// <summary>Runs the action on the next frame, as an SDK answers a request.</summary>
        internal static void Later(Action action)
        {
            later.Add(Tuple.Create(action, frameCount + 1));
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            // Delays count on now, which timeScale never touches, while Unity's Invoke waits in
            // scaled time.
            invokes.Add(Tuple.Create(owner, methodName, now + delay, frameCount + 1));
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            if (!more)
                return;
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            // Only WaitForSeconds sets a delay, and in unscaled time; any other yielded value
            // resumes on the next frame, a nested Coroutine included, where Unity waits for the
            // nested coroutine to end.
            c.resumeTime = now + (wait == null ? 0 : wait.seconds);
            c.resumeFrame = frameCount + 1;
            coroutines.Add(c);
        }

        private static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabledValue && mb.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                        list.Add(mb);
                }
            }
            return list;
        }

        /// <summary>Awake (once), then OnEnable when enabled, on a component of an active object.</summary>
        internal static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabledValue && mb.gameObject.activeInHierarchy && !mb.destroyed)
                Send(mb, "OnEnable");
        }

        /// <summary>After a change of activeSelf or parent: Awake/OnEnable or OnDisable down the tree.</summary>
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (wasActive == isActive)
                return;
            foreach (GameObject node in Subtree(go))
            {
                if (isActive && node.activeInHierarchy)
                {
                    foreach (Component c in node.components.ToArray())
                    {
                        if (node.activeInHierarchy)
                            Wake(c);
                    }
                }
                else if (!isActive && ActiveBelow(node, go))
                {
                    Disable(node);
                }
            }
        }

        private static bool ActiveBelow(GameObject node, GameObject top)
        {
            for (GameObject g = node; ; g = g.transform.parent.gameObject)
            {
                if (!g.activeSelfValue && g != top)
                    return false;
                if (g == top)
                    return true;
            }
        }

        private static void Disable(GameObject node)
        {
            foreach (Component c in node.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && mb.enabledValue && !mb.destroyed)
                    Send(mb, "OnDisable");
            }
        }

        private static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
                list.AddRange(Subtree(child.gameObject));
            return list;
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            Component component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    // Destroying a Transform takes its whole GameObject here, while Unity refuses
                    // and logs an error.
                    DestroyNow(component.gameObject);
                    return;
                }
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    if (mb.enabledValue && mb.gameObject.activeInHierarchy)
                        Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            List<GameObject> tree = Subtree(go);
            foreach (GameObject node in tree)
            {
                if (node.activeInHierarchy)
                    Disable(node);
            }
            foreach (GameObject node in tree)
            {
                foreach (Component c in node.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.destroyed)
                        Send(mb, "OnDestroy");
                }
            }
            foreach (GameObject node in tree)
            {
                node.destroyed = true;
                foreach (Component c in node.components)
                    c.destroyed = true;
                objects.Remove(node);
            }
            go.transform.SetParentKeepLocal(null);
        }

        /// <summary>Copies a whole object tree; references inside the copy point at the copy.</summary>
        internal static Object Instantiate(Object original)
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            copy.activeSelfValue = source.activeSelfValue;
            ActiveChanged(copy, false);
            return component != null ? map[component] : copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfValue = parent != null && source.activeSelfValue;
            copy.tag = source.tag;
            copy.transform.SetParentKeepLocal(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]) and the enabled flag.</summary>
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabledValue = b.enabledValue;
            if (from is Collider col)
                ((Collider)to).enabled = col.enabled;
            // Values held only in properties are not copied, such as a BoxCollider's size, while a
            // Unity clone keeps them.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if ((object)obj != null)
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            Array array = value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Other values are passed on as they are, so an int[] or a List in a field is shared
            // by the original and the clone; Unity gives the clone its own copy.
            return value;
        }

        /// <summary>Calls a method by name (private ones too) on a component; errors are logged, as Unity does.</summary>
        internal static void Send(Component target, string methodName, params object[] args)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName)
                        continue;
                    int count = m.GetParameters().Length;
                    // An IEnumerator Start, or another message written as a coroutine, is called
                    // but its body never runs, since the returned enumerator is dropped; Unity
                    // starts it as a coroutine.
                    if (count == 0)
                        Guard(() => m.Invoke(target, null));
                    else if (count == args.Length)
                        Guard(() => m.Invoke(target, args));
                    else
                        continue;
                    return;
                }
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
