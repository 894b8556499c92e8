// Stand-in for UnityEngine.TrackedReference (base of AnimationState): true when not null.
namespace UnityEngine
{
    public class TrackedReference
    {
        protected TrackedReference() { }
        /// <summary>
        /// This stub checks only for null; Unity's also gives false once the native object behind
        /// the reference is gone.
        /// </summary>
        public static implicit operator bool(TrackedReference r) => r is not null;
    }
}
