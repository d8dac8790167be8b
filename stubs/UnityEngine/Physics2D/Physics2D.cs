// Engine stand-in (written for this project): the 2D physics types the scripts use. Physics2D.Simulate is stepped
// every fixed step by the player loop (the step itself is in Physics2DStep.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public float mass = 1f;
        public float drag;
        public bool simulated = true;
        [NonSerialized] internal Vector2 m_Force;
        public Rigidbody2D() { Physics2D.s_Bodies.Add(this); }

        /// <summary>
        /// Reading and writing position goes straight to the transform at once and keeps its z. In
        /// Unity a write moves the body, and the transform follows after the next physics step.
        /// </summary>
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / Mathf.Max(mass, 1e-4f);
            else m_Force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static partial class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        internal static void Simulate(float dt) { Step(dt); }
        static partial void Step(float dt);
        internal static void Reset() { gravity = new Vector2(0f, -9.81f); s_Ignored.Clear(); ResetState(); }

        // The project's layer collision matrix: pairs of layers whose colliders never touch.
        static readonly HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();
        /// <summary>
        /// Layer numbers are not range-checked here. Unity rejects layers outside 0 to 31.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            (int, int) key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) s_Ignored.Add(key); else s_Ignored.Remove(key);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_Ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2))); }
        static partial void ResetState();
    }
}
