// Stand-in for Unity's player loop: the frame order, lifecycle messages found by name through reflection, SendMessage,
// coroutine scheduling, the Destroy queue and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class HostLoop
    {
        internal static int sTemplateDepth, sBuildDepth;
        internal static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        internal static List<Coroutine> sCoroutines = new List<Coroutine>();
        static List<(Object obj, double due)> sDestroyQueue = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), (MethodInfo m0, MethodInfo m1)> sMethods = new Dictionary<(Type, string), (MethodInfo, MethodInfo)>();
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
        static readonly List<AsyncOperation> sLoadOps = new List<AsyncOperation>();
        internal static bool sLoadingNow;

        internal static void Reset()
        {
            foreach (Object o in Object.sLive) o.mDestroyed = true;
            Object.sLive = new List<Object>();
            sScenes = new Dictionary<string, Action>();
            sCoroutines = new List<Coroutine>();
            sDestroyQueue = new List<(Object, double)>();
            sLoadOps.Clear();
            sTemplateDepth = sBuildDepth = 0;
            sLoadingNow = false;
        }

        internal static void Created(GameObject g)
        {
            if (sBuildDepth == 0) g.HostRefresh();
        }

        internal static bool InScene(Object o, bool activeOnly)
        {
            GameObject g = o as GameObject ?? (o as Component)?.mGameObject;
            if (g is null) return !(o is Component);
            return !g.mDestroyed && !g.mTemplate && (!activeOnly || g.activeInHierarchy);
        }

        internal static Type FindComponentType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (sTypes.TryGetValue(name, out Type t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                {
                    sTypes[name] = t;
                    return t;
                }
            }
            return null;
        }

        static (MethodInfo m0, MethodInfo m1) Methods(Type type, string name)
        {
            if (sMethods.TryGetValue((type, name), out var found)) return found;
            MethodInfo m0 = null, m1 = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && m0 == null) m0 = m;
                    else if (n == 1 && m1 == null) m1 = m;
                }
            sMethods[(type, name)] = (m0, m1);
            return (m0, m1);
        }

        static bool Has(Component c, string name) => Methods(c.GetType(), name).m0 != null;

        internal static void Call(Component c, string name)
        {
            MethodInfo m = Methods(c.GetType(), name).m0;
            if (m != null) Invoke((MonoBehaviour)c, m, null);
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object r;
            try { r = m.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return;
            }
            // Any message whose method returns an IEnumerator starts it as a coroutine here, while
            // Unity allows that for Start and some event messages but not for Awake or Update.
            if (r is IEnumerator routine && !mb.mDestroyed) mb.StartCoroutine(routine);
        }

        internal static void SendMessage(GameObject g, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (!g.mDestroyed && g.activeInHierarchy)
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.mDestroyed) continue;
                    var (m0, m1) = Methods(mb.GetType(), name);
                    if (m1 != null && (value != null || m0 == null))
                    {
                        Type p = m1.GetParameters()[0].ParameterType;
                        if (value == null ? !p.IsValueType : p.IsInstanceOfType(value))
                        {
                            received = true;
                            Invoke(mb, m1, new[] { value });
                            continue;
                        }
                    }
                    if (m0 != null)
                    {
                        received = true;
                        Invoke(mb, m0, null);
                    }
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void StopCoroutines(Component c)
        {
            foreach (Coroutine co in sCoroutines)
                if (ReferenceEquals(co.mOwner, c)) co.mDone = true;
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            string[] stack = (e.StackTrace ?? "").Split('\n');
            // Keeps at most eight stack lines, where Unity logs the whole trace.
            string trace = string.Join("\n", stack, 0, Math.Min(stack.Length, 8)).TrimEnd();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (trace.Length > 0 ? "\n" + trace : ""));
        }

        internal static void QueueDestroy(Object o, float delay) => sDestroyQueue.Add((o, Time.sTime + Math.Max(0f, delay)));

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.mDestroyed) return;
            if (o is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (o is GameObject g)
            {
                List<GameObject> all = g.HostSubtree();
                foreach (GameObject x in all)
                {
                    if (!x.mNotifiedActive) continue;
                    x.mNotifiedActive = false;
                    foreach (Component c in x.mComponents.ToArray()) c.HostDeactivate();
                }
                foreach (GameObject x in all)
                    foreach (Component c in x.mComponents.ToArray())
                        if (c.mAwoken && c is MonoBehaviour && !c.mDestroyed) Call(c, "OnDestroy");
                foreach (GameObject x in all)
                {
                    foreach (Component c in x.mComponents.ToArray()) Finish(c);
                    x.mDestroyed = true;
                }
                g.mTransform.mParent?.mChildren.Remove(g.mTransform);
                return;
            }
            if (o is Component comp)
            {
                comp.HostDeactivate();
                if (comp.mAwoken && comp is MonoBehaviour) Call(comp, "OnDestroy");
                Finish(comp);
                comp.mGameObject?.mComponents.Remove(comp);
                return;
            }
            o.mDestroyed = true;
        }

        static void Finish(Component c)
        {
            if (c.mDestroyed) return;
            StopCoroutines(c);
            try { c.HostDestroyed(); } catch (Exception e) { LogException(e); }
            c.mDestroyed = true;
        }

        internal static void LoadNow(string name)
        {
            if (name == null || !sScenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Application.sPending = null;
            sLoadingNow = true;
            try
            {
                foreach (Object o in Object.sLive.ToArray())
                    if (o is GameObject g && !g.mDestroyed && !g.mTemplate && g.mTransform.mParent is null && !g.mDontDestroy) DestroyNow(g);
                sDestroyQueue.RemoveAll(e => e.obj.mDestroyed);
                Application.sLoaded = name;
                Build(build);
            }
            finally { sLoadingNow = false; }
            foreach (AsyncOperation op in sLoadOps) op.mDone = true;
            sLoadOps.Clear();
            Compact();
        }

        internal static void AddLoadOp(AsyncOperation op) => sLoadOps.Add(op);

        static void Build(Action build)
        {
            sBuildDepth++;
            try { build(); }
            finally { sBuildDepth--; }
            if (sBuildDepth > 0) return;
            foreach (Object o in Object.sLive.ToArray())
                if (o is GameObject g && !g.mDestroyed && g.mTransform.mParent is null) g.HostRefresh();
        }

        static MonoBehaviour[] Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (Object o in Object.sLive.ToArray())
                if (o is MonoBehaviour mb && !mb.mDestroyed) list.Add(mb);
            return list.ToArray();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.mStarted && mb.mAwoken && mb.HostLive)
                {
                    mb.mStarted = true;
                    Call(mb, "Start");
                }
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.mStarted && mb.HostLive && Has(mb, name)) Call(mb, name);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in sCoroutines.ToArray())
            {
                if (co.mDone) continue;
                MonoBehaviour o = co.mOwner;
                if (o.mDestroyed || o.mGameObject is null || o.mGameObject.mDestroyed || !o.mGameObject.activeInHierarchy)
                {
                    co.mDone = true;
                    continue;
                }
                if (co.HostReady(endOfFrame)) co.HostStep();
            }
        }

        internal static void Frame()
        {
            Time.sRealTime += Host.FrameTime;
            Time.sDelta = Host.FrameTime * Time.sTimeScale;
            Time.sTime += Time.sDelta;
            Time.sFrame++;
            if (Application.sPending != null) LoadNow(Application.sPending);
            RunStarts();
            Input.HostFrame();
            Time.sFixedAccum += Time.sDelta;
            int steps = 0;
            while (Time.sFixedAccum >= Time.sFixedDelta - 1e-6 && Time.sFixedDelta > 0f && steps < 10)
            {
                Time.sFixedAccum -= Time.sFixedDelta;
                steps++;
                Time.sInFixed = true;
                try
                {
                    Message("FixedUpdate");
                    try { Physics.HostStep(Time.sFixedDelta); } catch (Exception e) { LogException(e); }
                }
                finally { Time.sInFixed = false; }
            }
            // At most ten fixed steps run per frame and the leftover is cut to one step, whereas
            // Unity bounds the catch-up by Time.maximumDeltaTime instead.
            if (steps == 10) Time.sFixedAccum = Math.Min(Time.sFixedAccum, Time.sFixedDelta);
            RunStarts();
            Message("Update");
            RunCoroutines(false);
            Message("LateUpdate");
            foreach (Object o in Object.sLive.ToArray())
                if (o is Component c && !c.mDestroyed && c.mGameObject is not null && c.mGameObject.activeInHierarchy)
                {
                    try { c.HostFrame(); } catch (Exception e) { LogException(e); }
                }
            for (int pass = 0; pass < 8; pass++)
            {
                var due = sDestroyQueue.FindAll(e => e.due <= Time.sTime + 1e-9);
                if (due.Count == 0) break;
                sDestroyQueue.RemoveAll(e => e.due <= Time.sTime + 1e-9);
                foreach (var e in due) DestroyNow(e.obj);
            }
            // OnGUI runs once per frame here, while Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            Message("OnGUI");
            RunCoroutines(true);
            Compact();
        }

        static void Compact()
        {
            Object.sLive.RemoveAll(o => o.mDestroyed);
            sCoroutines.RemoveAll(c => c.mDone);
        }
    }
}
