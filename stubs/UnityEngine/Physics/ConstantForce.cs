// Stand-in for UnityEngine's ConstantForce (plain physics, not Unity's): while enabled, adds its forces to the Rigidbody of its GameObject each fixed step.
namespace UnityEngine
{
    public class ConstantForce : Behaviour
    {
        public Vector3 force { get; set; }
        public Vector3 relativeForce { get; set; }
        public Vector3 torque { get; set; }
        public Vector3 relativeTorque { get; set; }
    }
}
