// Stand-in for UnityEngine's Collision, ContactPoint and RaycastHit (plain physics, not Unity's): the payloads of collision messages and ray casts.
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 mPoint, mNormal;
        internal Collider mThis, mOther;
        public Vector3 point => mPoint;
        public Vector3 normal => mNormal;
        public Collider thisCollider => mThis;
        public Collider otherCollider => mOther;
    }

    public class Collision
    {
        internal Rigidbody mRigidbody;
        internal Collider mCollider;
        internal Vector3 mRelativeVelocity;
        internal ContactPoint[] mContacts = new ContactPoint[0];

        public Vector3 relativeVelocity => mRelativeVelocity;
        public Rigidbody rigidbody => mRigidbody;
        public Collider collider => mCollider;
        public Transform transform => mRigidbody != null ? mRigidbody.transform : mCollider != null ? mCollider.transform : null;
        public GameObject gameObject => mRigidbody != null ? mRigidbody.gameObject : mCollider != null ? mCollider.gameObject : null;
        public ContactPoint[] contacts => mContacts;
    }

    public struct RaycastHit
    {
        Vector3 mPoint, mNormal;
        float mDistance;
        Collider mCollider;

        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            mPoint = point; mNormal = normal; mDistance = distance; mCollider = collider;
        }

        public Vector3 point { get => mPoint; set => mPoint = value; }
        public Vector3 normal { get => mNormal; set => mNormal = value; }
        public float distance { get => mDistance; set => mDistance = value; }
        public Collider collider => mCollider;
        public Rigidbody rigidbody => mCollider != null ? mCollider.attachedRigidbody : null;
        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                return rb != null ? rb.transform : mCollider != null ? mCollider.transform : null;
            }
        }
    }
}
