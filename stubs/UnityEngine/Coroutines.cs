// Stand-in for Unity's engine (UnityEngine): coroutines and what they can wait for — WaitForSeconds,
// WaitForFixedUpdate, another Coroutine; null or anything else (a WWW) waits for the next frame.
// Engine.Step resumes them; they stop when their MonoBehaviour's object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float coreSeconds;

        public WaitForSeconds(float seconds)
        {
            coreSeconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate
    {
    }

    public sealed class Coroutine
    {
        internal Coroutine()
        {
        }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;

        // What it waits for, and the frame / fixed step / time it started waiting.
        internal object waitFor;
        internal int waitFrame;
        internal int waitFixedStep;
        internal double waitUntil;

        // Coroutines waiting for this one to end.
        internal List<Coroutine> waiters;
    }

    internal static class CoreCoroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        // Counts the fixed-step resume phases, so WaitForFixedUpdate waits for the next one.
        static int s_FixedSteps;

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.coreLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                more = false;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            object current = co.routine.Current;
            co.waitFor = current;
            co.waitFrame = Engine.Frame;
            co.waitFixedStep = s_FixedSteps;
            if (current is WaitForSeconds wait)
            {
                co.waitUntil = Engine.CoreTime + wait.coreSeconds;
            }
            if (current is Coroutine inner && !inner.done)
            {
                if (inner.waiters == null)
                {
                    inner.waiters = new List<Coroutine>();
                }
                inner.waiters.Add(co);
            }
        }

        static void Finish(Coroutine co)
        {
            Stop(co);
            if (co.waiters != null)
            {
                // The outer coroutines go on at once.
                foreach (Coroutine waiter in co.waiters)
                {
                    if (!waiter.done && waiter.waitFor == co)
                    {
                        Advance(waiter);
                    }
                }
            }
        }

        static void Stop(Coroutine co)
        {
            co.done = true;
            s_Running.Remove(co);
        }

        public static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.owner == owner && co.methodName == methodName)
                {
                    Stop(co);
                }
            }
        }

        /// <summary>When the owner's object is deactivated or the owner destroyed.</summary>
        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    Stop(co);
                }
            }
        }

        /// <summary>After FixedUpdate: the WaitForFixedUpdate ones.</summary>
        public static void ResumeFixed()
        {
            s_FixedSteps++;
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (!co.done && co.waitFor is WaitForFixedUpdate && co.waitFixedStep < s_FixedSteps)
                {
                    Advance(co);
                }
            }
        }

        /// <summary>After Update: all but WaitForFixedUpdate, from the next frame on.</summary>
        public static void ResumeFrame()
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.done || co.waitFrame >= Engine.Frame || !IsDue(co))
                {
                    continue;
                }
                Advance(co);
            }
        }

        static bool IsDue(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForFixedUpdate _:
                    return false;
                case WaitForSeconds _:
                    return Engine.CoreTime >= co.waitUntil - 1e-6;
                case Coroutine inner:
                    // Only one that had already ended when yielded; the others resume the waiter.
                    return inner.done && (inner.waiters == null || !inner.waiters.Contains(co));
                default:
                    return true;
            }
        }
    }
}
