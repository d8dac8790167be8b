// Engine stand-in (written for this project): MonoBehaviour with messages sent by name, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_StartQueued;
        [NonSerialized] internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (s_Methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                if (m != null) break;
            }
            s_Methods[(type, name)] = m;
            return m;
        }

        internal bool HasMessage(string name) { return FindMethod(GetType(), name) != null; }

        // Sends a message the way Unity does: by name, to a method of any access, with or without the argument.
        internal object CallMessage(string name, object arg = null)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Awake and OnEnable that return IEnumerator also run as coroutines here, though
                // Unity reports a script error for them. Other messages that Unity lets be
                // coroutines, such as collision callbacks, are not started.
                if (result is IEnumerator && (name == "Start" || name == "OnEnable" || name == "Awake")) StartCoroutine((IEnumerator)result);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineInternal(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            if (!gameObject.activeInHierarchy) { InactiveError(); return null; }
            IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutineInternal(e, methodName);
        }

        void InactiveError() { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); }

        Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (m_Destroyed || !gameObject.activeInHierarchy) { InactiveError(); return null; }
            Coroutine co = new Coroutine(this, routine, methodName);
            m_Coroutines.Add(co);
            PlayerLoop.AddCoroutine(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName) { foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_MethodName == methodName) c.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_Root == routine) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
        public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }
        public bool IsInvoking() { return PlayerLoop.IsInvoking(this, null); }
        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
        public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }
    }
}
