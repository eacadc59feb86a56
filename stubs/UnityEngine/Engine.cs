// Stand-in for the Unity engine's player loop in the headless build: lifecycle messages, frames, coroutines,
// Invoke, end-of-frame destruction, Instantiate and the application messages. The host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances the clock by this fixed step, while Unity's frame time follows the
        /// real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static bool CreatingAsset;
        /// <summary>Every exception a script threw inside a message, a coroutine or a callback; it was logged too.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Work queued from other threads (network answers) to run on the main loop.</summary>
        static readonly Queue<Action> mainThreadQueue = new Queue<Action>();

        class InvokeEntry { public MonoBehaviour owner; public string method; public float at; }

        /// <summary>Starts a new world: no objects, time at zero, prefs read from the data folder.</summary>
        public static void Reset(string dataFolder)
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
            pendingDestroy.Clear(); Exceptions.Clear();
            lock (mainThreadQueue) mainThreadQueue.Clear();
            Time.ResetClock();
            Input.Clear();
            Application.SetDataFolder(dataFolder);
            PlayerPrefs.Load();
            Resources.ClearCache();
            SceneManagement.SceneManager.ResetScenes();
            DG.Tweening.DOTween.KillAllForReset();
        }

        public static void RunOnMainThread(Action action) { lock (mainThreadQueue) mainThreadQueue.Enqueue(action); }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            while (true)
            {
                Action a;
                lock (mainThreadQueue) { if (mainThreadQueue.Count == 0) break; a = mainThreadQueue.Dequeue(); }
                Guard(a);
            }
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && mb.enabled && mb.gameObject.activeInHierarchy) CallStart(mb);
            // Physics and FixedUpdate run exactly once per frame here, and only when deltaTime is
            // positive. Unity runs FixedUpdate on its own fixed timestep, which can mean zero, one
            // or several calls in a frame.
            if (Time.deltaTime > 0)
            {
                Physics2D.Step(Time.deltaTime);
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            RunCoroutines(false);
            RunInvokes();
            Broadcast("LateUpdate");
            // OnGUI gets one call per frame here, while Unity calls it once for each GUI event, so
            // at least for layout and repaint.
            Broadcast("OnGUI");
            DG.Tweening.DOTween.ManualTick(Time.deltaTime, Time.unscaledDeltaTime);
            RunCoroutines(true);
            FlushDestroy();
            SceneManagement.SceneManager.ProcessPending();
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / FrameTime)); }

        static IEnumerable<MonoBehaviour> Live() { return behaviours.ToList().Where(b => !b.destroyed); }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started || !mb.enabled || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                MethodInfo m = FindMethod(mb.GetType(), message);
                if (m != null) Call(mb, m);
            }
        }

        /// <summary>OnApplicationFocus / OnApplicationPause and other messages to every active script.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                MethodInfo m = FindMethod(mb.GetType(), message);
                if (m != null) Call(mb, m, args);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                if (args.Length < ps.Length)
                    args = args.Concat(ps.Skip(args.Length).Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray();
                object r = m.Invoke(mb, ps.Length == 0 ? null : args);
                if (r is IEnumerator e) StartCoroutine(mb, e);
                return r;
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            return null;
        }

        public static void Guard(Action a)
        {
            try { a(); }
            catch (Exception ex) { LogException(ex); }
        }

        static void LogException(Exception ex)
        {
            Exceptions.Add(ex);
            Debug.LogException(ex);
        }

        static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null) Call(mb, m);
        }

        static void CallStart(MonoBehaviour mb)
        {
            mb.started = true;
            Message(mb, "Start");
        }

        internal static void OnComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isAsset) return;
            behaviours.Add(mb);
            if (!c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Message(mb, "Awake");
            if (mb.enabled && !mb.destroyed) Message(mb, "OnEnable");
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (value)
            {
                if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
                Message(mb, "OnEnable");
            }
            else Message(mb, "OnDisable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            ActiveChanged(go, was);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            foreach (GameObject o in Subtree(go, false))
            {
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed || o.activeInHierarchy != now) continue;
                    if (now)
                    {
                        if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
                        if (mb.enabled && !mb.destroyed) Message(mb, "OnEnable");
                    }
                    else
                    {
                        if (mb.awoken && mb.enabled) Message(mb, "OnDisable");
                        StopCoroutines(mb, null);
                    }
                }
            }
        }

        /// <summary>The object and its descendants, parents first; only active branches unless all.</summary>
        internal static IEnumerable<GameObject> Subtree(GameObject go, bool all)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                if (all || c.gameObject.activeSelfFlag)
                    foreach (GameObject g in Subtree(c.gameObject, all)) yield return g;
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject r in roots.ToList())
                foreach (GameObject g in Subtree(r, true))
                    if (!g.destroyed) yield return g;
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject r in roots.ToList())
                    if (r.name == parts[0] && r.activeInHierarchy)
                    {
                        Transform t = r.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return AllSceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        // ---- destruction ----
        internal static void Destroy(Object obj, bool immediate)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (immediate) DestroyNow(obj);
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            Component comp = obj as Component;
            if (comp != null && !(comp is Transform))
            {
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
                return;
            }
            GameObject go = obj as GameObject ?? (comp as Transform)?.gameObject;
            if (go == null) { obj.destroyed = true; return; }
            List<GameObject> all = Subtree(go, true).ToList();
            Dictionary<GameObject, bool> active = all.ToDictionary(g => g, g => g.activeInHierarchy);
            foreach (GameObject g in all)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (active[g] && mb.awoken && mb.enabled && !mb.destroyed) Message(mb, "OnDisable");
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToList()) DestroyComponent(c, false);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            foreach (GameObject g in all) g.destroyed = true;
        }

        static void DestroyComponent(Component c, bool disable)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.destroyed)
            {
                if (disable && mb.awoken && mb.enabled) Message(mb, "OnDisable");
                if (mb.awoken) Message(mb, "OnDestroy");
                StopCoroutines(mb, null);
                CancelInvoke(mb);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        /// <summary>Destroys every scene root that is not kept across loads.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject r in roots.ToList())
                if (!r.persistent) DestroyNow(r);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitingFor = null;
            while (!co.stopped && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); co.stopped = true; break; }
                if (!moved) { co.stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (cur is WaitForSeconds w) co.waitingFor = Time.time + w.seconds;
                else co.waitingFor = cur;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is float until) return Time.time >= until;
            if (w is Coroutine other) return other.done || other.stopped;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.stopped || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.stopped = true; coroutines.Remove(co); continue;
                }
                if (co.waitingFor == co) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, object which)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner != owner) continue;
                if (which == null || co.root == which)
                {
                    co.stopped = true;
                    coroutines.Remove(co);
                }
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = mb, method = method, at = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour mb)
        {
            invokes.RemoveAll(i => i.owner == mb);
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToList())
            {
                if (!invokes.Contains(i) || Time.time < i.at) continue;
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                MethodInfo m = FindMethod(i.owner.GetType(), i.method);
                if (m != null) Call(i.owner, m);
            }
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original is GameObject go) return CloneTree(go, parent);
            if (original is Component c)
            {
                Dictionary<Object, Object> map;
                CloneTree(c.gameObject, parent, out map);
                return map[c];
            }
            Object copy = (Object)SerializedData.CloneValue(original, new Dictionary<Object, Object>(), true);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject go, Transform parent)
        {
            Dictionary<Object, Object> map;
            return CloneTree(go, parent, out map);
        }

        static GameObject CloneTree(GameObject src, Transform parent, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(src, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map.ToList())
                if (p.Key is Component sc && !(sc is Transform))
                    SerializedData.CopyFields(sc, (Component)p.Value, map);
            if (parent != null)
            {
                roots.Remove(copy);
                copy.transform.SetParent(parent, false);
            }
            // The copy is new: every object in it is unborn until now, then born active as its flags say.
            foreach (GameObject g in Subtree(copy, true))
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) behaviours.Add(mb);
            foreach (GameObject g in Subtree(copy, false))
            {
                if (!g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed || mb.awoken) continue;
                    mb.awoken = true;
                    Message(mb, "Awake");
                    if (mb.enabled && !mb.destroyed && g.activeInHierarchy) Message(mb, "OnEnable");
                }
            }
            return copy;
        }

        static GameObject CopyObjects(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, false, src.isPlaceholder);
            roots.Remove(g);
            g.tag = src.tag; g.layer = src.layer; g.activeSelfFlag = src.activeSelfFlag;
            if (src.transform is RectTransform srt)
            {
                g.transform.MakeRect();
                RectTransform rt = (RectTransform)g.transform;
                rt.sizeDelta = srt.sizeDelta; rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot;
            }
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            map[src] = g; map[src.transform] = g.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = g.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).SetEnabledRaw(b.enabled);
                if (c is UI.Button button) ((UI.Button)nc).persistentCalls.AddRange(button.persistentCalls);
                map[c] = nc;
            }
            roots.Add(g);
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CopyObjects(child.gameObject, map);
                roots.Remove(cc);
                cc.transform.SetParentRaw(g.transform);
            }
            return g;
        }
    }
}
