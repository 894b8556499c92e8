/*
 * Drives a short-lived rat that snaps to the ground, faces mDir and runs straight along it,
 * speeding up each frame. It becomes killable after 0.5 seconds, and it removes itself after 5
 * seconds or when a periodic ground check finds no ground. A hit from a Ball or FastBall collider
 * destroys it, spawns a blood effect turned to match the ball's heading, and advances two
 * kill-count achievements kept in Prefs.
 */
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
        
        /// <summary>
        /// Casts 10 units down from 3 units above the rat, so ground is found only from 3 above to
        /// 7 below its current height; on a hit only y changes.
        /// </summary>
        public virtual bool AlignPos()
        {
            UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
            UnityEngine.Vector3 origin = this.gameObject.transform.position;
            origin.y = (origin.y + 3);
            if ((UnityEngine.Physics.Raycast(origin, UnityEngine.Vector3.down, out hit, 10, Layer.GroundMask)))
            {
                UnityEngine.Vector3 pos = this.transform.position;
                pos.y = hit.point.y;
                this.transform.position = pos;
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
            // Movement per second is mSpeed times mDir's length, so mDir's length scales the
            // speed.
            this.transform.LookAt((this.transform.position + this.mDir));
            this.mSpeed = 12;
            this.mMaxSpeed = 24;
            this.mDeltaSpeed = 1;
            this.animation.Play("idle");
            this.mTime = 0;
            // Volume ranges 0.8 to 1.3 and pitch 1 to 1.7 for variety between rats.
            Audio.PlayVolumePitch("rats", (0.8f + (UnityEngine.Random.value * 0.5f)), (1 + (UnityEngine.Random.value * 0.7f)));
        }
        
        public virtual void OnTriggerEnter(UnityEngine.Collider other)
        {
            // Hits during the first 0.5 seconds are ignored, and a Smashball instance must exist
            // because its velocity orients the blood.
            if ((this.mVulnerable 
                        && (Smashball.The) 
                        && ((other.gameObject.layer == Layer.Ball) || (other.gameObject.layer == Layer.FastBall))))
            {
                Audio.PlayVolumePitch("rat_splat", (0.8f + (UnityEngine.Random.value * 0.5f)), (0.9f + (UnityEngine.Random.value * 0.2f)));
                UnityEngine.Object.Destroy(this.gameObject);
                var bloodPrefab = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("RatBloodEffect")));
                var blood = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(bloodPrefab)));
                UnityEngine.Vector3 ballVel = Smashball.The.mBallVelBefore;
                // Heading in degrees measured from +z toward +x; a ball moving along +x gives 90,
                // so the blood turns 360.
                var angle = (UnityEngine.Mathf.Atan2(ballVel.x, ballVel.z) * UnityEngine.Mathf.Rad2Deg);
                blood.transform.position = this.transform.position;
                blood.transform.rotation = UnityEngine.Quaternion.identity;
                blood.transform.Rotate(0, (270 + angle), 0);
                blood.AddComponent(typeof(SelfPurge));
                var kills = Prefs.GetInt("ratkiller", 0);
                kills++;
                Prefs.SetInt("ratkiller", kills);
                // Progress is kills times 5, reaching 100 at 20 kills; later kills are not
                // reported until kill 100 reports the second achievement.
                if ((kills <= 20))
                {
                    GameCenterBinding.reportAchievement("ratkiller", (kills * 5));
                }
                if ((kills == 100))
                {
                    GameCenterBinding.reportAchievement("ratdevastator", 100);
                }
            }
        }
        
        public virtual void Update()
        {
            this.mTime = (this.mTime + UnityEngine.Time.deltaTime);
            // The flag only ever turns on; nothing here turns it off again.
            if (((this.mTime > 0.5f) 
                        && (this.mVulnerable == false)))
            {
                this.mVulnerable = true;
            }
            if ((this.mTime > 5))
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
            // Speed rises by mDeltaSpeed every frame regardless of frame time; from 12 to 24 takes
            // 12 frames.
            this.transform.position = (this.transform.position + (this.mDir * (this.mSpeed * UnityEngine.Time.deltaTime)));
            if ((this.mSpeed < this.mMaxSpeed))
            {
                this.mSpeed = (this.mSpeed + this.mDeltaSpeed);
            }
            // The ground check runs only on frames where the shared counter is a multiple of 37;
            // losing the ground removes the rat.
            if ((((Game.gOptimizer % 37) == 0) && (this.AlignPos() == false)))
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
        
        public virtual void Main()
        {
        }
    }
