// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider and MeshCollider (plain physics, not Unity's):
// each shape is an axis-aligned box in world space (spheres keep their radius), from the transform's position, rotation and lossyScale.
using System;

namespace UnityEngine
{
    internal struct HostShape
    {
        public Vector3 min, max, c;
        public float r;
        public bool sphere;
    }

    public class Collider : Component
    {
        bool mEnabled = true;
        PhysicMaterial mMaterial;

        public bool enabled { get => mEnabled; set => mEnabled = value; }
        public bool isTrigger { get; set; }
        /// <summary>
        /// Returns the shared material object itself, creating it once when null. Unity's material
        /// getter returns an instance copied from the shared material, so changing that instance
        /// leaves other colliders alone.
        /// </summary>
        public PhysicMaterial material { get => mMaterial ?? (mMaterial = new PhysicMaterial()); set => mMaterial = value; }
        public PhysicMaterial sharedMaterial { get => mMaterial; set => mMaterial = value; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                HostShape s = HostGetShape();
                Bounds b = new Bounds();
                b.SetMinMax(s.min, s.max);
                return b;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            HostShape s = HostGetShape();
            return Vector3.Max(s.min, Vector3.Min(s.max, position));
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!Physics.HostRayShape(HostGetShape(), ray.origin, ray.direction.normalized, distance, out float d, out Vector3 n)) return false;
            hitInfo = new RaycastHit(ray.origin + ray.direction.normalized * d, n, d, this);
            return true;
        }

        internal virtual HostShape HostGetShape() => HostBox(Vector3.zero, Vector3.one);

        internal HostShape HostBox(Vector3 center, Vector3 size)
        {
            Vector3 c = HostWorld(center, out Quaternion q, out Vector3 scale);
            Vector3 s = Vector3.Scale(size, scale) * 0.5f;
            Vector3 ax = q * new Vector3(s.x, 0f, 0f), ay = q * new Vector3(0f, s.y, 0f), az = q * new Vector3(0f, 0f, s.z);
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new HostShape { c = c, min = c - e, max = c + e };
        }

        // One walk up the hierarchy: the world point of a local point, the world rotation and the lossy scale.
        internal Vector3 HostWorld(Vector3 local, out Quaternion rotation, out Vector3 scale)
        {
            Vector3 v = local;
            rotation = Quaternion.identity;
            scale = Vector3.one;
            for (Transform t = transform; t != null; t = t.parent)
            {
                Quaternion lr = t.localRotation;
                Vector3 ls = t.localScale;
                v = t.localPosition + lr * Vector3.Scale(ls, v);
                rotation = lr * rotation;
                scale = Vector3.Scale(ls, scale);
            }
            return v;
        }

        internal static float HostMaxAbs(Vector3 v) => Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override HostShape HostGetShape() => HostBox(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override HostShape HostGetShape()
        {
            Vector3 c = HostWorld(center, out Quaternion q, out Vector3 sc);
            float r = Math.Abs(radius) * HostMaxAbs(sc);
            Vector3 e = new Vector3(r, r, r);
            return new HostShape { c = c, r = r, sphere = true, min = c - e, max = c + e };
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override HostShape HostGetShape()
        {
            Vector3 c = HostWorld(center, out Quaternion q, out Vector3 sc);
            int d = direction < 0 || direction > 2 ? 1 : direction;
            float axisScale = Math.Abs(sc[d]);
            float r = Math.Abs(radius) * Math.Max(Math.Abs(sc[(d + 1) % 3]), Math.Abs(sc[(d + 2) % 3]));
            float half = Math.Max(0f, Math.Abs(height) * axisScale * 0.5f - r);
            Vector3 axis = Vector3.zero;
            axis[d] = 1f;
            axis = q * axis * half;
            Vector3 e = new Vector3(Math.Abs(axis.x) + r, Math.Abs(axis.y) + r, Math.Abs(axis.z) + r);
            return new HostShape { c = c, min = c - e, max = c + e };
        }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// The mesh plays no part: the shape is the box HostBounds, a unit cube by default, while
        /// Unity's MeshCollider collides against the triangles of its mesh.
        /// </summary>
        public Bounds HostBounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
        internal override HostShape HostGetShape() => HostBox(HostBounds.center, HostBounds.size);
    }
}
