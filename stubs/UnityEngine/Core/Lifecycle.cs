// Engine stand-in (written for this project): the order in which Unity sends Awake, OnEnable, OnDisable and
// OnDestroy as objects are created, activated, deactivated and destroyed.
using System;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.m_Destroyed) ActivateComponent(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (!child.m_Destroyed && child.gameObject.m_ActiveSelf) Activate(child.gameObject);
        }

        internal static void ActivateComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                b.EngineAwake();
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null) mb.CallMessage("Awake");
                if (b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            }
            if (b.m_Enabled && !b.m_EnableCalled) EnableComponent(b);
        }

        internal static void EnableComponent(Behaviour b)
        {
            if (b.m_EnableCalled) return;
            b.m_EnableCalled = true;
            b.EngineEnable();
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null)
            {
                if (!mb.m_Started && !mb.m_StartQueued) { mb.m_StartQueued = true; PlayerLoop.QueueStart(mb); }
                mb.CallMessage("OnEnable");
            }
        }

        internal static void DisableComponent(Behaviour b)
        {
            if (!b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            b.EngineDisable();
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null) mb.CallMessage("OnDisable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                // A body's simulation state goes with the deactivation: it is at rest when its object is active again.
                Rigidbody2D rb = c as Rigidbody2D;
                if (rb != null) { rb.velocity = Vector2.zero; rb.angularVelocity = 0f; }
                Behaviour b = c as Behaviour;
                if (b == null || b.m_Destroyed) continue;
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null) mb.StopAllCoroutines();
                DisableComponent(b);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (!child.m_Destroyed && child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        // Destroys an object and its children now, with OnDisable and OnDestroy as Unity sends them.
        internal static void DestroyGameObject(GameObject go, bool sendMessages)
        {
            if (go.m_Destroyed) return;
            if (sendMessages && go.activeInHierarchy) Deactivate(go);
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyGameObject(child.gameObject, sendMessages);
            foreach (Component c in go.m_Components.ToArray()) DestroyComponentNow(c, sendMessages, false);
            Transform t = go.transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            t.m_Parent = null;
            go.m_Destroyed = true;
            PlayerLoop.Unregister(go);
        }

        internal static void DestroyComponentNow(Component c, bool sendMessages, bool disable)
        {
            if (c.m_Destroyed) return;
            Behaviour b = c as Behaviour;
            MonoBehaviour mb = c as MonoBehaviour;
            if (b != null && sendMessages)
            {
                if (disable && b.m_EnableCalled) { if (mb != null) mb.StopAllCoroutines(); DisableComponent(b); }
                if (mb != null && b.m_Awoken) mb.CallMessage("OnDestroy");
            }
            if (mb != null) mb.StopAllCoroutines();
            c.m_Destroyed = true;
            if (!(c is Transform)) c.gameObject.m_Components.Remove(c);
            PlayerLoop.UnregisterComponent(c);
        }
    }
}
