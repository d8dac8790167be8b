// Engine stand-in (written for this project): the 2D physics step. Bodies move by gravity, forces and velocity;
// colliders (axis-aligned boxes, circles) touch; triggers get OnTriggerEnter2D/Exit2D, solid contacts push dynamic
// bodies out with a fully bouncy reflection and send OnCollisionEnter2D/Stay2D/Exit2D, on both sides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics2D
    {
        const float Skin = 0.01f; // solid colliders this close count as touching (Unity's default contact offset)
        internal static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        static Dictionary<(int, int), Contact> s_Contacts = new Dictionary<(int, int), Contact>();

        class Shape { public Collider2D col; public Rigidbody2D body; public Vector2 c, h; public float r; public bool circle; }
        class Contact { public Collider2D a, b; public Rigidbody2D ba, bb; public bool trigger; }

        static partial void ResetState() { s_Bodies.Clear(); s_Contacts.Clear(); }

        static partial void Step(float dt)
        {
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            foreach (Rigidbody2D rb in s_Bodies.ToArray())
            {
                if (!rb.simulated || !rb.gameObject.activeInHierarchy) continue;
                if (!rb.isKinematic)
                {
                    rb.velocity += (gravity * rb.gravityScale + rb.m_Force * InvMass(rb)) * dt;
                    if (rb.drag > 0f) rb.velocity *= 1f / (1f + rb.drag * dt);
                }
                rb.m_Force = Vector2.zero;
                // Only position is integrated: angularVelocity is never applied, so no body ever
                // turns. Unity rotates bodies by their angular velocity.
                Move(rb, rb.velocity * dt);
            }

            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D col in PlayerLoop.Live<Collider2D>())
            {
                Rigidbody2D rb = col.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                Shape s = new Shape { col = col, body = rb };
                Measure(s);
                shapes.Add(s);
            }

            Dictionary<(int, int), Contact> now = new Dictionary<(int, int), Contact>();
            List<Action> events = new List<Action>();
            for (int i = 0; i < shapes.Count; i++)
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if ((a.body == null && b.body == null) || ReferenceEquals(a.body, b.body)) continue;
                    if (GetIgnoreLayerCollision(a.col.gameObject.layer, b.col.gameObject.layer)) continue;
                    bool trigger = a.col.isTrigger || b.col.isTrigger;
                    float ia = InvMass(a.body), ib = InvMass(b.body);
                    if (!trigger && ia + ib == 0f) continue; // kinematic and static colliders do not collide
                    Vector2 n, p; float depth;
                    Overlap(a, b, out n, out depth, out p);
                    if (trigger ? depth <= 0f : depth <= -Skin) continue;

                    (int, int) key = Key(a.col, b.col);
                    Contact old;
                    bool had = s_Contacts.TryGetValue(key, out old) && old.trigger == trigger;
                    now[key] = new Contact { a = a.col, b = b.col, ba = a.body, bb = b.body, trigger = trigger };
                    Collider2D ca = a.col, cb = b.col;
                    Rigidbody2D ra = a.body, rbb = b.body;
                    if (trigger)
                    {
                        if (!had) events.Add(() => { Send(ca, ra, "OnTriggerEnter2D", cb); Send(cb, rbb, "OnTriggerEnter2D", ca); });
                        continue;
                    }
                    Vector2 va = Vel(a.body), vb = Vel(b.body);
                    if (depth > 0f)
                    {
                        if (ia > 0f) Move(a.body, -n * (depth * ia / (ia + ib)));
                        if (ib > 0f) Move(b.body, n * (depth * ib / (ia + ib)));
                        Measure(a); Measure(b);
                    }
                    float approach = Vector2.Dot(va - vb, n);
                    if (approach > 0f)
                    {
                        // The factor 2 makes every solid contact perfectly elastic and
                        // frictionless, whatever the colliders. With no material set, Unity uses
                        // bounciness 0 and friction 0.4, so its bodies settle instead of
                        // rebounding forever.
                        float impulse = 2f * approach / (ia + ib);
                        if (ia > 0f) a.body.velocity -= n * (impulse * ia);
                        if (ib > 0f) b.body.velocity += n * (impulse * ib);
                    }
                    string msg = had ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                    // Each collision carries a single contact point, the middle of the overlap. In
                    // Unity a box resting on a box usually reports two points.
                    Collision2D toA = Hit(cb, new[] { new ContactPoint2D { point = p } });
                    Collision2D toB = Hit(ca, new[] { new ContactPoint2D { point = p } });
                    events.Add(() => { Send(ca, ra, msg, toA); Send(cb, rbb, msg, toB); });
                }

            foreach (KeyValuePair<(int, int), Contact> kv in s_Contacts)
            {
                Contact c, o = kv.Value;
                if (now.TryGetValue(kv.Key, out c) && c.trigger == o.trigger) continue;
                if (o.trigger) events.Insert(0, () => { Send(o.a, o.ba, "OnTriggerExit2D", o.b); Send(o.b, o.bb, "OnTriggerExit2D", o.a); });
                else events.Insert(0, () =>
                {
                    Send(o.a, o.ba, "OnCollisionExit2D", Hit(o.b, new ContactPoint2D[0]));
                    Send(o.b, o.bb, "OnCollisionExit2D", Hit(o.a, new ContactPoint2D[0]));
                });
            }
            s_Contacts = now;
            foreach (Action e in events) e();
        }

        static (int, int) Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        static float InvMass(Rigidbody2D rb) { return rb != null && !rb.isKinematic ? 1f / Mathf.Max(rb.mass, 1e-4f) : 0f; }
        static Vector2 Vel(Rigidbody2D rb) { return rb != null ? rb.velocity : Vector2.zero; }

        static void Move(Rigidbody2D rb, Vector2 d)
        {
            if (d.x == 0f && d.y == 0f) return;
            Transform t = rb.transform;
            Vector3 p = t.position;
            t.position = new Vector3(p.x + d.x, p.y + d.y, p.z);
        }

        static Collision2D Hit(Collider2D other, ContactPoint2D[] contacts)
        {
            return new Collision2D { collider = other, contacts = contacts };
        }

        // Messages go to every script on the collider's object (Unity sends them to disabled scripts too), and to the
        // body's object when that is another one.
        static void Send(Collider2D self, Rigidbody2D body, string msg, object arg)
        {
            GameObject go = self.gameObject;
            Deliver(go, msg, arg);
            if (body != null && !ReferenceEquals(body.gameObject, go)) Deliver(body.gameObject, msg, arg);
        }

        static void Deliver(GameObject go, string msg, object arg)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && go.activeInHierarchy) mb.CallMessage(msg, arg);
            }
        }

        // World centre and extent: boxes axis-aligned, circles with the radius times the larger scale.
        static void Measure(Shape s)
        {
            Transform t = s.col.transform;
            Vector3 scale = t.lossyScale;
            s.c = t.TransformPoint(new Vector3(s.col.offset.x, s.col.offset.y, 0f));
            BoxCollider2D box = s.col as BoxCollider2D;
            CircleCollider2D circle = s.col as CircleCollider2D;
            s.circle = box == null;
            // Box size is scaled by lossyScale, but rotation is ignored, so a turned box still
            // collides as an upright one. Unity's box turns with its transform.
            if (box != null) s.h = new Vector2(Mathf.Abs(box.size.x * scale.x), Mathf.Abs(box.size.y * scale.y)) * 0.5f;
            else s.r = (circle != null ? circle.radius : 0f) * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
        }

        // n: the contact normal from a towards b; depth: how far they overlap (negative: the gap); p: the contact point.
        static void Overlap(Shape a, Shape b, out Vector2 n, out float depth, out Vector2 p)
        {
            Vector2 d = b.c - a.c;
            if (a.circle && b.circle)
            {
                float dist = d.magnitude;
                n = dist > 1e-5f ? d / dist : Vector2.up;
                depth = a.r + b.r - dist;
                p = a.c + n * a.r;
            }
            else if (!a.circle && !b.circle)
            {
                float px = a.h.x + b.h.x - Mathf.Abs(d.x), py = a.h.y + b.h.y - Mathf.Abs(d.y);
                if (px < py) { n = new Vector2(d.x < 0f ? -1f : 1f, 0f); depth = px; }
                else { n = new Vector2(0f, d.y < 0f ? -1f : 1f); depth = py; }
                p = new Vector2((Mathf.Max(a.c.x - a.h.x, b.c.x - b.h.x) + Mathf.Min(a.c.x + a.h.x, b.c.x + b.h.x)) * 0.5f,
                                (Mathf.Max(a.c.y - a.h.y, b.c.y - b.h.y) + Mathf.Min(a.c.y + a.h.y, b.c.y + b.h.y)) * 0.5f);
            }
            else if (a.circle) { Overlap(b, a, out n, out depth, out p); n = -n; }
            else
            {
                // a box, b circle: the box's point nearest the circle's centre.
                p = new Vector2(Mathf.Clamp(b.c.x, a.c.x - a.h.x, a.c.x + a.h.x), Mathf.Clamp(b.c.y, a.c.y - a.h.y, a.c.y + a.h.y));
                Vector2 e = b.c - p;
                float dist = e.magnitude;
                if (dist > 1e-5f) { n = e / dist; depth = b.r - dist; return; }
                float px = a.h.x - Mathf.Abs(d.x), py = a.h.y - Mathf.Abs(d.y); // centre inside: out by the nearest side
                if (px < py) { n = new Vector2(d.x < 0f ? -1f : 1f, 0f); depth = px + b.r; p.x = a.c.x + n.x * a.h.x; }
                else { n = new Vector2(0f, d.y < 0f ? -1f : 1f); depth = py + b.r; p.y = a.c.y + n.y * a.h.y; }
            }
        }
    }
}
