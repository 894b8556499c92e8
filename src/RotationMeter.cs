/*
 * Accumulates a signed rotation total in degrees for a rigidbody while it is awake, sampling every
 * fifth value of the shared optimizer counter. Each sample adds or subtracts the angle the forward
 * vector turned since the last sample.
 */
using System;
[Serializable]
public class RotationMeter : UnityEngine.MonoBehaviour
    {
        public float mRotDelta;
        
        public UnityEngine.Vector3 mRotBefore;
        
        public virtual void Start()
        {
            this.mRotBefore = this.gameObject.transform.forward;
        }
        
        public virtual void Update()
        {
            if ((((this.rigidbody.IsSleeping() == false) 
                        && ((Game.gOptimizer % 5) == 0))))
            {
                var forward = this.gameObject.transform.forward;
                // Vector3.Angle is unsigned (0 to 180), so the sign comes from the sign of the y
                // angular velocity.
                var angle = UnityEngine.Vector3.Angle(this.mRotBefore, forward);
                this.mRotBefore = forward;
                if ((this.rigidbody.angularVelocity.y > 0))
                {
                    this.mRotDelta = (this.mRotDelta + angle);
                }
                else
                {
                    this.mRotDelta = (this.mRotDelta - angle);
                }
            }
        }
        
        public virtual void Main()
        {
        }
    }
