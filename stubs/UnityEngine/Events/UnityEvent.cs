// Engine stand-in (written for this project): UnityEvent holds listeners and invokes them in order. Listeners added
// in code are not copied by Instantiate, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneForInstantiate();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }
        public void Invoke()
        {
            foreach (UnityAction a in m_Listeners.ToArray())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
        internal override UnityEventBase CloneForInstantiate() { return (UnityEventBase)Activator.CreateInstance(GetType()); }
    }
}
