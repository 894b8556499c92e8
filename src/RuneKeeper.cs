/*
 * Base component for objects that can carry a rune; it holds the rune reference and forwards drop
 * and loss to it, and its empty hooks give subclasses Unity callbacks to override.
 */
using System;
[Serializable]
public class RuneKeeper : UnityEngine.MonoBehaviour
    {
        protected Rune mRune;
        
        public bool mPreventFromAreaAutoselect = false;
        
        public virtual bool IsRealRuneKeeper()
        {
            // A keeper counts as real only while holding a rune that has not been dropped;
            // RuneArea skips such keepers during gathering.
            return (((this.mRune != null) && (this.mRune.mTimeSinceDrop < 0)));
        }
        
        public virtual void SetRune(Rune aRune)
        {
            this.mRune = aRune;
        }
        
        public virtual void DropRune()
        {
            if ((this.mRune == null))
            {
                return;
            }
            this.mRune.Drop(this.gameObject);
        }
        
        public virtual void LostRune()
        {
            if ((this.mRune == null))
            {
                return;
            }
            // mRune is cleared only after Lost, so the area's reselection still sees this keeper
            // as real and skips it.
            this.mRune.Lost();
            this.mRune = null;
        }
        
        public virtual void Start() {}
        public virtual void Update() {}
        public virtual void Main() {}
        public virtual void OnTriggerEnter(UnityEngine.Collider aOther) {}
        public virtual void OnTriggerStay(UnityEngine.Collider aOther) {}
        public virtual void OnCollisionEnter(UnityEngine.Collision aCollision) {}
        public virtual void OnCollisionExit(UnityEngine.Collision aCollision) {}
        public virtual void OnBecameVisible() {}
        public virtual void OnBecameInvisible() {}
    }
