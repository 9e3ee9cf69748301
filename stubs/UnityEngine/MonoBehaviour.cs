// Stands in for UnityEngine.MonoBehaviour, its messages (found by name through reflection, private ones
// included) and Unity's coroutines (Coroutine, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public static void print (object message) { Debug.Log (message); }

        public Coroutine StartCoroutine (IEnumerator routine) { return Coroutines.Start (this, routine, null); }
        public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
        public Coroutine StartCoroutine (string methodName, object value)
        {
            MethodInfo method = Messages.Find (GetType (), methodName);
            if (method == null) {
                Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!m_GameObject.activeInHierarchy) return Coroutines.Start (this, null, methodName);
            object[] args = method.GetParameters ().Length == 1 ? new[] { value } : null;
            var routine = (IEnumerator)Messages.Invoke (this, method, args);
            return Coroutines.Start (this, routine, methodName);
        }
        public void StopCoroutine (IEnumerator routine) { Coroutines.Stop (this, c => c.m_Routine == routine); }
        public void StopCoroutine (Coroutine routine) { if (routine != null) Coroutines.Stop (this, c => c == routine); }
        public void StopCoroutine (string methodName) { Coroutines.Stop (this, c => c.m_MethodName == methodName); }
        public void StopAllCoroutines () { Coroutines.StopAll (this); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator> ();
        internal bool m_Done;
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_Until;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine> ();
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds (float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext () { return keepWaiting; }
        public void Reset () { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Seconds;
        float m_Until = -1f;
        public WaitForSecondsRealtime (float time) { m_Seconds = time; }
        public override bool keepWaiting {
            get {
                if (m_Until < 0f) m_Until = Time.realtimeSinceStartup + m_Seconds;
                if (Time.realtimeSinceStartup < m_Until) return true;
                m_Until = -1f;
                return false;
            }
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine> ();

        internal static void Reset () { running.Clear (); }

        internal static Coroutine Start (MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner == null || owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) {
                Debug.LogError ("Coroutine couldn't be started because the the game object '" + (owner != null ? owner.name : "") + "' is inactive!");
                return null;
            }
            // A null routine quietly gives null here, whereas Unity's StartCoroutine(IEnumerator)
            // throws a NullReferenceException.
            if (routine == null) return null;
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            c.m_Stack.Push (routine);
            running.Add (c);
            Run (c);
            return c;
        }


        // Runs C up to its next yield and records what it waits for.
        static void Run (Coroutine c)
        {
            while (!c.m_Done) {
                IEnumerator top = c.m_Stack.Peek ();
                bool more;
                try {
                    more = top.MoveNext ();
                } catch (Exception e) {
                    Debug.LogException (e);
                    Finish (c);
                    return;
                }
                if (c.m_Done) return;
                if (!more) {
                    c.m_Stack.Pop ();
                    if (c.m_Stack.Count == 0) { Finish (c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) {
                    c.m_Stack.Push (nested);
                    continue;
                }
                c.m_Wait = y;
                c.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_Until = Time.time + w.m_Seconds;
                else if (y is Coroutine other) {
                    if (other.m_Done) c.m_Wait = null;
                    else { other.m_Waiters.Add (c); }
                }
                return;
            }
        }

        // A coroutine that ends resumes those waiting for it at once; one that is stopped leaves them waiting.
        static void Finish (Coroutine c, bool resumeWaiters = true)
        {
            if (c.m_Done) return;
            c.m_Done = true;
            c.m_Stack.Clear ();
            running.Remove (c);
            Coroutine[] waiters = c.m_Waiters.ToArray ();
            c.m_Waiters.Clear ();
            if (!resumeWaiters) return;
            foreach (Coroutine waiter in waiters)
                if (!waiter.m_Done && waiter.m_Wait == c) Run (waiter);
        }

        static bool Ready (Coroutine c)
        {
            if (c.m_Done || c.m_WaitFrame >= Time.frameCount) return false;
            object y = c.m_Wait;
            if (y == null) return true;
            if (y is WaitForSeconds) return Time.time >= c.m_Until;
            if (y is WaitForEndOfFrame || y is Coroutine) return false;
            if (y is AsyncOperation op) return op.isDone;
            return true;
        }

        internal static void ResumeFrame ()
        {
            foreach (Coroutine c in running.ToArray ())
                if (Ready (c)) Run (c);
        }

        internal static void ResumeEndOfFrame ()
        {
            foreach (Coroutine c in running.ToArray ())
                if (!c.m_Done && c.m_Wait is WaitForEndOfFrame) Run (c);
        }

        internal static void Stop (MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray ())
                if (c.m_Owner == (object)owner && match (c)) Finish (c, false);
        }

        internal static void StopAll (MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray ())
                if (c.m_Owner == (object)owner) Finish (c, false);
        }
    }

    // Messages by name, looked up once per type, private ones and those of base classes included.
    internal static class Messages
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, FixedUpdate = 4, OnDisable = 5,
            OnDestroy = 6, OnTriggerEnter = 7, OnCollisionEnter = 8, OnAnimatorIK = 9, OnApplicationQuit = 10;
        static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "OnDisable",
            "OnDestroy", "OnTriggerEnter", "OnCollisionEnter", "OnAnimatorIK", "OnApplicationQuit" };
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]> ();
        static readonly Dictionary<(Type, string), MethodInfo> byName = new Dictionary<(Type, string), MethodInfo> ();

        internal static MethodInfo Find (Type type, string name)
        {
            if (byName.TryGetValue ((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof (MonoBehaviour); t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters ().Length <= 1) { found = m; break; }
                if (found != null) break;
            }
            byName [(type, name)] = found;
            return found;
        }

        static MethodInfo[] Table (Type type)
        {
            if (!cache.TryGetValue (type, out MethodInfo[] table)) {
                table = new MethodInfo [names.Length];
                for (int i = 0; i < names.Length; i++) table [i] = Find (type, names [i]);
                cache [type] = table;
            }
            return table;
        }

        internal static object Send (MonoBehaviour mb, int message, object arg = null)
        {
            MethodInfo m = Table (mb.GetType ()) [message];
            if (m == null) return null;
            return Invoke (mb, m, m.GetParameters ().Length == 1 ? new[] { arg } : null);
        }

        // As in Unity, an exception in a message is logged and the frame goes on.
        internal static object Invoke (MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try {
                return m.Invoke (mb, args);
            } catch (TargetInvocationException e) {
                Debug.LogException (e.InnerException ?? e);
                return null;
            }
        }
    }
}
