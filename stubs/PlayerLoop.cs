// Stand-in for Unity's player loop and its timing and level classes: PlayerLoop (the host's frames),
// Time, coroutines (YieldInstruction, WaitForSeconds, AsyncOperation, Coroutine) and Application.
// Messages are found by name, public or not, on the class or its bases, as the engine finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static int frameCount;

        /// <summary>
        /// One frame: time advances, pending Starts run, then Update, coroutines and due Invokes,
        /// then OnGUI, then what was destroyed this frame goes, then pending level loads.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && Runs(mb)) { mb.started = true; Send(mb, "Start"); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb)) Send(mb, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready()) co.Step();
            foreach (Invocation call in invokes.ToArray())
            {
                if (call.time > Time.time) continue;
                invokes.Remove(call);
                if (!call.owner.destroyed) Send(call.owner, call.methodName);
            }
            GUILayout.drawn.Clear();
            // OnGUI is sent once per frame here, while Unity can call it several times a frame,
            // once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb)) Send(mb, "OnGUI");
            // Objects destroyed during the frame still get OnGUI here before they go, while Unity
            // removes them after the Update loop and before rendering, so in Unity they would get
            // no OnGUI that frame.
            foreach (Object o in doomed.ToArray()) DestroyNow(o);
            doomed.Clear();
            Application.LoadPending();
            Input.EndFrame();
        }

        /// <summary>Destroys every object at once and resets time and the stand-in records, for the host between runs.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            doomed.Clear();
            coroutines.Clear();
            invokes.Clear();
            Time.time = Time.deltaTime = 0;
            Application.Reset();
            Input.Reset();
            GUILayout.drawn.Clear();
            AudioSource.clipsPlayedAtPoint.Clear();
            AndroidJavaObject.installedPackages.Clear();
            CrashLog.CrashReporting.projectId = null;
            Cardboard.SDK.VRModeEnabled = false;
            OpenDiveSensor.autoFullscreen = false;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void Added(Component component)
        {
            MonoBehaviour mb = component as MonoBehaviour;
            if ((object)mb == null) return;
            behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            EnabledChanged(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled != mb.enableSent)
            {
                mb.enableSent = mb.enabled;
                Send(mb, mb.enabled ? "OnEnable" : "OnDisable");
            }
        }

        static void SendDisable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Send(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.destroyed) continue;
                if (nowActive && !mb.awoken) Awaken(mb);
                else if (nowActive) EnabledChanged(mb);
                else
                {
                    SendDisable(mb);
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed && !doomed.Contains(obj)) doomed.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                if ((object)go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.transform.destroyed = true;
                objects.Remove(go);
            }
            MonoBehaviour mb = obj as MonoBehaviour;
            if ((object)mb != null)
            {
                SendDisable(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
                StopCoroutines(mb);
                behaviours.Remove(mb);
            }
            if (obj is Component) ((Component)obj).gameObject.components.Remove((Component)obj);
            obj.destroyed = true;
        }

        /// <summary>Calls a method by name on a script, public or not, declared on its class or a base; exceptions are logged.</summary>
        internal static object Send(MonoBehaviour mb, string methodName, object value = null)
        {
            MethodInfo m = Find(mb.GetType(), methodName, value != null);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            // A message that returns IEnumerator, such as a Start written as a coroutine, is only
            // called here, and its enumerator is returned without being run, while Unity runs such
            // a Start as a coroutine.
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static MethodInfo Find(Type type, string methodName, bool withValue)
        {
            var key = (type, methodName, withValue);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == (withValue ? 1 : 0)))
                        found = m;
            methods[key] = found;
            return found;
        }

        internal static void SendToAll(string methodName, object value)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Send(mb, methodName, value);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner) { co.done = true; coroutines.Remove(co); }
        }

        internal static void Finished(Coroutine co) { coroutines.Remove(co); }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            invokes.Add(new Invocation { owner = owner, methodName = methodName, time = Time.time + delay });
        }

        sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float time;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int level;
        internal bool additive;
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// A running coroutine: `yield return null` resumes next frame, WaitForSeconds after that much
    /// game time, an AsyncOperation once done, another Coroutine once finished.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitFor;
        int resumeFrame;
        float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready()
        {
            if (done || PlayerLoop.frameCount < resumeFrame || Time.time < resumeTime) return false;
            if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
            return !(waitFor is Coroutine) || ((Coroutine)waitFor).done;
        }

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || done)
            {
                done = true;
                PlayerLoop.Finished(this);
                return;
            }
            waitFor = routine.Current;
            resumeFrame = PlayerLoop.frameCount + 1;
            resumeTime = waitFor is WaitForSeconds ? Time.time + ((WaitForSeconds)waitFor).seconds : 0;
        }
    }

    public static class Application
    {
        /// <summary>Stand-in: the build's level names, by index.</summary>
        public static List<string> levels = new List<string>();
        /// <summary>Stand-in: the host builds the named level's objects, as the scene file would.</summary>
        public static Action<string> levelBuilder;
        /// <summary>Stand-in records: the URLs opened, and whether Quit was called.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested;

        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get { return loadedLevel < levels.Count ? levels[loadedLevel] : string.Empty; } }

        public static void LoadLevel(string name) { Queue(levels.IndexOf(name), false); }
        public static void LoadLevelAdditive(string name) { Queue(levels.IndexOf(name), true); }
        public static AsyncOperation LoadLevelAsync(int index) { return Queue(index, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(int index) { return Queue(index, true); }

        public static void OpenURL(string url)
        {
            Debug.Log("Open URL " + url);
            // Only logs and records the URL, while Unity hands it to the system to open.
            openedURLs.Add(url);
        }

        public static void Quit()
        {
            Debug.Log("Quit");
            // Only logs and sets a flag, while a Unity player shuts down (the editor ignores
            // Quit).
            quitRequested = true;
        }

        static AsyncOperation Queue(int index, bool additive)
        {
            if (index < 0 || index >= levels.Count)
            {
                Debug.Log("Level " + index + " is not in the build");
                return null;
            }
            AsyncOperation op = new AsyncOperation { level = index, additive = additive };
            pending.Add(op);
            return op;
        }

        /// <summary>
        /// At the end of the frame: unless additive, every root object not kept by DontDestroyOnLoad
        /// is destroyed; the level is built and OnLevelWasLoaded is sent.
        /// </summary>
        internal static void LoadPending()
        {
            AsyncOperation[] loads = pending.ToArray();
            pending.Clear();
            foreach (AsyncOperation op in loads)
            {
                if (!op.additive)
                {
                    foreach (GameObject go in PlayerLoop.objects.ToArray())
                        if (!go.destroyed && (object)go.transform.parent == null && !go.keepOnLoad) PlayerLoop.DestroyNow(go);
                    loadedLevel = op.level;
                }
                Debug.Log("Loaded level " + levels[op.level]);
                if (levelBuilder != null) levelBuilder(levels[op.level]);
                op.isDone = true;
                PlayerLoop.SendToAll("OnLevelWasLoaded", op.level);
            }
        }

        internal static void Reset()
        {
            levels.Clear();
            levelBuilder = null;
            openedURLs.Clear();
            quitRequested = false;
            pending.Clear();
            loadedLevel = 0;
        }
    }
}
