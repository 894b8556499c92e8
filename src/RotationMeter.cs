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
                var r = this.gameObject.transform.forward;
                var e = UnityEngine.Vector3.Angle(this.mRotBefore, r);
                this.mRotBefore = r;
                if ((this.rigidbody.angularVelocity.y > 0))
                {
                    this.mRotDelta = (this.mRotDelta + e);
                }
                else
                {
                    this.mRotDelta = (this.mRotDelta - e);
                }
            }
        }
        
        public virtual void Main()
        {
        }
    }
