/*
 * A spider boss built on EnemyBase. Init sets up its collider, three bone shadows, the vomit point
 * and the egg prefab. Each Update runs a state machine that chases the ring position held by
 * Smashball, lays eggs while the ball is vulnerable, and now and then starts the SetFight
 * coroutine to spit acid. Ball collisions deal damage through Hurt. Die makes spawned creatures
 * commit suicide, shows the death effect and cut camera, then hibernates, and Hibernate drops gold
 * coins. Init must run before Update, because it creates mCreatures and loads the egg prefab.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class EnemySpider : EnemyBase
{
	public EnemySpider()
	{
		// Below mMinRange the spider stops chasing, and in IDLE it will not start a chase.
		mMinRange = 5f;
	}

	public float mSpecFightRange;
	public float mMinRange;
	/// <summary>
	/// Recomputed every Update as the vector from the spider to the ring; its y is checked against
	/// mAttackYLimit and its magnitude against the ranges.
	/// </summary>
	private Vector3 mRingVec;

	GameObject mVomitPoint;
	/// <summary>
	/// Accumulates Time.deltaTime and resets once it passes 3 seconds, which paces egg laying.
	/// </summary>
	float mEggTimer;
	GameObject mEggPrefab;
	public Camera mDieCutCamera;
	public GameObject mDieStuff;

	/// <summary>
	/// Overrides the base Start without calling it, so setup happens only in Init.
	/// </summary>
	public override void Start()
	{
	}

	public override void Init()
	{
		base.Init();
		// The death props stay hidden until Die turns them on.
		mDieStuff.SetActiveRecursively(false);
		mEludeCheckDistance = 14f;
		mEludeTimeMax = 0.5f;
		mTurnAngle = 0.8f;
		mStandingTurnAngle = 1.8f;
		Vector3 sphere_center = (new Vector3(0, 5.6f, -2));
		AddSphereCollider(5f, sphere_center);

		GameObject bone = null;
		
		// Each of the three shadows is attached to its own bone; the spiderBone07 shadow is
		// initialised with 1000 instead of 700.
		bone = Common.Find("spiderBone24", gameObject);
		mShadow1 = (Shadow)bone.AddComponent(typeof(Shadow));
		mShadow1.Init("spot", 700, 1f);
		mShadow1.SetFadeOutY(25f);
		
		bone = Common.Find("spiderBone15", gameObject);
		mShadow2 = (Shadow)bone.AddComponent(typeof(Shadow));
		mShadow2.Init("spot", 700, 1f);
		mShadow2.SetFadeOutY(25f);
		
		bone = Common.Find("spiderBone07", gameObject);
		mShadow0 = (Shadow)bone.AddComponent(typeof(Shadow));
		mShadow0.Init("spot", 1000, 1f);
		mShadow0.SetFadeOutY(25f);

		mVomitPoint = Common.Find("vomitPoint", gameObject);

		mFightRange = 15f;

		mEggTimer = 0;
		// Loaded once and instantiated by Update; Update casts the result of GetComponent for
		// SpiderEgg, so the prefab needs that component.
		mEggPrefab = (GameObject)Resources.Load("spiderBoss/SpiderEggPrefab", typeof(GameObject));

		animation["turnLeft"].speed = 1.5f;
		animation["turnRight"].speed = 1.5f;

		mForceToGround = true;
		
		mCreatures = new System.Collections.Generic.List<EnemyBase>();

	}


	public override void Reset(EnemySpawn aSpawn)
	{
		base.Reset(aSpawn);
		// Runs after base.Reset, so the scaling applies to whatever health base.Reset leaves.
		mHealth = EnemyBase.LevelEnhance(mHealth);
	}


	/// <summary>
	/// Spits only when the ring is in front, meaning the dot product of forward and the ring vector
	/// is at least 0, and when spit is not already playing. It halts the body, sets FIGHT and waits
	/// 1.2 seconds before spawning effects. Update's FIGHT case switches back to MOVE once spit
	/// ends.
	/// </summary>
	public new IEnumerator SetFight()
	{	
		Vector3 ring_pos = Smashball.mRingPos;
		Vector3 to_ring = ring_pos - gameObject.transform.position;
		float whichside = Vector3.Dot(this.transform.forward, to_ring);
		if (whichside >= 0)
		{
			if (!animation.IsPlaying("spit"))
			{
				rigidbody.velocity =  Vector3.zero;
				rigidbody.angularVelocity =  Vector3.zero;
				
				animation.CrossFade("spit");
				animation.CrossFadeQueued("walk");
				mState = EnemyState.FIGHT;
				yield return new WaitForSeconds(1.2f);
				if (mVomitPoint)
				{
					Audio.PlayVolumePitch("spidervomit", 1f, 0.7f + UnityEngine.Random.value * 0.6f);
					var go = (GameObject)Resources.Load("acidVomitBase", typeof(GameObject));
					var effect = (GameObject)Instantiate(go);
					Common.ObjectAttach(mVomitPoint, effect, 1f);
					effect.transform.LookAt(mVomitPoint.transform.position + transform.forward);

					go = (GameObject)Resources.Load("vomitStay", typeof(GameObject));
					effect = (GameObject)Instantiate(go);
					// The integer overload excludes the upper bound, so the puddle lands 12 to 17
					// units ahead, raised 1.5.
					int rnd_dist = UnityEngine.Random.Range(12, 18);
					Vector3 pos = transform.position + rnd_dist*transform.forward;
					pos.y += 1.5f;
					
					effect.transform.position = pos;
					effect.transform.LookAt(effect.transform.position + transform.forward);
					
				}
			}
		}
	}

	public override void FreezeHurt(float aDamage)
	{
		base.FreezeHurt(aDamage);
	}

	public override void StopFreeze()
	{
		base.StopFreeze();

	}

	public override void Update()
	{
		base.Update();

		// While frozen, everything after base.Update is skipped.
		if (mFreezeTime > 0)
			return;

		// If the ball is gone, or it has died while the spider is chasing or fighting, the spider
		// falls back to IDLE with its look point cleared.
		if (Smashball.The == null ||
			(Smashball.mHealth <= 0 && (mState == EnemyState.MOVE || mState == EnemyState.FIGHT)))
		{
			mState = EnemyState.IDLE;
			mLookAtPoint = Vector3.zero;
			mLookingAtTarget = true;
		}
		
		if (mState != EnemyState.IDLE && rigidbody.IsSleeping())
			rigidbody.WakeUp();

		mRingVec = Smashball.mRingPos - transform.position;


		// Eggs need a vulnerable ball, fewer than 4 creatures and a living spider. Once the timer
		// passes 3 seconds, an egg spawns 1.6 above the spider; the sound plays only if the
		// spider's renderer is visible.
		if (Smashball.The && Smashball.The.IsVulnerable() && mCreatures.Count < 4 && mHealth > 0)
		{


			mEggTimer += Time.deltaTime;
			if (mEggTimer > 3f)
			{
				mEggTimer = 0;
				Vector3 egg_pos = transform.position;
				egg_pos.y += 1.6f;
				
				if (mRenderer.isVisible)
					Audio.PlayVolumePitch("spideregg", 1f, 0.9f + UnityEngine.Random.value * 0.2f);	

				var egg = (GameObject)Instantiate(mEggPrefab, egg_pos, transform.rotation);
				((SpiderEgg)egg.GetComponent(typeof(SpiderEgg))).mCreator = this;
			}
		}
			
		switch( mState )
		{
		case EnemyState.FIGHT:
			mLookAtPoint = Smashball.mRingPos;
			if (!animation.IsPlaying("spit"))
				mState = EnemyState.MOVE;
			break;

		case EnemyState.IDLE:

			if (!animation["idle"].enabled)
				animation.CrossFade("idle");

			if (!rigidbody.IsSleeping())
				rigidbody.Sleep();

			// The chase starts only when the height difference is within the limit and the
			// distance lies strictly between mMinRange and mRange. With mMinRange 5, a ring 4
			// units away leaves the spider idle.
			if (Smashball.The && Smashball.The.IsVulnerable() &&
				Mathf.Abs (mRingVec.y) < EnemyBase.mAttackYLimit &&
				(mRingVec.magnitude < mRange) &&
				(mRingVec.magnitude > mMinRange))
			{
				mLookAtPoint = Smashball.mRingPos;
				mState = EnemyState.MOVE;
			}


			break;

		case EnemyState.JUMP:

			break;

		case EnemyState.STARTHURT:
			mJumpState = JumpState.NONE;
			mState = EnemyState.HURT;
			Audio.PlayVolume("stonehit", 0.5f);
			mLookAtPoint = Smashball.mRingPos;
			break;

		case EnemyState.WAKEUP:
			if (!animation.IsPlaying("die0") && rigidbody.velocity.magnitude < 10f)
			{
				animation.CrossFadeQueued("wakeup");
				mState = EnemyState.WAKEUPGO;
				((Shadow)gameObject.GetComponent(typeof(Shadow))).FadeIn(0.3f);
			}
			break;

		case EnemyState.WAKEUPGO:
		case EnemyState.HURT:
			if (!animation["stunned"].enabled)
				mState = EnemyState.MOVE;
			break;

		case EnemyState.MOVE:
		{
			// The chase is abandoned if the ring is too far above or below, or if the ball stops
			// being vulnerable.
			if (Mathf.Abs(mRingVec.y) > EnemyBase.mAttackYLimit ||
				(Smashball.The && !Smashball.The.IsVulnerable()))
			{
				mState = EnemyState.IDLE;
				return;
			}


			float dist = mRingVec.magnitude;

			// The chase starts within mRange but continues up to mRange + 5, so small distance
			// changes do not flip the spider between states.
			if (dist <= mRange + 5)
			{


				if (!mLookingAtTarget)
				{
					
					Vector3 relative = transform.InverseTransformPoint(mLookAtPoint);
					float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
					// This evaluates to 0, so any positive angle picks turnRight and any negative
					// angle picks turnLeft.
					float fixed_mTurnAngle = 0 * 360 * UnityEngine.Time.deltaTime;
					if (angle > fixed_mTurnAngle && !animation["turnRight"].enabled)
						animation.CrossFade("turnRight");
					else if (angle > 360 - fixed_mTurnAngle || angle < -fixed_mTurnAngle)
						if (!animation["turnLeft"].enabled)
							animation.CrossFade("turnLeft");

				}
				else if (!animation["walk"].enabled)
					animation.CrossFade("walk");

				// The turn rate is 2.8 while a turn animation plays and 0.8 otherwise, and it is
				// set before base.GetMove is called.
				if (animation["turnLeft"].enabled || animation["turnRight"].enabled)
					mTurnAngle = 2.8f;
				else
					mTurnAngle = 0.8f;

				mMove = base.GetMove();

				if (!animation["walk"].enabled && !animation["turnLeft"].enabled && !animation["turnRight"].enabled)
					animation.CrossFade("walk");

				if (animation["walk"].enabled)
				{
					Vector3 direction = gameObject.transform.forward;
					if (mLookingAtTarget)
						direction = mMove;
					else
						direction.Normalize();
					
					// Force is multiplied by mass and deltaTime, so the acceleration does not
					// depend on the rigidbody's mass. The direction is mMove when looking at the
					// target, and forward otherwise.
					rigidbody.AddForce(direction * mSpeed * rigidbody.mass * Time.deltaTime);
				}
				

				// Below mMinRange the spider goes idle. Below mFightRange (15) it has a 5% chance
				// per frame to spit, provided it is looking at and aiming at the ball.
				if (dist < mMinRange)
					{
					mState = EnemyState.IDLE;
					return;
				}
				else if (dist < mFightRange)
				{
					
					if (Smashball.The.IsVulnerable() &&
						mLookingAtTarget && mAimingAtTheBall &&
						UnityEngine.Random.value < 0.05f)
					{
						StartCoroutine(SetFight());
					}
				}
				
			}
			else
			{
				mState = EnemyState.IDLE;
				return;

			}

			}

			break;

			case EnemyState.SMOKESPAWN:
			if (!animation.IsPlaying("spawn"))
				mState = EnemyState.MOVE;
			break;

			case EnemyState.DIE:
			break;

		}	// end switch

		CheckFalling();

		// Watch(false) runs every frame except in FIGHT, IDLE, DIE, SHOOT, and while falling
		// during a jump.
		if (mState != EnemyState.FIGHT && mState != EnemyState.IDLE && mState != EnemyState.DIE && mState != EnemyState.SHOOT)
			if (mState != EnemyState.JUMP || mJumpState != JumpState.FALL)
				Watch(false);
	}

	public override void Stun()
	{
		// The next Update turns STARTHURT into HURT, and HURT returns to MOVE once stunned stops
		// playing.
		mState = EnemyState.STARTHURT;
		animation.CrossFade("stunned");
		animation.CrossFadeQueued("charge");
	}
	
	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		
		// Destructibles hit by the spider take 1000 damage of type BOSS.
		if( collision.gameObject.layer == Layer.Destructable)
		{
			Destruct destruct = (Destruct)collision.gameObject.GetComponent(typeof(Destruct));
			if (destruct)
				destruct.Hurt(1000, HurtType.BOSS);
		}
		
		var to_gold = false;
		mFallTime = 0;
		if (collision.gameObject.layer == Layer.WallObject || collision.gameObject.layer == Layer.Wall || 
			collision.gameObject.layer == Layer.Ground || collision.gameObject.layer == Layer.Ball ||
			collision.gameObject.layer == Layer.FastBall || collision.gameObject.layer == Layer.Swamp)
		{
			// A kinematic body that touches a wall, the ground, swamp or a ball becomes dynamic,
			// is stopped, and enters JUMP in the LAND substate.
			if (rigidbody.isKinematic)
			{
				to_gold = true;
				rigidbody.isKinematic =  false;

				rigidbody.velocity =  Vector3.zero;
				rigidbody.angularVelocity =  Vector3.zero;
				mState = EnemyState.JUMP;
				mJumpState = JumpState.LAND;
				
			}
		}
		

		if( collision.gameObject.layer == Layer.Ball || collision.gameObject.layer == Layer.FastBall)
		{
			int damage = (int)Smashball.The.GetDamage();

			// With mType FIREGOLEM and no antifire effect, the hit spawns fire at the first
			// contact and hurts the avatar for half the ball damage (30 becomes 15), while the
			// spider itself takes none.
			if (mType == EnemyType.FIREGOLEM && !Smashball.The.mAntifireEffect)
			{
				Vector3 dir = Smashball.The.mBallVelBefore;
				float blow_angle = Mathf.Atan2(dir.x,dir.z) * 180 / Mathf.PI;

				var go = (GameObject)Resources.Load("FireHurts", typeof(GameObject));
				var effect = (GameObject)Instantiate(go);
				effect.transform.position = collision.contacts[0].point;
				effect.transform.LookAt(collision.contacts[0].point + collision.contacts[0].normal);
				effect.AddComponent(typeof(SelfPurge));
				
				Audio.PlayPitch("fire0hit", 1f + UnityEngine.Random.value * 0.2f);
				HurtAvatar((int)(damage * 0.5f));
				
			}
			else
			{

				if (mType == EnemyType.METALGOLEM)
				{
					string hit_fx = null;
					// With mGear equal to 0 the hit shows sparks; any other gear shows fire.
					if (Smashball.The.mGear == 0)
						hit_fx = "QuickSparksLarge";
					else
						hit_fx = "FireHurts";

					Vector3 dir = Smashball.The.mBallVelBefore;
					float blow_angle = Mathf.Atan2(dir.x,dir.z) * 180 / Mathf.PI;
					
					var go = (GameObject)Resources.Load(hit_fx, typeof(GameObject));
					var effect = (GameObject)Instantiate(go);
					effect.transform.position = collision.contacts[0].point;
					effect.transform.LookAt(collision.contacts[0].point + collision.contacts[0].normal);
					effect.AddComponent(typeof(SelfPurge));
					
				}

				Hurt (damage, HurtType.BALL);
			}
			
		}

	}

	public override void Die(int aDamage)
	{
		// The state check keeps the death sequence from running twice. The cut camera runs only if
		// the player is alive, and lasts the length of die0 plus 1 second.
		if (mState != EnemyState.DIE)
		{
			if (mCreatures.Count != 0)
			{
				int i = 0;
				for (; i < mCreatures.Count; ++i)
				{
					StartCoroutine(mCreatures[i].Suicide());
				}
			}
			

			base.Die(aDamage);

			GameObject die_effect = null;
						
			die_effect = (GameObject)Resources.Load("spiderDieEffect", typeof(GameObject));
			die_effect = (GameObject)Instantiate(die_effect);
			die_effect.transform.position = transform.position;
			die_effect.AddComponent(typeof(SelfPurge));

			// Hibernate is given the length of die0, so hibernation waits for the death animation.
			Hibernate(animation["die0"].length);
			mDieStuff.SetActiveRecursively(true);
			if (mDieCutCamera && Smashball.mHealth > 0) StartCoroutine(CameraMove.The.Cut(mDieCutCamera, animation["die0"].length + 1f));
			
			Audio.PlayVolumePitch(mAudioSource, "spiderdie", 1f, 1f, true);

		}
		
	}

	
	public override int Hurt(int aDamage, HurtType aType)
	{
		int result = base.Hurt(aDamage, aType);
		
		// On result 2, a sound plays 60% of the time; of those, 90% use spiderhurt01 and 10%
		// spiderhurt02, at a pitch between 0.8 and 1.2.
		if (result == 2)
			if (UnityEngine.Random.value > 0.4f)
			{
				if (UnityEngine.Random.value > 0.1f)
					Audio.PlayVolumePitch(mAudioSource, "spiderhurt01", 1f, 0.8f + UnityEngine.Random.value * 0.4f, false);
				else
					Audio.PlayVolumePitch(mAudioSource, "spiderhurt02", 1f, 0.8f + UnityEngine.Random.value * 0.4f, false);
			}
			
	
		return result;
	}
	
	
	public override void Hibernate()
	{
		// Gold coins drop before the base hibernation runs.
		Coin.Drop(gameObject, mCoinDrop, CoinType.GOLD);

		base.Hibernate();
	}
	
	public override void Main()
	{}
}
