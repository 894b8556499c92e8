// Stand-in for UnityEngine's PhysicMaterial (plain physics, not Unity's): friction and bounciness, averaged between the two colliders of a contact.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }

        public PhysicMaterial() { }
    }
}
