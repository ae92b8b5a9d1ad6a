// Stand-in for Unity's engine (UnityEngine): Engine is the stand-in's own player loop and host API.
// The host calls Step() once per frame of 0.02 s (one fixed step per frame), feeds Input and
// Screen, and sends the application's pause and quit. It also keeps the scene's objects and runs
// the MonoBehaviour life cycle.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float DeltaTime = 0.02f;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

        sealed class PendingDestroy
        {
            public Object obj;
            public double due;
        }

        sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
        }

        internal static int Frame { get; private set; }

        internal static double CoreTime { get; private set; }

        /// <summary>
        /// One frame: time advances 0.02 s; Start for scripts that have not started; FixedUpdate;
        /// WaitForFixedUpdate coroutines; Update; the other coroutines and the Invokes that are
        /// due; LateUpdate; the Destroy()s that are due take effect; input edges are cleared.
        /// </summary>
        public static void Step()
        {
            Frame++;
            CoreTime = Frame * (double)DeltaTime;

            // Scripts woken by a Start start in the same frame.
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.coreEnabledCalled && !mb.coreStarted && !mb.coreDestroyed)
                    {
                        mb.coreStarted = true;
                        started = true;
                        Call(CoreReflection.Get(mb.GetType()).Start, mb, null);
                    }
                }
            }

            CallAll(true, lc => lc.FixedUpdate, null);
            CoreCoroutines.ResumeFixed();
            CallAll(true, lc => lc.Update, null);
            CoreCoroutines.ResumeFrame();
            RunInvokes();
            CallAll(true, lc => lc.LateUpdate, null);
            RunDestroys();
            Input.CoreEndFrame();
        }

        // Calls a life-cycle method on the enabled scripts of active objects (started ones only,
        // if startedOnly).
        static void CallAll(bool startedOnly, Func<CoreReflection.LifeCycle, MethodInfo> method, object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.coreEnabledCalled && (mb.coreStarted || !startedOnly) && !mb.coreDestroyed)
                {
                    Call(method(CoreReflection.Get(mb.GetType())), mb, args);
                }
            }
        }

        /// <summary>Every live (not destroyed) GameObject, active or not, prefabs excluded.</summary>
        public static List<GameObject> AllGameObjects
        {
            get
            {
                List<GameObject> all = new List<GameObject>();
                foreach (GameObject go in s_Objects)
                {
                    if (!go.coreDestroyed && !go.CoreIsPrefab)
                    {
                        all.Add(go);
                    }
                }
                return all;
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to the enabled scripts of active objects.</summary>
        public static void ApplicationPause(bool paused)
        {
            CallAll(false, lc => lc.OnApplicationPause, new object[] { paused });
        }

        /// <summary>Sends OnApplicationQuit to the enabled scripts of active objects.</summary>
        public static void ApplicationQuit()
        {
            CallAll(false, lc => lc.OnApplicationQuit, null);
        }

        /// <summary>What the engine does when game code throws: prints it as Unity's log does and goes on.</summary>
        public static void LogException(Exception exception)
        {
            // The game's frames only, without the engine's calls below them.
            string stack = exception.StackTrace ?? string.Empty;
            foreach (string below in new[] { "   at System.Reflection.", "   at UnityEngine.CoreCoroutines.", "   at UnityEngine.Engine." })
            {
                int cut = stack.IndexOf(below, StringComparison.Ordinal);
                if (cut >= 0)
                {
                    stack = stack.Substring(0, cut).TrimEnd();
                }
            }
            Console.Error.WriteLine(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + stack);
        }

        // Calls a script method; an exception is logged.
        internal static void Call(MethodInfo method, object target, object[] args)
        {
            if (method == null)
            {
                return;
            }
            try
            {
                CoreReflection.Invoke(method, target, args);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
            }
        }

        /// <summary>
        /// After anything that may change whether objects run (SetActive, SetParent, new objects):
        /// components of objects that became active get Awake / OnEnable, those of objects that
        /// stopped being active get OnDisable and lose their coroutines. Parents before children.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            bool live = !go.coreDestroyed && go.activeInHierarchy && !go.CoreIsPrefab;
            if (live == go.coreLive)
            {
                return;
            }
            go.coreLive = live;
            foreach (Component c in go.coreComponents.ToArray())
            {
                if (go.coreLive != live)
                {
                    // A callback changed it again; that call has done the rest.
                    return;
                }
                if (c is MonoBehaviour mb)
                {
                    if (live)
                    {
                        Activate(mb);
                    }
                    else
                    {
                        Deactivate(mb);
                    }
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Refresh(go.transform.GetChild(i).gameObject);
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.coreDestroyed)
            {
                return;
            }
            var lc = CoreReflection.Get(mb.GetType());
            if (!mb.coreAwoken)
            {
                mb.coreAwoken = true;
                Call(lc.Awake, mb, null);
            }
            if (mb.enabled && !mb.coreEnabledCalled && mb.gameObject.coreLive)
            {
                mb.coreEnabledCalled = true;
                Call(lc.OnEnable, mb, null);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            Disable(mb);
            CoreCoroutines.StopAll(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.coreEnabledCalled)
            {
                mb.coreEnabledCalled = false;
                Call(CoreReflection.Get(mb.GetType()).OnDisable, mb, null);
            }
        }

        // Behaviour.enabled changed on a script.
        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.coreLive || !mb.coreAwoken || mb.coreDestroyed)
            {
                return;
            }
            if (mb.enabled)
            {
                Activate(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            s_Invokes.Add(new PendingInvoke { owner = owner, methodName = methodName, due = CoreTime + delay });
        }

        internal static bool HasInvoke(MonoBehaviour owner, string methodName)
        {
            return s_Invokes.Exists(i => ReferenceEquals(i.owner, owner) && i.methodName == methodName);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.methodName == methodName);
        }

        // Invokes fire while their script exists, active or not.
        static void RunInvokes()
        {
            foreach (PendingInvoke invoke in s_Invokes.ToArray())
            {
                if (invoke.due > CoreTime + 1e-6 && !invoke.owner.coreDestroyed)
                {
                    continue;
                }
                s_Invokes.Remove(invoke);
                if (invoke.owner.coreDestroyed)
                {
                    continue;
                }
                MethodInfo method = CoreReflection.FindMethod(invoke.owner.GetType(), invoke.methodName, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + invoke.owner.GetType().Name + "." + invoke.methodName + " couldn't be called.");
                    continue;
                }
                Call(method, invoke.owner, null);
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj is null || obj.coreDestroyed)
            {
                return;
            }
            s_Destroys.Add(new PendingDestroy { obj = obj, due = CoreTime + delay });
        }

        // End of frame: the due destructions, including ones queued by OnDisable / OnDestroy.
        static void RunDestroys()
        {
            for (int i = 0; i < s_Destroys.Count; i++)
            {
                PendingDestroy pending = s_Destroys[i];
                if (pending.due > CoreTime + 1e-6)
                {
                    continue;
                }
                s_Destroys.RemoveAt(i);
                i = -1;
                DestroyNow(pending.obj);
            }
            s_Objects.RemoveAll(go => go.coreDestroyed);
            s_Behaviours.RemoveAll(mb => mb.coreDestroyed);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.coreDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                // The object and its descendants, parents first.
                GameObject[] tree = Array.ConvertAll(go.GetComponentsInChildren<Transform>(true), t => t.gameObject);
                foreach (GameObject g in tree)
                {
                    if (g.coreLive)
                    {
                        g.coreLive = false;
                        foreach (Component c in g.coreComponents.ToArray())
                        {
                            if (c is MonoBehaviour mb)
                            {
                                Deactivate(mb);
                            }
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.coreComponents.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.coreAwoken && !mb.coreDestroyed)
                        {
                            Call(CoreReflection.Get(mb.GetType()).OnDestroy, mb, null);
                        }
                    }
                }
                go.transform.CoreSetParent(null);
                foreach (GameObject g in tree)
                {
                    g.coreDestroyed = true;
                    foreach (Component c in g.coreComponents)
                    {
                        c.coreDestroyed = true;
                    }
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mb)
                {
                    Deactivate(mb);
                    if (mb.coreAwoken)
                    {
                        Call(CoreReflection.Get(mb.GetType()).OnDestroy, mb, null);
                    }
                }
                component.gameObject.coreComponents.Remove(component);
                component.coreDestroyed = true;
            }
            else
            {
                obj.coreDestroyed = true;
            }
        }
    }
}
