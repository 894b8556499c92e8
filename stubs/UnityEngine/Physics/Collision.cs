// Stand-in for UnityEngine's Collision, ContactPoint and RaycastHit (plain physics, not Unity's): the payloads of collision messages and ray casts.
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 mPoint, mNormal;
        public Vector3 point => mPoint;
        public Vector3 normal => mNormal;
    }

    public class Collision
    {
        internal Rigidbody mRigidbody;
        internal Collider mCollider;
        internal ContactPoint[] mContacts = new ContactPoint[0];

        public Rigidbody rigidbody => mRigidbody;
        public Collider collider => mCollider;
        public GameObject gameObject => mRigidbody != null ? mRigidbody.gameObject : mCollider != null ? mCollider.gameObject : null;
        /// <summary>
        /// Returns the same array on every read, where Unity hands out a new array each time.
        /// </summary>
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
    }
}
