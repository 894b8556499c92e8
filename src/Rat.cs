using System;
[System.Serializable]
public class Rat : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Vector3 mDir;
        
        public float mSpeed;
        
        public float mMaxSpeed;
        
        public float mDeltaSpeed;
        
        public bool mVulnerable;
        
        public float mTime;
        
        public virtual bool AlignPos()
        {
            UnityEngine.RaycastHit f = default(UnityEngine.RaycastHit);
            UnityEngine.Vector3 e = this.gameObject.transform.position;
            e.y = (e.y + 3);
            if ((UnityEngine.Physics.Raycast(e, UnityEngine.Vector3.down, out f, 10, 256)))
            {
                var w = f.point.y;
                UnityEngine.Vector3 c = this.transform.position;
                c.y = w;
                this.transform.position = c;
                return true;
            }
            else
            {
                return false;
            }
        }
        
        public virtual void Start()
        {
            this.AlignPos();
            this.transform.LookAt((this.transform.position + this.mDir));
            this.mSpeed = 12;
            this.mMaxSpeed = 24;
            this.mDeltaSpeed = 1;
            this.animation.Play("idle");
            this.mTime = 0;
            Audio.PlayVolumePitch("rats", (0.8f + (UnityEngine.Random.value * 0.5f)), (1 + (UnityEngine.Random.value * 0.7f)));
        }
        
        public virtual void OnTriggerEnter(UnityEngine.Collider other)
        {
            if ((this.mVulnerable 
                        && ((bool)(Smashball.The)) 
                        && ((other.gameObject.layer == 10) || (other.gameObject.layer == 15))))
            {
                Audio.PlayVolumePitch("rat_splat", (0.8f + (UnityEngine.Random.value * 0.5f)), (0.9f + (UnityEngine.Random.value * 0.2f)));
                UnityEngine.Object.Destroy(this.gameObject);
                var a = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("RatBloodEffect")));
                var n = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(a)));
                UnityEngine.Vector3 v = Smashball.The.mBallVelBefore;
                var g = (UnityEngine.Mathf.Atan2(v.x, v.z) * (float)(57.29578));
                n.transform.position = this.transform.position;
                n.transform.rotation = UnityEngine.Quaternion.identity;
                n.transform.Rotate(0, (270 + g), 0);
                n.AddComponent(typeof(SelfPurge));
                var c = Prefs.GetInt("ratkiller", 0);
                c++;
                Prefs.SetInt("ratkiller", c);
                if ((c <= 20))
                {
                    GameCenterBinding.reportAchievement("ratkiller", (c * 5));
                }
                if ((c == 100))
                {
                    GameCenterBinding.reportAchievement("ratdevastator", 100);
                }
            }
        }
        
        public virtual void Update()
        {
            this.mTime = (this.mTime + UnityEngine.Time.deltaTime);
            if (((this.mTime > 0.5f) 
                        && (this.mVulnerable == false)))
            {
                this.mVulnerable = true;
            }
            if ((this.mTime > 5))
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
            this.transform.position = (this.transform.position + (this.mDir * (this.mSpeed * UnityEngine.Time.deltaTime)));
            if ((this.mSpeed < this.mMaxSpeed))
            {
                this.mSpeed = (this.mSpeed + this.mDeltaSpeed);
            }
            if ((((Game.gOptimizer % 37) == 0) && (this.AlignPos() == false)))
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
        
        public virtual void Main()
        {
        }
    }
