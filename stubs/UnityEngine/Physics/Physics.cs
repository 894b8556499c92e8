// Stand-in for UnityEngine's Physics (plain physics, not Unity's): gravity, ray casts against collider bounds (spheres exact),
// OverlapSphere against bounds, ignored layer pairs; as in Unity 4, ray casts hit triggers and skip colliders that contain the origin.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity { get; set; } = DefaultGravity;
        public static float bounceThreshold { get; set; } = 2f;

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out RaycastHit _, distance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit h in HostRay(origin, direction, distance, layerMask))
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Object.HostAll<Collider>())
            {
                if (!HostLive(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                HostShape s = c.HostGetShape();
                float reach = s.sphere ? radius + s.r : radius;
                Vector3 q = s.sphere ? s.c : Vector3.Max(s.min, Vector3.Min(s.max, position));
                if ((q - position).sqrMagnitude <= reach * reach) found.Add(c);
            }
            return found.ToArray();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            // Layers outside 0 to 31 are silently ignored here, whereas Unity reports an error for
            // them.
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) return;
            if (ignore) { sLayerIgnore[layer1] |= 1u << layer2; sLayerIgnore[layer2] |= 1u << layer1; }
            else { sLayerIgnore[layer1] &= ~(1u << layer2); sLayerIgnore[layer2] &= ~(1u << layer1); }
        }

        internal static bool HostLive(Collider c) =>
            c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;

        static List<RaycastHit> HostRay(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            Vector3 d = direction.normalized;
            foreach (Collider c in Object.HostAll<Collider>())
            {
                if (!HostLive(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (HostRayShape(c.HostGetShape(), origin, d, distance, out float t, out Vector3 n))
                    hits.Add(new RaycastHit(origin + d * t, n, t, c));
            }
            return hits;
        }

        internal static bool HostRayShape(HostShape s, Vector3 o, Vector3 d, float maxDist, out float t, out Vector3 n)
        {
            t = 0f; n = Vector3.zero;
            if (d.sqrMagnitude < 1e-12f) return false;
            if (s.sphere)
            {
                Vector3 m = o - s.c;
                float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - s.r * s.r;
                if (cc <= 0f || b > 0f) return false;
                float disc = b * b - cc;
                if (disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                if (t > maxDist) return false;
                n = s.r > 0f ? (o + d * t - s.c) / s.r : -d;
                return true;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < s.min[i] || o[i] > s.max[i]) return false;
                    continue;
                }
                float t1 = (s.min[i] - o[i]) / d[i], t2 = (s.max[i] - o[i]) / d[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0f || tmin > maxDist) return false;
            t = tmin;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            return true;
        }
    }
}
