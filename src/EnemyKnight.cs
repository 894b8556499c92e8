/*
 * Drives a boss knight enemy as a per-frame state machine. Reset places it on the ground below its
 * spawn point and starts it in SMOKESPAWN. Update then advances the current state, and collisions,
 * damage and death also change it. The knight walks toward the ring position and, once close with
 * its charge cooldown run out, starts a sword wind-up; HurtAvatarRange performs the area slam and
 * resets that cooldown. The first death plays a rise movie and revives the knight with undead
 * health, after which Creation can summon skeletons; the second death kills the summons and ends
 * the fight, with mDieNum tuning timings and ranges in between.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyKnight : EnemyBase
{
	public bool mCanBlock;

	public float mWantBlock;

	public float mBlockTime;

	public int mBlockDamage;

	public float mWantJump;

	public float mJumpDistMin;

	public float mJumpDistMax;

	public float mJumpForceMin;

	public float mJumpForceMax;

	public float HurtAnimTimer;

	public float SpawnAnimTimer;

	public int mFightAnim;

	public GameObject mShadowObject;

	public TrailRenderer mTrail;

	public int mUndeadHealth;

	public GameObject mDieHoverEffect;

	public GameObject mDieEffect;

	public GameObject mMovieEffect0;

	public GameObject mMovieEffect1;

	public GameObject mMovieEffect2;

	public int mCreationPeriodCntr;

	/// <summary>
	/// Cooldown before the next wind-up. MOVE may enter SetFightRange only once it is below zero,
	/// and HurtAvatarRange resets it to 4 plus up to 2 seconds.
	/// </summary>
	private float mChargeTimer;

	private float mChargeTimeLimit;

	/// <summary>
	/// Seconds the attackStuck pose is held before attackEnd plays: 1.5 before the first death, 0.8
	/// after it.
	/// </summary>
	private float mStuckTime;

	private string mRunAnim;

	private float mMovieTime;

	/// <summary>
	/// Revive phase: 0 while die_first plays, 1 once rise has been started.
	/// </summary>
	private int mMovieState;

	/// <summary>
	/// Deaths so far: 0 while alive, 1 after the revive movie, 2 once finally dead.
	/// </summary>
	private int mDieNum;

	public Camera mRebornCutCamera;

	public Camera mFinalDieCutCamera;

	public Material mBloodyMaterial;

	public int mMaxCreatures;

	public ParticleActivate mSummonEffect;

	/// <summary>
	/// Running total of summons, used so that every third one is a SKELETON and the others are
	/// SKELETONROPI.
	/// </summary>
	private int mAllCreatures;

	public EnemyKnight()
	{
		mMaxCreatures = 4;
	}

	public override void Start()
	{
		// Death and movie effects start hidden; Die, DieFirstEffect and RiseEffect switch them on
		// later.
		mDieHoverEffect.SetActiveRecursively(false);
		mDieEffect.SetActiveRecursively(false);
		mMovieEffect0.SetActiveRecursively(false);
		mMovieEffect1.SetActiveRecursively(false);
		mMovieEffect2.SetActiveRecursively(false);
	}

	public override void Init()
	{
		base.Init();
		mChargeTimeLimit = 4f;
		mShadow0 = (Shadow)mShadowObject.AddComponent(typeof(Shadow));
		mShadow0.Init("spot", 120 * 10, 1f);
		mShadow0.SetFadeOutY(20f);
		mEludeCheckDistance = 3f;
		mEludeTimeMax = 0.4f;
		mTurnAngle = 1.2f;
		mStandingTurnAngle = 1.5f;
		mFightAnimsNum = 0;
		// Counts consecutive attackN clips starting from attack0 and stops at the first missing
		// one or at ten; for example, clips attack0 and attack1 give mFightAnimsNum 2.
		for (int i = 0; i < 10; i++)
		{
			if (!animation["attack" + i])
			{
				break;
			}
			mFightAnimsNum++;
		}
		mAnimateHurt = false;
		// A negative counter means no summoning is running; the MOVE state sets it to 99 to start
		// one.
		mCreationPeriodCntr = -1;
		mCreatures = new System.Collections.Generic.List<EnemyBase>();
	}

	public override void Reset(EnemySpawn aSpawn)
	{
		base.Reset(aSpawn);
		mDieNum = 0;
		// Chase radius of 120; MOVE drops back to IDLE beyond 125.
		mRange = 10 * 12;
		HurtAnimTimer = 0f;
		mFightRange = 12f;
		mFightAnim = -1;
		rigidbody.drag = 3f;
		rigidbody.detectCollisions = true;
		mBlockDamage = 0;
		mCanBlock = false;
		mWantJump = -1f;
		mChargeTimer = 0f;
		collider.isTrigger = false;
		mRunAnim = "walk";
		RaycastHit hitInfo = default(RaycastHit);
		mState = EnemyState.SMOKESPAWN;
		// Moves the knight to 1 unit above the ground found within 100 units below the spawn
		// point, keeping its own x and z. Without a spawn or ground, the position is left as it
		// is.
		if (aSpawn && Physics.Raycast(aSpawn.gameObject.transform.position, Vector3.down, out hitInfo, 100f, Layer.GroundMask))
		{
			float y = hitInfo.point.y + 1f;
			Vector3 position = transform.position;
			position.y = y;
			transform.position = position;
		}
		else
		{
			Debug.Log("nics az enemy alatt talaj !");
		}
		SmokeBorn();
		// Health is scaled by level after the base reset.
		mHealth = LevelEnhance(mHealth);
	}

	/// <summary>
	/// Starts the wind-up only when not already in FIGHTRANGE, so repeated calls do nothing.
	/// attackStart is followed by the queued attackStuck, and Update's FIGHTRANGE branch ends the
	/// pose after mStuckTime and returns to MOVE when walk resumes. The sword sound plays on the
	/// knight's own source about 60 percent of the time, otherwise through the overload without a
	/// source.
	/// </summary>
	public virtual void SetFightRange()
	{
		if (mState != EnemyState.FIGHTRANGE)
		{
			Audio.PlayVolumePitch(mAudioSource, "manangry", 1f, 0.8f + UnityEngine.Random.value * 0.3f, true);
			animation.CrossFade("attackStart", 0.15f);
			animation.CrossFadeQueued("attackStuck", 0.15f);
			mState = EnemyState.FIGHTRANGE;
			if (UnityEngine.Random.value > 0.4f)
			{
				Audio.PlayVolumePitch(mAudioSource, "sword" + UnityEngine.Random.Range(0, 2), 0.5f, 1f + UnityEngine.Random.value / 2f, true);
			}
			else
			{
				Audio.PlayVolumePitch("sword" + UnityEngine.Random.Range(0, 2), 0.5f, 1f + UnityEngine.Random.value / 2f);
			}
			if (mTrail)
			{
				mTrail.time = 2f;
			}
			if (mDieNum == 0)
			{
				mStuckTime = 1.5f;
			}
			else
			{
				mStuckTime = 0.8f;
			}
		}
	}

	public override void Update()
	{
		base.Update();
		// The cooldown counts down before the freeze check, so it keeps running while frozen; it
		// stops just below zero.
		if (!mArenaRestArea && mChargeTimer >= 0f)
		{
			mChargeTimer -= Time.deltaTime;
		}
		if (mFreezeTime > 0f)
		{
			return;
		}
		// With no ball object, or a dead ball while moving or fighting, the knight falls back to
		// IDLE.
		if (Smashball.The == null || (Smashball.mHealth <= 0 && (mState == EnemyState.MOVE || mState == EnemyState.FIGHT)))
		{
			mState = EnemyState.IDLE;
			mLookAtPoint = Vector3.zero;
			mLookingAtTarget = true;
		}
		// Summoning runs every frame whatever the state, so creatures can appear during any of
		// them.
		Creation();
		if (mState != EnemyState.IDLE && rigidbody.IsSleeping())
		{
			rigidbody.WakeUp();
		}
		Vector3 toRing = Smashball.mRingPos - transform.position;
		EnemyState enemyState = mState;
		// The revive runs in two phases. Phase 0 waits out die_first, swaps to the bloody material
		// and plays rise. Phase 1 waits for rise to stop, then restores health from mUndeadHealth,
		// adds a new health bar and returns to IDLE.
		if (enemyState == EnemyState.MOVIE)
		{
			mMovieTime += Time.deltaTime;
			if (mMovieTime > animation["die_first"].length && mMovieState == 0)
			{
				mRenderer.material = mBloodyMaterial;
				animation.CrossFade("rise", 0.15f);
				Audio.The.PlayAfter(11.6f, "dkres");
				animation.CrossFadeQueued("idle");
				ResetShadows();
				mMovieState = 1;
			}
			if (!animation.IsPlaying("rise") && mMovieState == 1)
			{
				mHealth = LevelEnhance(mUndeadHealth);
				mHealthBar = (HealthBar)gameObject.AddComponent(typeof(HealthBar));
				mLookingAtTarget = false;
				mLookAtPoint = Smashball.mRingPos;
				mState = EnemyState.IDLE;
			}
		}
		else if (enemyState == EnemyState.VICTORY)
		{
			if (Smashball.mHealth > 0)
			{
				animation.CrossFade("idle");
				mState = EnemyState.IDLE;
			}
		}
		else if (enemyState == EnemyState.FIGHTRANGE)
		{
			// When the queued walk plays after attackStart, the attack is over and the knight
			// moves again. While attackStuck holds, mStuckTime counts down, and then attackEnd and
			// walk are queued.
			if (animation.IsPlaying("walk") && !animation.IsPlaying("attackStart"))
			{
				mState = EnemyState.MOVE;
			}
			else if (animation.IsPlaying("attackStuck"))
			{
				mStuckTime -= Time.deltaTime;
				if (mStuckTime < 0f)
				{
					mStuckTime = 0f;
					animation.CrossFade("attackEnd", 0.15f);
					animation.CrossFadeQueued("walk", 0.15f);
				}
			}
		}
		else if (enemyState == EnemyState.FIGHT)
		{
			mLookAtPoint = Smashball.mRingPos;
			// With an attack clip chosen, FIGHT lasts until that clip stops; without one, it lasts
			// until the ring is beyond mFightRange (12).
			if (mFightAnim >= 0)
			{
				if (!animation["attack" + mFightAnim].enabled)
				{
					mFightAnim = -1;
					mState = EnemyState.MOVE;
				}
			}
			else if (toRing.magnitude > mFightRange)
			{
				mFightAnim = -1;
				mState = EnemyState.MOVE;
			}
		}
		else if (enemyState == EnemyState.IDLE)
		{
			// Animation is refreshed only when Game.gOptimizer is a multiple of 3: idle while
			// looking at the target, walk otherwise.
			if (Game.gOptimizer % 3 == 0)
			{
				if (mLookingAtTarget)
				{
					if (!animation["idle"].enabled)
					{
						animation.CrossFade("idle");
					}
				}
				else if (!animation["walk"].enabled)
				{
					animation.CrossFade("walk");
				}
			}
			// The knight starts chasing only when the ball can be hurt, is within mAttackYLimit
			// vertically and is within mRange; otherwise the body is put to sleep.
			if (Smashball.The && Smashball.The.IsVulnerable() && Mathf.Abs(toRing.y) < mAttackYLimit && toRing.magnitude < mRange)
			{
				mLookAtPoint = Smashball.mRingPos;
				mState = EnemyState.MOVE;
			}
			else if (!rigidbody.IsSleeping())
			{
				rigidbody.Sleep();
			}
		}
		else if (enemyState == EnemyState.SMOKESPAWN)
		{
			// SMOKESPAWN ends when the optional SpawnAnimTimer runs out or when the spawn clip is
			// no longer playing, whichever comes first.
			if (SpawnAnimTimer != 0f)
			{
				SpawnAnimTimer -= Time.deltaTime;
				if (SpawnAnimTimer < 0f)
				{
					SpawnAnimTimer = 0f;
					mState = EnemyState.MOVE;
				}
			}
			if (!animation.IsPlaying("spawn"))
			{
				mState = EnemyState.MOVE;
			}
		}
		else if (enemyState == EnemyState.CREATION)
		{
			if (!animation.IsPlaying("summon"))
			{
				mState = EnemyState.MOVE;
			}
		}
		else if (enemyState == EnemyState.MOVE)
		{
			float dist = toRing.magnitude;
			// Within 15 units of a vulnerable ball, with the cooldown expired, the knight winds up
			// instead of walking.
			if (mChargeTimer < 0f && dist < 15f && Smashball.The.IsVulnerable())
			{
				SetFightRange();
			}
			else
			{
				float facing = Vector3.Dot(transform.forward, toRing);
				bool attackWalk = false;
				// attackWalk is chosen when the ring is in front (positive dot product) and near:
				// within 15 units before the first death, within 30 after. For example, a ring 20
				// units ahead gives walk at first and attackWalk after the revive.
				if (facing > 0f)
				{
					if (mDieNum == 0)
					{
						if (dist < 15f)
						{
							attackWalk = true;
						}
					}
					else if (dist < 30f)
					{
						attackWalk = true;
					}
				}
				if (attackWalk)
				{
					mRunAnim = "attackWalk";
				}
				else
				{
					mRunAnim = "walk";
				}
				// Footstep sounds play only on every 50th optimizer tick.
				if (Game.gOptimizer % 50 == 0)
				{
					if (UnityEngine.Random.value > 0.5f)
					{
						Audio.PlayVolumePitch("dkstep 01", 0.4f + UnityEngine.Random.value * 0.5f, 1f + UnityEngine.Random.value * 0.5f);
					}
					else
					{
						Audio.PlayVolumePitch("dkstep 02", 0.4f + UnityEngine.Random.value * 0.5f, 1f + UnityEngine.Random.value * 0.5f);
					}
				}
				// Summoning needs the revive, no rest area, no summon already running, a count
				// below the cap and aim at the ball, and then it has a 5 percent chance per frame.
				// Starting the counter at 99 lets Creation try spawns at 80, 60, 40, 20 and 0.
				if (!mArenaRestArea && mDieNum == 1 && mCreationPeriodCntr < 0 && mCreatures.Count < mMaxCreatures && mAimingAtTheBall && UnityEngine.Random.value < 0.05f)
				{
					mCreationPeriodCntr = 99;
					mSummonEffect.Play(true);
					Audio.PlayPitch(mAudioSource, "dkmagic", 1f + UnityEngine.Random.value * 0.5f, true);
					animation.CrossFade("summon");
					animation.CrossFadeQueued(mRunAnim);
					mState = EnemyState.CREATION;
					return;
				}
				// Beyond mRange plus 5, or outside the vertical limit, the chase is dropped.
				if (mRange != 0 && toRing.magnitude > mRange + 5)
				{
					mState = EnemyState.IDLE;
					return;
				}
				if (Mathf.Abs(toRing.y) > mAttackYLimit)
				{
					mState = EnemyState.IDLE;
					return;
				}
				if (rigidbody.isKinematic)
				{
					rigidbody.isKinematic = false;
				}
				// mMove is updated before the danger check, but a danger ahead skips the animation
				// and the force for this frame.
				mMove = GetMove();
				if (IsDangerAhead())
				{
					return;
				}
				// If neither walk clip is active, the chosen one starts at once. If the other one
				// is active, the switch waits until it is within 0.3 seconds of its end.
				if (!animation["attackWalk"].enabled && !animation["walk"].enabled)
				{
					animation.CrossFade(mRunAnim);
				}
				else if (!animation[mRunAnim].enabled)
				{
					if (mRunAnim == "attackWalk" && animation["walk"].time > animation["walk"].length - 0.3f)
					{
						animation.CrossFade("attackWalk");
					}
					if (mRunAnim == "walk" && animation["attackWalk"].time > animation["attackWalk"].length - 0.3f)
					{
						animation.CrossFade("walk");
					}
				}
				// Force is scaled by mass and frame time, so the acceleration does not depend on
				// mass. When not looking at the target, the knight pushes straight along its
				// facing.
				if (mLookingAtTarget)
				{
					rigidbody.AddForce(mMove * mSpeed * rigidbody.mass * Time.deltaTime);
				}
				else
				{
					Vector3 forward = gameObject.transform.forward;
					forward.Normalize();
					rigidbody.AddForce(forward * mSpeed * rigidbody.mass * Time.deltaTime);
				}
			}
		}
		else if (enemyState == EnemyState.DIE)
		{
			// After die0 ends, both effects are unparented so they outlast the hidden renderer
			// during hibernation. The active check makes this run only once.
			if (!animation.IsPlaying("die0") && !mDieEffect.active)
			{
				mDieEffect.transform.parent = null;
				mDieEffect.SetActiveRecursively(true);
				mDieHoverEffect.transform.parent = null;
				mDieHoverEffect.SetActiveRecursively(false);
				mRenderer.enabled = false;
				Hibernate(2f);
			}
		}
		CheckFalling();
		// Watch is skipped in scripted, attacking and dying states.
		if (mState != EnemyState.CREATION && mState != EnemyState.GAMEOVER && mState != EnemyState.MOVIE && mState != EnemyState.FIGHTRANGE && mState != EnemyState.STARTCHARGE && mState != EnemyState.CHARGE && mState != EnemyState.DIE && !IsPreventJumpWatch())
		{
			Watch(false);
		}
	}

	public override void HurtAnimation(string aAnim)
	{
		mLookAtPoint = Vector3.zero;
		animation.CrossFade(aAnim);
	}

	public override void Hibernate()
	{
		base.Hibernate();
	}

	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		// Any destructible touched takes 1000 damage.
		if (collision.gameObject.layer == Layer.Destructable)
		{
			Destruct destruct = (Destruct)collision.gameObject.GetComponent(typeof(Destruct));
			if (destruct)
			{
				destruct.Hurt(1000, HurtType.BOSS);
			}
		}
		// Any collision resets the fall timer.
		mFallTime = 0f;
		bool landed = false;
		// Hitting a wall, the ground or swamp ends a charge, and ends a jump unless the shadow
		// reports falling.
		if (collision.gameObject.layer == Layer.WallObject || collision.gameObject.layer == Layer.Wall || collision.gameObject.layer == Layer.Ground || collision.gameObject.layer == Layer.Swamp)
		{
			if (mState == EnemyState.CHARGE)
			{
				mState = EnemyState.MOVE;
			}
			if (mJumpState == JumpState.FLYING && !mShadow0.mOwnerFalling)
			{
				landed = true;
				rigidbody.isKinematic = false;
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				mJumpState = JumpState.LAND;
			}
		}
		if (collision.gameObject.layer == Layer.Ball || collision.gameObject.layer == Layer.FastBall)
		{
			mJumpState = JumpState.LAND;
			rigidbody.isKinematic = false;
			int damage = (int)Smashball.The.GetDamage();
			Hurt(damage, HurtType.BALL);
			// While blocking, the knockback is a quarter of the damage and a flash is spawned at
			// the first contact point.
			if (mState == EnemyState.BLOCKHURT)
			{
				Impact(damage / 4);
				UnityEngine.Object original = Resources.Load("BallFlashEffect");
				Quaternion rotation = default(Quaternion);
				UnityEngine.Object flash = UnityEngine.Object.Instantiate(original, collision.contacts[0].point, rotation);
				((GameObject)flash).AddComponent(typeof(SelfPurge));
			}
			else if (!landed)
			{
				Impact(damage);
			}
			mFightAnim = -1;
		}
	}

	public override int Hurt(int aDamage, HurtType aType)
	{
		// Adds armor sounds based on the base result: result 1 plays one half of the time, and
		// result 2 always plays one and half of the time adds a pain shout. The result is returned
		// unchanged.
		int result = base.Hurt(aDamage, aType);
		if (result == 1 && UnityEngine.Random.value > 0.5f)
		{
			Audio.PlayVolumePitch("hitarmor" + UnityEngine.Random.Range(0, 2), 0.1f + UnityEngine.Random.value * 0.4f, 0.6f + UnityEngine.Random.value * 0.5f);
		}
		if (result == 2)
		{
			Audio.PlayVolumePitch("hitarmor" + UnityEngine.Random.Range(0, 2), 0.1f + UnityEngine.Random.value * 0.4f, 0.6f + UnityEngine.Random.value * 0.5f);
			if (UnityEngine.Random.value > 0.5f)
			{
				Audio.PlayVolumePitch(mAudioSource, "manhurt", 1f, 0.8f + UnityEngine.Random.value * 0.3f, true);
			}
		}
		return result;
	}

	public override void HurtAvatarRange()
	{
		// Slam centred 5 units ahead of the knight. It spawns an impact effect 1 unit above the
		// ground there, hits the ball within 15 units, pushes every rigidbody in the enemy mask
		// and damages other enemies.
		mChargeTimer = mChargeTimeLimit + UnityEngine.Random.value * 2f;
		float forwardDist = 5f;
		Vector3 position = transform.position;
		position.y = Common.GetGroundY(position);
		position.y = position.y + 1f;
		position += transform.forward * forwardDist;
		GameObject original = Resources.Load("knightImpactBase") as GameObject;
		UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
		Audio.PlayPitch(mAudioSource, "dkattack", 1f + UnityEngine.Random.value * 0.5f, true);
		Audio.PlayPitch("blow_golemdie0", 1f + UnityEngine.Random.value * 0.25f);
		Vector3 center = transform.position + transform.forward * forwardDist;
		float range = 15f;
		float maxDamage = 500f;
		Smashball.The.HitRange(center, range, maxDamage);
		Collider[] hitColliders = Physics.OverlapSphere(center, range, Layer.EnemyMask);
		for (int i = 0; i < hitColliders.Length; i++)
		{
			if (hitColliders[i].gameObject && hitColliders[i].gameObject.rigidbody)
			{
				hitColliders[i].gameObject.rigidbody.AddExplosionForce(150000f, center, range, 0.5f);
				// The knight itself is pushed but never damaged.
				if (hitColliders[i].gameObject != gameObject && hitColliders[i].gameObject.layer == Layer.Enemy)
				{
					Vector3 toObj = hitColliders[i].gameObject.transform.position - center;
					// Damage falls off linearly and is clamped at the edge; an enemy 6 units from
					// the centre takes Lerp(500, 0, 0.4) = 300.
					float damage = Mathf.Lerp(maxDamage, 0f, toObj.magnitude / range);
					EnemyBase enemyBase = (EnemyBase)hitColliders[i].gameObject.GetComponent(typeof(EnemyBase));
					if (enemyBase)
					{
						enemyBase.Hurt((int)damage, HurtType.EXPLODE);
						// An EnemyBase takes precedence over a Destruct on the same object.
						continue;
					}
					Destruct destruct = (Destruct)hitColliders[i].gameObject.GetComponent(typeof(Destruct));
					if (destruct)
					{
						destruct.Hurt(damage, HurtType.EXPLODE);
					}
				}
			}
		}
		Game.The.GetRuin(position, 20 + UnityEngine.Random.Range(0, 25), true, 0.5f);
		Game.The.GetRuin(position, 20 + UnityEngine.Random.Range(0, 25), true, 0.6f);
		Game.The.GetRuin(position, 20 + UnityEngine.Random.Range(0, 25), true, 0.7f);
		CameraMove.The.Shake(0.7f, 0.06f);
	}

	/// <summary>
	/// Ignored during the movie or after the final death. The first call plays die_first, removes
	/// the health bar, fades shadows and enters MOVIE, with a camera cut covering die_first plus
	/// rise. The second call makes every summon kill itself, runs the base death, drops gold and
	/// plays the blast after 4.1 seconds.
	/// </summary>
	public override void Die(int aDamage)
	{
		if (mState == EnemyState.MOVIE || mState == EnemyState.DIE)
		{
			return;
		}
		mDieNum++;
		if (mDieNum == 1)
		{
			if (animation && animation["die_first"])
			{
				Audio.Play("dkdie");
				animation.CrossFade("die_first");
			}
			if (mHealthBar)
			{
				UnityEngine.Object.Destroy(mHealthBar);
			}
			if (mRebornCutCamera && Smashball.mHealth > 0)
			{
				StartCoroutine(CameraMove.The.Cut(mRebornCutCamera, animation["rise"].length + animation["die_first"].length));
			}
			FadeOutShadows(2f);
			mState = EnemyState.MOVIE;
			mMovieTime = 0f;
			mMovieState = 0;
		}
		else
		{
			if (mCreatures.Count != 0)
			{
				for (int i = 0; i < mCreatures.Count; i++)
				{
					StartCoroutine(mCreatures[i].Suicide());
				}
			}
			if (mFinalDieCutCamera && Smashball.mHealth > 0)
			{
				StartCoroutine(CameraMove.The.Cut(mFinalDieCutCamera, animation["die0"].length + 2f));
			}
			mDieHoverEffect.SetActiveRecursively(true);
			base.Die(aDamage);
			Coin.Drop(gameObject, mCoinDrop, CoinType.GOLD);
			Audio.The.PlayAfter(4.1f, "dkblow");
		}
	}

	/// <summary>
	/// Effects 0 and 2 belong to the first death and effect 1 to the rise; all three start hidden
	/// in Start.
	/// </summary>
	public virtual void DieFirstEffect()
	{
		mMovieEffect0.SetActiveRecursively(true);
		mMovieEffect2.SetActiveRecursively(true);
	}

	public virtual void RiseEffect()
	{
		mMovieEffect1.SetActiveRecursively(true);
	}

	/// <summary>
	/// The counter drops by one each frame, and a spawn is tried when it is a multiple of 20. The
	/// spot is random within 15 units of a point offset 5 on x and z and raised 5 above the knight.
	/// A creature appears at that raised point only if ground lies within 1000 below. A dead or
	/// finally killed knight cancels summoning.
	/// </summary>
	public virtual void Creation()
	{
		if (mHealth < 0 || mDieNum > 1)
		{
			mCreationPeriodCntr = -1;
		}
		else
		{
			if (mCreationPeriodCntr < 0 || mCreatures.Count >= mMaxCreatures)
			{
				return;
			}
			if (mCreationPeriodCntr % 20 == 0)
			{
				float radius = 15f;
				Vector3 position = transform.position;
				position.y = position.y + 5f;
				Vector2 offset = UnityEngine.Random.insideUnitCircle * radius;
				position.x = position.x + (5f + offset.x);
				position.z = position.z + (5f + offset.y);
				RaycastHit hitInfo = default(RaycastHit);
				if (Physics.Raycast(position, Vector3.down, out hitInfo, 1000f, Layer.GroundMask))
				{
					mAllCreatures++;
					GameObject creature = null;
					// Every third summon overall is a SKELETON; for example, summons 1 and 2 are
					// SKELETONROPI and summon 3 is a SKELETON.
					if (mAllCreatures % 3 == 0)
					{
						creature = CreateEnemy(EnemyType.SKELETON, position);
					}
					else
					{
						creature = CreateEnemy(EnemyType.SKELETONROPI, position);
					}
					if (creature && (EnemyBase)creature.GetComponent(typeof(EnemyBase)))
					{
						((EnemyBase)creature.GetComponent(typeof(EnemyBase))).SmokeBorn();
					}
					if (mCreatures.Count >= mMaxCreatures)
					{
						mCreationPeriodCntr = -1;
						return;
					}
				}
			}
			mCreationPeriodCntr--;
		}
	}
}
