/*
 * Runs turret cannons that track the ball and fire homing cannon balls at it. Each Cannon enables
 * itself while the ball's ring is within range of its head. It turns the head toward the ring,
 * starts a charge effect 0.2 seconds before each shot, and fires on a timer unless a raycast is
 * blocked. Each CannonBall speeds up, steers toward the ring until it passes it, and explodes when
 * it hits the ball or a surface. A ground hit may spawn a skeleton for the ball's creator. Balls
 * clean themselves up by adding purge components.
 */
using UnityEngine;
using System;

[Serializable]
public class Cannon : MonoBehaviour {

	public float			mDefaultBetweenIssueTime;
	private float			mBetweenIssueTime;
	private float			mTime;

	private int				mState;

	public GameObject		mAffector;
	public GameObject		mCollectEffect;
	public GameObject		mHead;

	public GameObject		mBall;

	public float			mRange;
	public bool				mKeepYStart;
	private float			mSqrRange;

	private bool			mActive;

	
	public virtual	void	Restart()
	{
		mActive = true;
		
		// A random start time keeps cannons with the same interval from firing together.
		mTime = UnityEngine.Random.value * mDefaultBetweenIssueTime;
		mBetweenIssueTime = mDefaultBetweenIssueTime;
		
		foreach (Transform tr in mCollectEffect.transform)
		{
			if (tr.gameObject && tr.gameObject.particleEmitter)
			{
				tr.gameObject.particleEmitter.emit = false;
			}
		}
		
		mState = 0;

		// A range of zero or less falls back to 30 units, squared once here for the distance
		// checks.
		if (!(mRange > 0))
			mRange = 30.0f;
		
		mSqrRange = mRange*mRange;
	}
	
	public virtual	void	Start()
	{
		animation.Stop();
		
		Restart();
	}

	public virtual void Update() {
	    // An inactive cannon still runs its range check on frames where the optimizer counter is a
	    // multiple of 7, so it can wake up again.
	    if (mActive || Game.gOptimizer % 7 == 0) {
	        mTime += Time.deltaTime;
	        if (Smashball.The && Smashball.mHealth > 0) {
	            if (CheckPoint.gDockIndex < 0) {
					// The ring position is taken in the head's local space, so the range check and
					// the aim angle are both relative to the head.
					Vector3 targetV = mHead.transform.InverseTransformPoint(Smashball.mRingPos);
					float distance = targetV.sqrMagnitude;
					if (mActive && distance > mSqrRange)
						mActive = false;
						
					if (!mActive && distance < mSqrRange)
						Restart();

					if (mActive)	
					{
	            		float angel = Mathf.Atan2(targetV.y, targetV.x) * Mathf.Rad2Deg;
						// Rotating by the local angle each frame turns the head's x axis toward
						// the ring.
						mHead.transform.Rotate(0, 0, angel);

                        // State 0 waits until 0.2 seconds before the interval, starts the charge
                        // particles and moves to state 1. State 1 fires once the full interval has
                        // passed.
                        if (mState == 0 && mTime > (mBetweenIssueTime - 0.2f))
							{
							foreach (Transform tr in mCollectEffect.transform)
							{
		                    	if (tr.gameObject && tr.gameObject.particleEmitter)
		                    	{
		                        	tr.gameObject.particleEmitter.emit = true;
		                    	}
							}

							mState = 1;
						}

						if (mState == 1 && mTime > (mBetweenIssueTime))
							{
							mTime = 0;
							Shoot();
						}
					}
	            }
	            else
	                mActive = false;
	        }
	        else
	            mActive = false;
	    }				
	}

	
	public virtual void Shoot()
	{
		if (Smashball.mHealth <= 0)
			return;
		
				Vector3	target = Smashball.mRingPos;
				Vector3	dir = target - mAffector.transform.position;
				float	pureDistance = dir.magnitude;
		dir.Normalize();
		
		// If the line to the ring is blocked, the cannon retries with a 0.3 second interval.
		// Update has already set the time to zero, so the charge starts at 0.1 seconds.
		if (Physics.Raycast(mAffector.transform.position, dir, pureDistance, 16640))
		{
			mBetweenIssueTime = 0.3f;
			mState = 0;
			return;
		}

		
				GameObject	ball = Resources.Load("CannonBallPrefab", typeof(GameObject)) as GameObject;	
				mBall = Instantiate(ball) as GameObject;
				mBall.transform.position = mAffector.transform.position;
						
		// With mKeepYStart set, the ball flies flat along the horizontal part of the aim.
		if (mKeepYStart)
		{
			dir.y = 0;
			dir.Normalize();
		}
					
				CannonBall	cb = mBall.GetComponent(typeof(CannonBall)) as CannonBall;
		cb.Go(dir);

		foreach (Transform tr in mCollectEffect.transform)
		{
			if (tr.gameObject && tr.gameObject.particleEmitter)
			{
				tr.gameObject.particleEmitter.emit = false;
			}
		}
				
		mBetweenIssueTime = mDefaultBetweenIssueTime;
		mState = 0; 
	}

}

[Serializable]
public class CannonBall : MonoBehaviour {

	/// <summary>
	/// Counts up from Go. It drives both the lifetime and the speed ramp.
	/// </summary>
	private float			mTime;
	/// <summary>
	/// State 1 means the ball has finished. Update and the trigger then ignore it.
	/// </summary>
	private int				mState;
	private float			mSpeed;
	private float			mSpeedChange;
	
	public GameObject		mEffectRoot;
	public GameObject		mExplodeEffect;
	public float			mMaxSpeed;
	public float			mSpeedUpTime;
	public float			mLifeTime; 
	public float			mStartSpeed;
	public float			mDamage;

	public Vector3			mStartDir;
	public Vector3			mDir;
	
	public Shadow			mGlow;

	public float			mHomingMagnitudeMax;
	private bool			mHoming;
	private float			mHomingTime;
	public float			mHomingTimeMax;
	
	public	EnemyBase		mCreator;
	
	public TrailRenderer	mTrail; 
	
	public int				mSoundType;

	                       
	/// <summary>
	/// Default values that inspector values can replace.
	/// </summary>
	public					CannonBall()
	{
		mDamage = 100;
		mHomingMagnitudeMax = 0.5f;
		mHoming = true;
	}

	public virtual void			Start()
	{		
		mGlow = gameObject.AddComponent(typeof(Shadow)) as Shadow;
		mGlow.Init("additive", 800, 0.25f);
		mGlow.SetProjHeight(0.2f);
		mGlow.SetFadeOutY(10);
	}

	/// <summary>
	/// Sets the flight direction and the speed range. Without a call to a Go method, mSpeedChange
	/// stays zero and the ball moves at its start speed.
	/// </summary>
	public virtual void Go(Vector3 aDir)
	{
		mTime = 0;
		mHomingTime = 0;
		
		mStartDir = aDir;
		mDir = mStartDir;

		mSpeedChange = mMaxSpeed - mStartSpeed;
	}
	
	/// <summary>
	/// Aims at the ball's ring from the current position instead of taking a direction.
	/// </summary>
	public virtual void Go()
	{		
		mTime = 0;
		mHomingTime = 0;
				
				Vector3	target = Smashball.mRingPos;
		
		mStartDir = target - gameObject.transform.position;	
		mStartDir.Normalize();
		
		mDir = mStartDir;
		
		mSpeedChange = mMaxSpeed - mStartSpeed;
	}

	public virtual void Update()
	{
		if (mState == 1)			
			return;			
			
		if ((null == Smashball.The) || (Smashball.mHealth <= 0))
		{
			mState = 1;
			BlowEffect();
			return;
		}

		mTime += Time.deltaTime;
		// A ball that runs out of life switches off without the explosion or its sound.
		if (mTime > mLifeTime)
		{
			mState = 1;
			mTime = 0;
			SwitchOff();
			return;
		}
		
		//update pos
		//homing
        if (Smashball.The.IsVulnerable())
        {
                    Vector3	target = Smashball.mRingPos;
                    Vector3	dir = target - gameObject.transform.position;
            
            if (mHoming)
            {
                        // A negative dot product means the ring is still ahead along the flight
                        // path. Once it is passed, homing stops for good.
                        float	dotProd = Vector3.Dot(mDir, gameObject.transform.position - target);
                if (dotProd < 0)
                {
                    //do homing
                    mHomingTime += Time.deltaTime;
                    float	scale = mHomingTime / mHomingTimeMax;
                    // Blends from the starting direction, not the current one, with a weight held
                    // between 0.3 and the homing maximum. With a max time of 1, a weight of 0.1
                    // becomes 0.3. Steering stops once the homing time reaches its limit.
                    scale = Mathf.Clamp(scale, 0.3f, mHomingMagnitudeMax);
                                                        
                    if (mHomingTime < mHomingTimeMax)
                    {
                        mDir = Vector3.Lerp(mStartDir, dir.normalized, scale);
                        mDir.Normalize();
                    }
                }
                else
                {
                    mHoming = false;
                }
            }
        }

		//transition speed
		mSpeed = mStartSpeed + Mathf.Clamp01(mTime / mSpeedUpTime) * mSpeedChange;
								
		transform.position = transform.position + mDir * mSpeed * Time.deltaTime;
	}
	
	public virtual void OnTriggerEnter(Collider aObject)
	{
		if (mState == 1)
			return;

        if (aObject.gameObject.layer == Layer.Soul)
        {
            if (Smashball.The.IsVulnerable())
            {
                mState = 1;
                BlowEffect();

                if (mSoundType == 1)
                    Audio.PlayVolumePitch("mg_laserhurt", 0.6f + UnityEngine.Random.value*0.5f, 0.9f + UnityEngine.Random.value*0.5f);

                // Damage is applied only while the ball is vulnerable; otherwise the cannon ball
                // passes through.
                Smashball.The.Hit((int)mDamage);
            }
		}

		if ((aObject.gameObject.layer == Layer.Ground)
		|| (aObject.gameObject.layer == Layer.Wall)
		|| (aObject.gameObject.layer == Layer.Swamp))
		{
			mState = 1;
			BlowEffect();
			
			//spawn new skeleton

			if (mCreator)
			{
				// A skeleton is spawned only on ground hits, only while the creator has fewer than
				// 4 creatures, and only when no collider on the mask is within 2 units.
				if ((mCreator.mCreatures.Count < 4) && (aObject.gameObject.layer == Layer.Ground))
				{
					const	int	layerMask = 56320;
							Collider[]	co = Physics.OverlapSphere(gameObject.transform.position, 2.0f, layerMask);

					//check if their any destroabals nearby
					if (co.Length == 0)
					{
						mCreator.CreateEnemy(EnemyType.SKELETONROPI, gameObject.transform.position);
					}					
				}
			}
		}
	}

	public virtual void BlowEffect()
	{
		Audio.Play("bang");
		
		if (mExplodeEffect)
		{
					GameObject obj = Instantiate(mExplodeEffect) as GameObject;
			obj.AddComponent(typeof(SelfPurge));
			obj.transform.position = transform.position;
		}
		
		SwitchOff();	
		// The glow fades separately, since it is a component on this same object.
		mGlow.FadeOutFinalBlow(0.3f, 2.5f);
	}

	/// <summary>
	/// The effect root is purged at once. The trail stops emitting and is purged after 0.2 seconds
	/// so its last segment can clear.
	/// </summary>
	public virtual void SwitchOff()
	{
		(mEffectRoot.AddComponent(typeof(TimerSelfPurge)) as TimerSelfPurge).mLifeTime = 0;
		
		gameObject.AddComponent(typeof(SelfPurge));
		if (collider)
			collider.enabled = false;
		if (mTrail)
		{
			mTrail.time = 0;		
			(mTrail.gameObject.AddComponent(typeof(TimerSelfPurge)) as TimerSelfPurge).mLifeTime = 0.2f;
		}
	}


}
