// Stand-in for UnityEngine's physics simulation (plain physics, not Unity's): one fixed step moves the rigidbodies, holds the joints,
// pushes bodies out of what they overlap (bounds; spheres exact) and sends OnCollisionEnter/Exit and OnTriggerEnter/Stay/Exit.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal readonly struct HostPair : IEquatable<HostPair>
    {
        public readonly Object a, b;
        public HostPair(Object a, Object b) { this.a = a; this.b = b; }
        public bool Equals(HostPair o) =>
            (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
        public override bool Equals(object o) => o is HostPair p && Equals(p);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
    }

    public static partial class Physics
    {
        const float Skin = 0.01f;
        const int MaxSubsteps = 16;
        const float BigSize = 24f;

        sealed class Entry
        {
            public Collider col;
            public Rigidbody rb;
            public HostShape s;
            public bool mover;
            public int index;
        }

        sealed class Contact
        {
            public Collider a, b;
            public Rigidbody ra, rb;
            public Vector3 point, normal;
        }

        static readonly uint[] sLayerIgnore = new uint[32];
        static Dictionary<HostPair, Contact> sCollisions = new Dictionary<HostPair, Contact>();
        static Dictionary<HostPair, Contact> sTriggers = new Dictionary<HostPair, Contact>();

        internal static void HostReset()
        {
            Array.Clear(sLayerIgnore, 0, sLayerIgnore.Length);
            sCollisions = new Dictionary<HostPair, Contact>();
            sTriggers = new Dictionary<HostPair, Contact>();
            gravity = DefaultGravity;
            bounceThreshold = 2f;
        }

        internal static void HostStep(float dt)
        {
            if (dt <= 0f) return;
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (Rigidbody r in Object.HostAll<Rigidbody>())
                if (r != null && r.gameObject != null && r.gameObject.activeInHierarchy) bodies.Add(r);
            List<Joint> joints = new List<Joint>();
            HashSet<HostPair> jointed = new HashSet<HostPair>();
            foreach (Joint j in Object.HostAll<Joint>())
            {
                if (j == null || j.gameObject == null || !j.gameObject.activeInHierarchy) continue;
                joints.Add(j);
                Rigidbody own = j.GetComponent<Rigidbody>(), other = j.connectedBody;
                if (own != null && other != null) jointed.Add(new HostPair(own, other));
            }

            List<Entry> entries = new List<Entry>();
            List<Entry> movers = new List<Entry>(), statics = new List<Entry>(), bigStatics = new List<Entry>();
            float maxWidth = 0f;
            Dictionary<Rigidbody, List<Entry>> byBody = new Dictionary<Rigidbody, List<Entry>>(ReferenceEqualityComparer.Instance);
            foreach (Collider c in Object.HostAll<Collider>())
            {
                if (!HostLive(c)) continue;
                Entry e = new Entry { col = c, rb = c.attachedRigidbody, index = entries.Count };
                e.s = c.HostGetShape();
                entries.Add(e);
                if (e.rb == null)
                {
                    if (e.s.max.x - e.s.min.x > BigSize) bigStatics.Add(e);
                    else { statics.Add(e); maxWidth = Math.Max(maxWidth, e.s.max.x - e.s.min.x); }
                    continue;
                }
                e.mover = true;
                if (!byBody.TryGetValue(e.rb, out List<Entry> list)) byBody[e.rb] = list = new List<Entry>();
                list.Add(e);
                movers.Add(e);
            }

            statics.Sort((x, y) => x.s.min.x.CompareTo(y.s.min.x));
            float[] staticMinX = new float[statics.Count];
            for (int i = 0; i < statics.Count; i++) staticMinX[i] = statics[i].s.min.x;

            foreach (Rigidbody r in bodies) r.HostIntegrate(dt);

            // When a fast body would pass near anything, the whole step splits into up to
            // MaxSubsteps equal moves for every body, so thin colliders are not skipped; Unity
            // runs one discrete step per fixed update unless a body uses continuous collision
            // detection.
            int steps = 1;
            foreach (Rigidbody r in bodies)
            {
                if (!r.HostDynamic || r.HostSleeping || !byBody.TryGetValue(r, out List<Entry> list)) continue;
                float ext = float.PositiveInfinity;
                Vector3 move = r.velocity * dt, lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
                foreach (Entry e in list)
                {
                    for (int i = 0; i < 3; i++) ext = Math.Min(ext, (e.s.max[i] - e.s.min[i]) * 0.5f);
                    lo = Vector3.Min(lo, Vector3.Min(e.s.min, e.s.min + move));
                    hi = Vector3.Max(hi, Vector3.Max(e.s.max, e.s.max + move));
                }
                ext = Math.Max(ext, 1f); // small bodies (chain links) sub-step by half a unit at most
                int need = Math.Min(MaxSubsteps, (int)Math.Ceiling(move.magnitude / (0.5f * ext)));
                if (need > steps && AnyNear(lo, hi, r, entries, bigStatics, statics, staticMinX, maxWidth)) steps = need;
            }
            float h = dt / steps;
            Joint.HostSet jointSet = Joint.HostGather(joints);

            Dictionary<HostPair, Contact> touching = new Dictionary<HostPair, Contact>();
            Dictionary<HostPair, Contact> inside = new Dictionary<HostPair, Contact>();
            List<HostPair> touchOrder = new List<HostPair>(), insideOrder = new List<HostPair>();
            for (int step = 0; step < steps; step++)
            {
                foreach (Rigidbody r in bodies) r.HostMove(h);
                Joint.HostSolve(jointSet);
                foreach (Entry e in entries)
                    if (e.mover) e.s = e.col.HostGetShape();

                foreach (Entry ea in movers)
                {
                    foreach (Entry eb in movers)
                        if (eb.index > ea.index && !ReferenceEquals(ea.rb, eb.rb))
                            HostCollide(ea, eb, h, jointed, byBody, touching, touchOrder, inside, insideOrder);
                    foreach (Entry eb in bigStatics)
                        HostCollide(ea, eb, h, jointed, byBody, touching, touchOrder, inside, insideOrder);
                    float from = ea.s.min.x - maxWidth - Skin;
                    int first = Array.BinarySearch(staticMinX, from);
                    if (first < 0) first = ~first;
                    while (first > 0 && staticMinX[first - 1] >= from) first--;
                    for (int i = first; i < statics.Count && staticMinX[i] <= ea.s.max.x + Skin; i++)
                        HostCollide(ea, statics[i], h, jointed, byBody, touching, touchOrder, inside, insideOrder);
                }
            }

            foreach (Rigidbody r in bodies) r.HostEndStep();

            List<Action> sends = new List<Action>();
            // Pairs that stay in contact get no message here, while Unity sends them
            // OnCollisionStay every physics step.
            foreach (HostPair p in touchOrder)
                if (!sCollisions.ContainsKey(p)) { Contact c = touching[p]; sends.Add(() => SendCollision("OnCollisionEnter", c)); }
            foreach (KeyValuePair<HostPair, Contact> kv in sCollisions)
                if (!touching.ContainsKey(kv.Key))
                {
                    Contact c = kv.Value;
                    if (c.ra != null && c.ra.HostSleeping && c.a && c.a.enabled) c.ra.WakeUp();
                    if (c.rb != null && c.rb.HostSleeping && c.b && c.b.enabled) c.rb.WakeUp();
                    sends.Add(() => SendCollision("OnCollisionExit", c));
                }
            foreach (HostPair p in insideOrder)
            {
                Contact c = inside[p];
                string msg = sTriggers.ContainsKey(p) ? "OnTriggerStay" : "OnTriggerEnter";
                sends.Add(() => SendTrigger(msg, c));
            }
            foreach (KeyValuePair<HostPair, Contact> kv in sTriggers)
                if (!inside.ContainsKey(kv.Key)) { Contact c = kv.Value; sends.Add(() => SendTrigger("OnTriggerExit", c)); }
            sCollisions = touching;
            sTriggers = inside;
            foreach (Action send in sends) send();
        }

        static void HostCollide(Entry ea, Entry eb, float h, HashSet<HostPair> jointed, Dictionary<Rigidbody, List<Entry>> byBody,
            Dictionary<HostPair, Contact> touching, List<HostPair> touchOrder, Dictionary<HostPair, Contact> inside, List<HostPair> insideOrder)
        {
            HostShape sa = ea.s, sb = eb.s;
            if (sa.min.x > sb.max.x + Skin || sb.min.x > sa.max.x + Skin ||
                sa.min.y > sb.max.y + Skin || sb.min.y > sa.max.y + Skin ||
                sa.min.z > sb.max.z + Skin || sb.min.z > sa.max.z + Skin) return;
            Collider a = ea.col, b = eb.col;
            int la = a.gameObject.layer & 31, lb = b.gameObject.layer & 31;
            if ((sLayerIgnore[la] & (1u << lb)) != 0) return;
            HostPair key = new HostPair(a, b);
            Rigidbody ra = ea.rb, rb = eb.rb;
            Penetration(sa, sb, out Vector3 n, out float depth, out Vector3 point);

            if (a.isTrigger || b.isTrigger)
            {
                if (depth >= 0f && !inside.ContainsKey(key))
                {
                    inside[key] = new Contact { a = a, b = b, ra = ea.rb, rb = eb.rb, point = point, normal = n };
                    insideOrder.Add(key);
                }
                return;
            }
            if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions)) return; // triggers still see it (Unity 3)
            bool dynA = ra != null && ra.HostDynamic, dynB = rb != null && rb.HostDynamic;
            if ((!dynA && !dynB) || depth < -Skin) return;
            if (ra != null && rb != null && jointed.Count > 0 && jointed.Contains(new HostPair(ra, rb))) return;
            Vector3 va = ra != null ? ra.HostVelocity : Vector3.zero, vb = rb != null ? rb.HostVelocity : Vector3.zero;
            if (!touching.ContainsKey(key))
            {
                touching[key] = new Contact { a = a, b = b, ra = ra, rb = rb, point = point, normal = n };
                touchOrder.Add(key);
            }
            if (depth <= 0f) return;

            bool sleepA = dynA && ra.HostSleeping, sleepB = dynB && rb.HostSleeping;
            if (sleepA && !sleepB && vb.sqrMagnitude > 1e-4f) { ra.WakeUp(); sleepA = false; }
            if (sleepB && !sleepA && va.sqrMagnitude > 1e-4f) { rb.WakeUp(); sleepB = false; }
            float wa = dynA && !sleepA ? ra.HostInvMass : 0f, wb = dynB && !sleepB ? rb.HostInvMass : 0f;
            float w = wa + wb;
            if (w <= 0f) return;

            if (wa > 0f) { ra.HostPush(n * (depth * wa / w)); Reshape(ra, byBody); }
            if (wb > 0f) { rb.HostPush(n * (-depth * wb / w)); Reshape(rb, byBody); }

            Vector3 rel = va - vb;
            float vn = Vector3.Dot(rel, n);
            if (vn >= 0f) return;
            // Bounciness and dynamic friction are always averaged, and staticFriction is never
            // read. Unity combines them by each material's frictionCombine and bounceCombine, and
            // it holds resting contacts with static friction.
            PhysicMaterial ma = a.sharedMaterial, mb = b.sharedMaterial;
            float bounce = ((ma != null ? ma.bounciness : 0f) + (mb != null ? mb.bounciness : 0f)) * 0.5f;
            float friction = ((ma != null ? ma.dynamicFriction : 0.6f) + (mb != null ? mb.dynamicFriction : 0.6f)) * 0.5f;
            if (-vn < bounceThreshold) bounce = 0f;
            float jn = -(1f + bounce) * vn / w;
            Vector3 dv = n * jn;
            Vector3 vt = rel - n * vn;
            float tl = vt.magnitude;
            if (tl > 1e-6f)
            {
                // Spheres have no spin here: their sliding is damped by the larger angularDrag of
                // the sphere bodies in the pair instead of by friction. In Unity, friction turns a
                // sphere so that it rolls, and angular drag slows that spin.
                if (sa.sphere || sb.sphere)
                {
                    float roll = Math.Max(sa.sphere && ra != null ? ra.angularDrag : 0f, sb.sphere && rb != null ? rb.angularDrag : 0f);
                    dv -= vt / w * Math.Min(1f, roll * h);
                }
                else dv -= vt / tl * Math.Min(tl / w, friction * jn);
            }
            if (wa > 0f) ra.HostAddVelocity(dv * wa);
            if (wb > 0f) rb.HostAddVelocity(dv * -wb);
        }

        static bool AnyNear(Vector3 lo, Vector3 hi, Rigidbody self, List<Entry> entries, List<Entry> big, List<Entry> statics, float[] minX, float maxWidth)
        {
            foreach (Entry e in entries)
                if (e.mover && !ReferenceEquals(e.rb, self) && Overlaps(e.s, lo, hi)) return true;
            foreach (Entry e in big)
                if (Overlaps(e.s, lo, hi)) return true;
            int first = Array.BinarySearch(minX, lo.x - maxWidth - Skin);
            if (first < 0) first = ~first;
            while (first > 0 && minX[first - 1] >= lo.x - maxWidth - Skin) first--;
            for (int i = first; i < statics.Count && minX[i] <= hi.x + Skin; i++)
                if (Overlaps(statics[i].s, lo, hi)) return true;
            return false;
        }

        static bool Overlaps(HostShape s, Vector3 lo, Vector3 hi) =>
            s.min.x <= hi.x + Skin && s.max.x >= lo.x - Skin && s.min.y <= hi.y + Skin && s.max.y >= lo.y - Skin &&
            s.min.z <= hi.z + Skin && s.max.z >= lo.z - Skin;

        static void Reshape(Rigidbody r, Dictionary<Rigidbody, List<Entry>> byBody)
        {
            if (byBody.TryGetValue(r, out List<Entry> list))
                foreach (Entry e in list) e.s = e.col.HostGetShape();
        }

        // n points from b towards a; depth > 0 when they overlap (negative: the gap between them).
        static void Penetration(HostShape a, HostShape b, out Vector3 n, out float depth, out Vector3 point)
        {
            if (a.sphere && b.sphere)
            {
                Vector3 d = a.c - b.c;
                float dist = d.magnitude;
                n = dist > 1e-6f ? d / dist : Vector3.up;
                depth = a.r + b.r - dist;
                point = b.c + n * (b.r - depth * 0.5f);
                return;
            }
            if (a.sphere || b.sphere)
            {
                bool flip = b.sphere;
                HostShape s = flip ? b : a, box = flip ? a : b;
                Vector3 q = Vector3.Max(box.min, Vector3.Min(box.max, s.c));
                Vector3 d = s.c - q;
                float dist = d.magnitude;
                if (dist > 1e-6f)
                {
                    n = d / dist;
                    depth = s.r - dist;
                    point = q;
                }
                else
                {
                    BoxAxis(s.c, box, out int axis, out float sign, out float gap);
                    n = Vector3.zero;
                    n[axis] = sign;
                    depth = s.r + gap;
                    point = s.c;
                    point[axis] = sign > 0f ? box.max[axis] : box.min[axis];
                }
                if (flip) n = -n;
                return;
            }
            int best = 0;
            float bestOverlap = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Math.Min(a.max[i], b.max[i]) - Math.Max(a.min[i], b.min[i]);
                if (o < bestOverlap) { bestOverlap = o; best = i; }
            }
            n = Vector3.zero;
            n[best] = a.c[best] >= b.c[best] ? 1f : -1f;
            depth = bestOverlap;
            Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
            point = (lo + hi) * 0.5f;
            point[best] = n[best] > 0f ? b.max[best] : b.min[best];
        }

        // The face of the box nearest to a point inside it: its axis, outward sign and the distance to it.
        static void BoxAxis(Vector3 p, HostShape box, out int axis, out float sign, out float gap)
        {
            axis = 1; sign = 1f; gap = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float up = box.max[i] - p[i], down = p[i] - box.min[i];
                if (up < gap) { gap = up; axis = i; sign = 1f; }
                if (down < gap) { gap = down; axis = i; sign = -1f; }
            }
        }

        static void SendCollision(string message, Contact c)
        {
            if (c.a == null || c.b == null) return;
            Rigidbody ra = c.ra != null ? c.ra : null, rb = c.rb != null ? c.rb : null;
            // Each Collision gets a single contact point from the overlap of the two shapes, while
            // Unity lists one for each point where the real shapes touch.
            Collision forA = new Collision
            {
                mCollider = c.b, mRigidbody = rb,
                mContacts = new[] { new ContactPoint { mPoint = c.point, mNormal = c.normal } }
            };
            Collision forB = new Collision
            {
                mCollider = c.a, mRigidbody = ra,
                mContacts = new[] { new ContactPoint { mPoint = c.point, mNormal = -c.normal } }
            };
            Send(c.a, ra, message, forA);
            if (c.a != null && c.b != null) Send(c.b, rb, message, forB);
        }

        static void SendTrigger(string message, Contact c)
        {
            if (c.a == null || c.b == null) return;
            Send(c.a, c.ra, message, c.b);
            if (c.a != null && c.b != null) Send(c.b, c.rb, message, c.a);
        }

        static void Send(Collider self, Rigidbody body, string message, object arg)
        {
            GameObject go = self.gameObject;
            if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body == null) return;
            GameObject bgo = body.gameObject;
            if (bgo != null && !ReferenceEquals(bgo, go) && bgo.activeInHierarchy)
                bgo.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
