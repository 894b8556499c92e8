/*
 * Base behaviour for enemies: it obtains an enemy by waking a pooled one from EnemyFactory or by
 * instantiating a prefab, runs Init once for fresh instances and Reset on every activation, then
 * drives it each frame. Update fades the hurt tint, counts down freeze, repeats damage while the
 * fast ball touches it and fires delayed hibernation, while GetMove and Watch steer towards
 * Smashball.mRingPos with raycast avoidance. Hurt lowers health and calls Die, which either
 * shatters the enemy and hibernates it at once or plays a death clip and hibernates later.
 * Hibernate returns the enemy to the factory disabled or destroys it, and Dehibernate re-enables
 * it. Several checks run only on frames where Game.gOptimizer divides evenly, to spread work.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyBase : MonoBehaviour {
	[System.NonSerialized]
	public static float mAttackYLimit = 12.0f;
	[System.NonSerialized]
	public static GameObject gEnemies;
	public EnemyType mType;
	public EnemyState mState;
	public float mSpeed;
	public int mCoinDrop;
	public bool mAnimateHurt = true;
	public Vector3 mMove;
	/// <summary>
	/// World point that Watch turns towards; Vector3.zero means no turn is pending, and Watch
	/// clears it once the target is faced.
	/// </summary>
	public Vector3 mLookAtPoint;
	public float mScale = 1.0f;
	public int mHealth;
	public int mMinDamage;
	public float mImpactModifier = 1.0f;
	public Renderer mRenderer;
	public bool mOnGround;
	protected bool mLookingAtTarget;
	public bool mIsDieAnim;
	public bool mCamShaker;
	protected bool mAimingAtTheBall;
	public float mRange;
	public EnemySpawn mSpawn;
	public int mSpawnIndex;
	public float mFightRange;
	public float mTurnAngle;
	public float mStandingTurnAngle;
	public float mEludeCheckDistance;
	public float mEludeTimeMax;
	public float mEludeHalfFOV;
	/// <summary>
	/// Counter cycled modulo 3 by GetMove to vary the side probe width between full, half and
	/// quarter of mEludeHalfFOV.
	/// </summary>
	public int mEludeFOVHelper;
	/// <summary>
	/// Seconds left of a committed avoidance turn; while non-zero, GetMove keeps returning
	/// mEludeVec without new raycasts.
	/// </summary>
	public float mEludeTime;
	public Vector3 mEludeVec;
	public bool mHurtColorChange;
	public Color mHurtColor;
	public int mFightAnimsNum;
	/// <summary>
	/// Countdown for a delayed Hibernate, set by Hibernate(float) and consumed in Update; 0 means
	/// none is pending.
	/// </summary>
	public float mHibernateTime;
	/// <summary>
	/// Countdown started at 4 seconds when a fall begins; CheckFalling hibernates the enemy when it
	/// drops below zero.
	/// </summary>
	public float mFallTime;
	public AudioSource mAudioSource;
	public Indicator mIndicator;
	public JumpState mJumpState;
	public Vector3 mJumpVec;
	
	protected Shadow mShadow0;
	protected Shadow mShadow1;
	protected Shadow mShadow2;
	protected Shadow mShadow3;

	/// <summary>
	/// Frame divisor for IsDangerAhead: 1 (every frame) after a gap is found, 17 while ground is
	/// under the probe point.
	/// </summary>
	private int mDangerCheckOptimizer;
	public ArenaRestPlace mArenaRestArea;
	/// <summary>
	/// Set on contact with the FastBall layer; while set, Update deals ball damage at a
	/// gear-dependent interval.
	/// </summary>
	private bool mDevastHurt;
	private float mDevastHurtTime;
	/// <summary>
	/// Seconds of freeze left; while positive, Update returns early, Impact is ignored and Hurt
	/// multiplies incoming damage.
	/// </summary>
	public float mFreezeTime;
	public GameObject mFrozenEffect;
	
	protected HealthBar mHealthBar;
	
	public bool mBar;
	/// <summary>
	/// Snapshot of the rigidbody constraints taken in Init, after FreezeRotation may have been
	/// added.
	/// </summary>
	public RigidbodyConstraints mRbConstraints;
	public bool mForceToGround;
	
	/// <summary>
	/// True for the five boss types listed in Init; changes camera distance, the boss counter,
	/// death handling and hibernation.
	/// </summary>
	protected bool mBoss;

	[System.NonSerialized]
	public static int gHPEnhanceMul;
	[System.NonSerialized]
	public static int gBossCntr;

	public static GameObject MakeEnemy(EnemyType aType,Vector3 aPos) {
		return GetEnemy(aType,aPos);
	}

	/// <summary>
	/// Enemy that produced this one through CreateEnemy; Hibernate removes this enemy from the
	/// creator's mCreatures and clears the link.
	/// </summary>
	public EnemyBase mCreator;
	/// <summary>
	/// Children created through CreateEnemy; when it is null, CreateEnemy logs an error and the
	/// child is linked back but not tracked.
	/// </summary>
	public System.Collections.Generic.List<EnemyBase> mCreatures;

	/// <summary>
	/// Spawns through the static GetEnemy, then links the child to this enemy so that its Hibernate
	/// can unregister it.
	/// </summary>
	public virtual GameObject CreateEnemy (EnemyType aType, Vector3 aPos) {
		GameObject pg = GetEnemy(aType,aPos);
		EnemyBase p = (EnemyBase)pg.GetComponent(typeof(EnemyBase));
		
    	if (p) {
			p.mCreator = this;
			
			if (mCreatures == null) {
				Debug.Log("error : " + gameObject.name + " is not a creator enemy!");
			}
			else {
			 	mCreatures.Add(p);
			}
    	}
    	
    	return pg;
	}
	
	/// <summary>
	/// Only three types map to a prefab here; any other type returns null before the pool is
	/// touched. A pooled instance is preferred and woken with Dehibernate; otherwise the prefab is
	/// instantiated and Init runs. Reset(null) then aims the enemy at the ball ring. All types but
	/// MINISPIDER start in SMOKESPAWN with no coin drop, play the spawn clip and are dropped onto
	/// the ground below aPos.
	/// </summary>
	public static GameObject GetEnemy(EnemyType aType,Vector3 aPos) {
		GameObject eg = null;
		bool init = false;
		
		GameObject p = null;
		if (aType == EnemyType.SKELETONROPI) p = (GameObject)Resources.Load("Skeleton/SkeletonRopiPrefab");
		if (aType == EnemyType.SKELETON) p = (GameObject)Resources.Load("Skeleton/SkeletonWarriorPrefab");
		if (aType == EnemyType.MINISPIDER) p = (GameObject)Resources.Load("spiderBoss/MiniSpiderPrefab");

		// The prefab is needed only for a fresh instance, but the null check also rejects
		// unsupported types for pooled ones.
		if (p == null) return null;
		EnemyBase e = null;
		if (EnemyFactory.The) {
			eg = EnemyFactory.The.GetEnemy(aType);
			if (eg) {
				e = (EnemyBase)eg.GetComponent(typeof(EnemyBase));
				
				e.Dehibernate();
			}			
		}
		
		if (eg == null) {
			eg = (GameObject)Instantiate(p);
			e = (EnemyBase)eg.GetComponent(typeof(EnemyBase));
			
			init = true;
		}

		// Init adds components such as Indicator and AudioSource on every call, so it runs only
		// for a fresh instance, never for a pooled one.
		if (init) e.Init();		
		e.Reset(null);
		
		Vector3 pos = aPos;
		
		if (aType != EnemyType.MINISPIDER) {
			e.mState = EnemyState.SMOKESPAWN;
			
			e.mCoinDrop = 0;
			
			eg.animation.Play("spawn");
			// Casting from 2 units above aPos finds the ground even when aPos lies slightly below
			// it; for example aPos.y 0.5 casts from 2.5 and a hit at 0 sets y to 0.
			pos.y += 2.0f;
			
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(pos,Vector3.down,out hit,100.0f,Layer.GroundMask)) {
				pos.y = hit.point.y;
			}
			else {
				// With no ground within 100 units, the enemy keeps the raised height of aPos.y
				// plus 2.
				Debug.Log("nics az enemy alatt talaj !");
			}
		}
		
		eg.gameObject.transform.position = pos;
		
		return eg;
	}
	
	/// <summary>
	/// Uses the type of the spawn's prefab as the pool key and counts pooled versus newly
	/// instantiated enemies in LevelStatistics. Reset receives the spawn, so parenting, placement,
	/// spawn index and facing all come from it.
	/// </summary>
	public static GameObject GetEnemy(EnemySpawn aSpawn) {
		GameObject eg = null;
		bool init = false;

		EnemyBase p = (EnemyBase)((EnemySpawn)aSpawn.gameObject.GetComponent(typeof(EnemySpawn))).mPrefab.GetComponent(typeof(EnemyBase));
		
		if (EnemyFactory.The) {
			eg = EnemyFactory.The.GetEnemy(p.mType);
			if (eg) {
				p = (EnemyBase)eg.GetComponent(typeof(EnemyBase));
				
				p.Dehibernate();				
				
				LevelStatistics.gFactoryEnemyNum++;
			}
		}
		
		if (eg == null) {
			eg = (GameObject)Instantiate(((EnemySpawn)aSpawn.gameObject.GetComponent(typeof(EnemySpawn))).mPrefab);

			LevelStatistics.gInstantiatedEnemyNum++;
			
			init = true;
		}
				
		// Read again from the instance, because p may still point at the prefab's component when
		// the pool returned nothing.
		p = (EnemyBase)eg.GetComponent(typeof(EnemyBase));
		
		if (init) p.Init();		
		p.Reset(aSpawn);
		
		return eg;
	}
	
	/// <summary>
	/// Finds the scene object named Spawned_Enemies or creates it at the origin with identity
	/// rotation; a no-op once gEnemies is set.
	/// </summary>
	public static void CreateRoot() {
		if (gEnemies == null) {
			gEnemies = GameObject.Find("Spawned_Enemies");
			if (gEnemies == null) {
				gEnemies = new GameObject("Spawned_Enemies");
				gEnemies.transform.localPosition = Vector3.zero;
				gEnemies.transform.localRotation = Quaternion.identity;
			}
		}
	}

	/// <summary>
	/// One-time setup for a fresh instance. Inspector values for mRange, mSpeed and mMinDamage are
	/// kept only when positive, otherwise defaulted to 100, 1900 and 5; turning, eluding and audio
	/// settings are always overwritten. A rigidbody with mass 180 and frozen rotation is added if
	/// missing, and an Indicator, an AudioSource and, when mBar is set, a HealthBar are added.
	/// </summary>
	public virtual void Init() {
		if (mType == EnemyType.THE_KNIGHT || mType == EnemyType.SPIDER
			|| mType == EnemyType.METALGOLEM || mType == EnemyType.GEISHA || mType == EnemyType.MASTODON) {
			mBoss = true;
			gBossCntr++;
		}
		
		mHibernateTime = 0;
		mHurtColorChange = false;
		
		// Keeps any of the three enemy layers and forces every other layer to Layer.Enemy.
		if (this.gameObject.layer != Layer.Enemy 
			&& this.gameObject.layer != Layer.SpecialEnemy
			&& this.gameObject.layer != Layer.LittleEnemy) this.gameObject.layer = Layer.Enemy;
		mState = EnemyState.IDLE;
		
		mSpawn = null;
		mSpawnIndex = -1;
		
		if (mRange <= 0) mRange = 100.0f;		
		if (rigidbody == null) {
			gameObject.AddComponent("Rigidbody");
			
			rigidbody.mass = 180.0f;
			rigidbody.drag = 0.5f;
			rigidbody.angularDrag = 5.0f;
			rigidbody.constraints |= RigidbodyConstraints.FreezeRotation;
		}	
		mRbConstraints = rigidbody.constraints;
			
		if (mSpeed <= 0) mSpeed = 1900;
		
		if (mRenderer == null) mRenderer = (Renderer)GetComponentInChildren(typeof(Renderer));
		if (mRenderer == null) Debug.Log("renderer not found for " + gameObject.name);
					
		if (!gEnemies) CreateRoot();
		
		// mIsDieAnim is true only when a die0 clip exists; Die uses it to choose between an
		// animated death and an instant shatter.
		if ((animation) && (animation["die0"])) mIsDieAnim = true;
		
		mCamShaker = true;
		
		mAimingAtTheBall = true;

		mTurnAngle = 2.0f;
		if (mMinDamage <= 0) mMinDamage = 5;
		
		mEludeCheckDistance = 10.0f;
		mEludeTimeMax = 0.5f;
		mEludeTime = 0;
		mEludeVec = Vector3.zero;

		// Only the RGB channels are zeroed; alpha keeps its previous value.
		mHurtColor.r = 0;
		mHurtColor.g = 0;
		mHurtColor.b = 0;

		mIndicator = (Indicator)gameObject.AddComponent(typeof(Indicator));
		mIndicator.mRuneIndicator = false;
		mIndicator.mRenderer = mRenderer;
		mRenderer.material.SetFloat("MulValue", 1.0f);
		
		mAudioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		mAudioSource.minDistance = 30.0f;
		mAudioSource.maxDistance = 70.0f;
		
		mStandingTurnAngle = 15.0f;
		
		// Starts at 1 so the first danger check runs on the next frame.
		mDangerCheckOptimizer = 1;
		
		if (mBar) mHealthBar = (HealthBar)gameObject.AddComponent(typeof(HealthBar));
	}

	/// <summary>
	/// Per-activation reset, run after Init or Dehibernate. With a spawn, the index comes from its
	/// mIssues count and the enemy is parented either to a moving spawn at its origin or to
	/// gEnemies at the spawn's position. Facing follows the spawn's forward unless the spawn looks
	/// at the ball or there is no spawn, in which case it faces Smashball.mRingPos.
	/// </summary>
	public virtual void Reset(EnemySpawn aSpawn) {
		StopFreeze();
	
		mJumpState = JumpState.NONE;
		mJumpVec = Vector3.zero;
		
		mSpawn = aSpawn;
		if (mSpawn) {
			mSpawnIndex = mSpawn.mIssues;
			
			if (mSpawn.IsMoving()) {
				gameObject.transform.parent = mSpawn.gameObject.transform;
				gameObject.transform.localPosition = Vector3.zero;
			}
			else {
				gameObject.transform.parent = gEnemies.transform;
				// Assigns a world position to localPosition, which matches the world placement
				// only while gEnemies sits at the origin, as CreateRoot sets it when it creates
				// the root.
				gameObject.transform.localPosition = aSpawn.gameObject.transform.position;
			}
		}
		else mSpawnIndex = -1;
		
		if (aSpawn && !aSpawn.mLookAtBall) {
			mMove = aSpawn.gameObject.transform.forward;
			mLookAtPoint = aSpawn.gameObject.transform.position + aSpawn.gameObject.transform.forward;
		}
		else {
			Vector3 bp = Smashball.mRingPos;
			
			mMove = bp - transform.position;
			mMove.Normalize();
			
			mLookAtPoint = bp;
		}
		
		// Forced Watch turns fully in one step and clears mLookAtPoint, so the enemy starts
		// already facing its direction.
		Watch(true);
		
		mFallTime = 0;
		
		ResetShadows();
		
		rigidbody.isKinematic = false;
		
		mState = EnemyState.IDLE;
		
		mDevastHurt = false;
		mDevastHurtTime = 0;
	}
	
	/// <summary>
	/// Probes for land 0.6 × mEludeCheckDistance ahead along mMove by casting 6 units down; with
	/// the default distance of 10 the probe sits 6 units ahead. A missing floor sets IDLE and
	/// returns true, and the check then runs every frame. Found floor slows the check to every 17th
	/// frame. Enemies in an arena rest area never report danger.
	/// </summary>
	public virtual bool IsDangerAhead() {
		if (mArenaRestArea) return false;
	
		if ((Game.gOptimizer % mDangerCheckOptimizer) != 0) return false;
		
		Vector3 cp = transform.position + ((mEludeCheckDistance * 0.6f) * mMove);
		if (!Physics.Raycast(cp,Vector3.down,2.0f * 3,Layer.LandMask)) {
			mState = EnemyState.IDLE;
			mDangerCheckOptimizer = 1;
			return true;
		}
		else {
			mDangerCheckOptimizer = 17;
		}
		
		return false;
	}

	/// <summary>
	/// Chooses a direction in priority order: the rest area's forward, a running avoidance turn,
	/// the cached mMove on frames not divisible by 15, and otherwise a fresh steer towards the
	/// ring. The fresh steer casts straight ahead over mEludeCheckDistance and sideways probes over
	/// half that distance, and commits to a side turn for mEludeTimeMax when blocked.
	/// </summary>
	public virtual Vector3 GetMove() {
		if (mArenaRestArea) {
			mMove = mArenaRestArea.gameObject.transform.forward;
			mLookAtPoint = transform.position + mMove;

			return mMove;
		}

		if (mEludeTime != 0) {
			// The countdown clamps at 0, so the avoidance ends on the first call after it runs
			// out.
			mEludeTime -= Time.deltaTime;			
			if (mEludeTime < 0) mEludeTime = 0;
			
			mLookAtPoint = transform.position + mEludeVec;
			
			mAimingAtTheBall = false;

			return mEludeVec;
		}

		if ((Game.gOptimizer % 15) != 0) {
			mLookAtPoint = transform.position + mMove;
			return mMove;
		}
	
		Vector3 bp = Smashball.mRingPos;

		Vector3 move = bp - transform.position;
		move.Normalize();
		
		// Fixed default mask for obstacles; hellhounds and bosses test only walls.
		int mask = 542720;
		if (mType == EnemyType.HELLHOUND) mask = Layer.WallMask;
		if (mBoss) mask = Layer.WallMask;
		bool hit0 = Physics.Raycast(transform.position,move,mEludeCheckDistance,mask);
			Debug.DrawLine(transform.position,transform.position + move * mEludeCheckDistance,Color.red);
			
			mEludeFOVHelper++;
			
			float hf = mEludeHalfFOV;
			// fh cycles 1, 2, 0, so with mEludeHalfFOV 0.7 the probe offsets run 0.35, 0.175, 0.7
			// on successive recomputes.
			int fh = mEludeFOVHelper % 3;
			if (((fh % 3) == 1)) hf *= 0.5f;
			if (((fh % 3) == 2)) hf *= 0.25f;

	// Left probe: the ring direction shifted against transform.right by hf.
	Vector3 move1 = move + (-hf) * transform.right;
	
	float bd = mEludeCheckDistance * 0.5f; 
			
			Debug.DrawLine(transform.position ,transform.position + move1 * bd,Color.green);
			bool hit1 = Physics.Raycast(transform.position,move1,bd,mask);	
			
			// Blocked straight ahead: turn left when the left probe is clear, otherwise right, and
			// hold that turn for mEludeTimeMax seconds.
			if (hit0) {
				mEludeTime = mEludeTimeMax;
				
				if (!hit1) mEludeVec = move + (-hf) * transform.right;
				else mEludeVec = move + (hf) * transform.right;
				
				// The look point uses the offset before normalizing, so it lies slightly more than
				// one unit away.
				mLookAtPoint = transform.position + mEludeVec;	
										
				mEludeVec.Normalize();
				
				return mEludeVec;
			}
			else {	
				// Clear ahead: a blocked right probe turns the enemy left, a blocked left probe
				// alone turns it right, and with both sides clear it heads straight at the ring
				// and drops any avoidance.
				Vector3 move2 = move + (hf) * transform.right;

				Debug.DrawLine(transform.position,transform.position + move2 * bd,Color.blue);
				if (Physics.Raycast(transform.position,move2,bd,mask)) {
					mEludeVec = move + (-hf) * transform.right;
					mLookAtPoint = transform.position + mEludeVec;			
					mEludeTime = mEludeTimeMax;
					
					mEludeVec.Normalize();
				
					return mEludeVec;
				}
				else if (hit1) {
					mEludeVec = move + (hf) * transform.right;
					
					mLookAtPoint = transform.position + mEludeVec;			
					mEludeTime = mEludeTimeMax;
					
					mEludeVec.Normalize();
				
					return mEludeVec;
				}
				else {
						mAimingAtTheBall = true;
						
						mEludeTime = 0;
						mEludeVec = Vector3.zero;
						
						mLookAtPoint = transform.position + move;
						
						return move;
				}
			}
	}

	/// <summary>
	/// Yaws towards mLookAtPoint using the Atan2 angle of its local x and z. Forced calls rotate
	/// the whole angle at once. Otherwise each call turns at most ta degrees scaled by 60 ×
	/// deltaTime, where ta is mTurnAngle plus 1.5 inside fight range; with mTurnAngle 2 at 60 fps
	/// that is 2 degrees per frame. Within ta it makes one last partial turn, only if it was not
	/// already facing, then clears the point.
	/// </summary>
	public virtual void Watch(bool aForce) {
		if (mLookAtPoint != Vector3.zero) {			
		
			Vector3 relative =  transform.InverseTransformPoint(mLookAtPoint);
			float angle = Mathf.Atan2(relative.x, relative.z) * Mathf.Rad2Deg;
			
			if (aForce) {
				mLookingAtTarget = true;
				mLookAtPoint = Vector3.zero;
				transform.Rotate(0,angle,0);
			}
			else {
				float firstAngle = Mathf.Abs(angle);
				
				
				float ta = mTurnAngle;
				
				if (relative.sqrMagnitude < mFightRange * mFightRange) ta = mTurnAngle + 1.5f;
				
				if ( firstAngle > ta) {
					mLookingAtTarget = false;
											
					if ( angle > 0) angle = ta;
					else angle = -ta;
				
					transform.Rotate(0,60 * Time.deltaTime *angle,0);
				}
				else {
					if (!mLookingAtTarget) transform.Rotate(0,60 * Time.deltaTime * angle,0);
				
					mLookingAtTarget = true;
					mLookAtPoint = Vector3.zero;
				}
			}
		}
	}
	
	/// <summary>
	/// Deals damage only when the ball exists, is vulnerable and its ring is inside mFightRange;
	/// DARKSKELETON deals 1.5 times, so 10 becomes 15. If the player's health is then zero or less,
	/// the enemy switches to VICTORY and plays victory with a 20 percent chance or taunt otherwise,
	/// or victory alone when it has no taunt clip.
	/// </summary>
	public virtual void HurtAvatar(int aDamage) {
		if ((Smashball.The == null) || (!Smashball.The.IsVulnerable())) return;
		
		if ((Smashball.mRingPos - transform.position).sqrMagnitude < (mFightRange * mFightRange)) {
			if (mType == EnemyType.DARKSKELETON) Smashball.The.Hit((int)((float)aDamage * 1.5f));
			else Smashball.The.Hit(aDamage);
		}

		if (Smashball.mHealth > 0) return;

		if (animation && animation["victory"] && animation["taunt"]) {
			mState = EnemyState.VICTORY;
		
			if (UnityEngine.Random.value > 0.8f) animation.CrossFade("victory");
			else animation.CrossFade("taunt");
		}
		else if (animation && animation["victory"]) {
			mState = EnemyState.VICTORY;
		
			animation.CrossFade("victory");
		
		}
	}
	
	/// <summary>
	/// True for the nine listed skeleton types; used for debris, sounds and the frozen damage
	/// multiplier.
	/// </summary>
	public virtual bool IsSkeleton() {
		if (mType == EnemyType.AXER 
			|| mType == EnemyType.DARKSKELETON
			|| mType == EnemyType.SKELETON
			|| mType == EnemyType.SHIELDSKELETON
			|| mType == EnemyType.SHAMAN
			|| mType == EnemyType.SHAMANKING
			|| mType == EnemyType.SKELETONROPI
			|| mType == EnemyType.KAMIKAZE
			|| mType == EnemyType.MACESKELETON) return true;
			
		return false;
	}
	
	/// <summary>
	/// Ignores repeat calls once in DIE. A shatter is chosen when damage exceeds 30, the ball gear
	/// is non-zero, the enemy is frozen or no die0 clip exists, except for bosses, DARKSKELETON and
	/// HELLHOUND. A shatter hibernates at once and spawns type-specific debris and sound. Otherwise
	/// the die0 clip plays and non-bosses hibernate after 2 seconds, or 3.5 for hellhounds.
	/// Non-bosses then drop coins, stop detecting collisions and get ten times the drag.
	/// </summary>
	public virtual void Die(int aDamage) {
		if (mState == EnemyState.DIE) return;
		if (mBoss) {
			CameraMove.gBossCamDistance = 0;	
			gBossCntr--;
		}
		
		if (mState == EnemyState.DIE) return;
			
		StopFreeze();
	
		if (Game.Smash(1,aDamage)) {
			Coin.Drop(gameObject,1,CoinType.BLOOD);			
		}
			
		mState = EnemyState.DIE;
		
		// For example 31 damage shatters the enemy, while 30 does not unless another condition
		// applies.
		bool bn = aDamage > 30;
		
		if ((bn == false) && (Smashball.The != null) && (Smashball.The.mGear != 0)) bn = true;
		if (mFreezeTime > 0) bn = true;
		
		if ((bn || !mIsDieAnim) && (!mBoss) && (mType != EnemyType.DARKSKELETON) && (mType != EnemyType.HELLHOUND)) {	
			FadeOutShadows(0.2f);	
			
			if (mCamShaker) CameraMove.The.Shake(0.8f);

			DestoyEffect(true);
			
			// Hibernate may destroy the object, but Unity defers Destroy to the end of the frame,
			// so transform.position below is still readable.
			Hibernate();
			
			bool skip = false;
			if (IsSkeleton()) {
				Game.The.GetBone(transform.position,20 + UnityEngine.Random.Range(0,15),true);
				Game.The.GetBone(transform.position,20 + UnityEngine.Random.Range(0,25),true);
				Game.The.GetBone(transform.position,20 + UnityEngine.Random.Range(0,30),true);
		
				// skip is set only when the sound call reports success; otherwise the generic
				// gStoneBlow plays at the end.
				if (Audio.PlayVolumePitch("skeleton_die",0.8f + UnityEngine.Random.value * 0.3f,1.0f + UnityEngine.Random.value * 1.0f)) skip = true;
			}
			else if (
				mType == EnemyType.CLAYGOLEM 
			||	mType == EnemyType.FIREGOLEM 
			||	mType == EnemyType.SNOWGOLEM 			
			||	mType == EnemyType.MUDGOLEM
			||	mType == EnemyType.METALGOLEM
				){
				Game.The.GetRuin(transform.position,15 + UnityEngine.Random.Range(0,15),true,0.5f);
				Game.The.GetRuin(transform.position,15 + UnityEngine.Random.Range(0,25),true,2.4f);
				Game.The.GetRuin(transform.position,15 + UnityEngine.Random.Range(0,30),true,2.1f);
				Game.The.GetRuin(transform.position,15 + UnityEngine.Random.Range(0,30),true,2.0f);
			
				if (Audio.Play("blow_golemdie0")) skip = true;
			}
			else if (mType == EnemyType.MINISPIDER) {
				Audio.PlayPitch("spideregg blow",0.7f + UnityEngine.Random.value * 0.6f);
				skip = true;
			}
			else if (
				mType == EnemyType.TCWARRIOR
				|| mType == EnemyType.SNOWTCWARRIOR
				|| mType == EnemyType.STATUETCWARRIOR
			
			) {
				// The integer overload of Random.Range excludes its maximum, so r is 0, 1 or 2 and
				// each stone sound is equally likely.
				int r = UnityEngine.Random.Range(0,3);
				if (r == 0) Audio.Play(Audio.gStoneBlow0);
				else if (r == 1)  Audio.Play(Audio.gStoneBlow1);
				else Audio.Play(Audio.gStoneBlow2);
			
				skip = true;
			
				Game.The.GetRuin(transform.position,20 + UnityEngine.Random.Range(0,25),true,0.5f);
				Game.The.GetRuin(transform.position,20 + UnityEngine.Random.Range(0,30),true,0.8f);				
			}
			else if (mType == EnemyType.LARVA) {
				Audio.PlayPitch("suckerdie",1.0f + UnityEngine.Random.value * 0.3f);
				skip = true;
			}
			else {
				Game.The.GetRuin(transform.position,20 + UnityEngine.Random.Range(0,25),true,0.5f);
				Game.The.GetRuin(transform.position,20 + UnityEngine.Random.Range(0,30),true,0);
				Game.The.GetRuin(transform.position,20 + UnityEngine.Random.Range(0,30),true,0.3f);
			}
			
			if (!skip) Audio.Play(Audio.gStoneBlow);
		}
		else {
			if (mType == EnemyType.DARKSKELETON) {
				NameBanner nb = (NameBanner)gameObject.GetComponent(typeof(NameBanner));
				if (nb) nb.FadeOut();
			}
			
			if (animation && animation["die0"]) {
				// THE_KNIGHT and METALGOLEM start die0 immediately instead of blending into it.
				if (mType != EnemyType.THE_KNIGHT && mType != EnemyType.METALGOLEM)
					animation.CrossFade("die0");
				else 
					animation.Play("die0");
			}

			FadeOutShadows(2.0f);
			
			if (
				mType == EnemyType.CLAYGOLEM 
			||	mType == EnemyType.FIREGOLEM 
			||	mType == EnemyType.SNOWGOLEM				
			||	mType == EnemyType.MUDGOLEM
				)
			Audio.PlayVolumePitch(mAudioSource,"golem-2",0.8f,1.0f + UnityEngine.Random.value * 0.2f,true);
			
			// Bosses get no delayed hibernation from this path.
			if (!mBoss) {
				if (mType == EnemyType.HELLHOUND) Hibernate(3.5f);
				else Hibernate(2);
			}
		}
		
		// Runs for both paths; larvae drop mCoinDrop bronze coins, every other non-boss drops
		// twice mCoinDrop of the changed type.
		if (!mBoss) {
			if (mType == EnemyType.LARVA) 
				Coin.Drop(gameObject,mCoinDrop,CoinType.BRONZE);
			else
				Coin.Drop(gameObject,mCoinDrop * 2,CoinType.CHANGED);
			
			Coin.LuckyDrop(gameObject);
			
			// Drag is multiplied, for example 0.5 becomes 5, so the body slows quickly while
			// collisions are off.
			rigidbody.detectCollisions = false;
			rigidbody.drag *= 10.0f;		
		}
	}
	
	/// <summary>
	/// Spawns self-purging death effects oriented along the ball's horizontal velocity from before
	/// the hit, so Smashball.The must exist. Final calls for LARVA, MINISPIDER and FIREGOLEM get
	/// their own effect; every other case gets a snowy effect on the north pole level or when
	/// frozen and a golem effect otherwise, plus, when final, a second collapse effect at identity
	/// rotation.
	/// </summary>
	public virtual void DestoyEffect(bool aFinal) {
			GameObject og = null;  
			GameObject o = null; 
		
			Vector3 f = Smashball.The.mBallVelBefore;
			// Dropping y keeps LookAt from tilting the effect up or down.
			f.y = 0;
			
			if (aFinal && (mType == EnemyType.LARVA)) {
				og = (GameObject)Resources.Load("DarknessDestroyEffect_X",typeof(GameObject)); 
				o = (GameObject)Instantiate(og);
				o.transform.localPosition = transform.position;
				o.transform.LookAt(transform.position + f);
				o.AddComponent(typeof(SelfPurge));		
			}
			else if (aFinal && (mType == EnemyType.MINISPIDER)) {
				og = (GameObject)Resources.Load("miniSpiderSplat_X",typeof(GameObject));
				o = (GameObject)Instantiate(og);
				o.transform.position = transform.position;
				o.transform.LookAt(transform.position + f);
				o.AddComponent(typeof(SelfPurge));		
			}
			else if (aFinal && (mType == EnemyType.FIREGOLEM)) {
				og = (GameObject)Resources.Load("FierySpawnEffect"    ,typeof(GameObject));
				o = (GameObject)Instantiate(og);
				o.transform.localPosition = transform.position;
				o.AddComponent(typeof(SelfPurge));			
			}
			else {
				if (Game.mLevelType == LevelType.NORTHPOLE || mFreezeTime > 0) 
					og = (GameObject)Resources.Load("SnowyDestroyedEffect_X",typeof(GameObject));
				else
					og = (GameObject)Resources.Load("GolemDestroyedEffect",typeof(GameObject));
				o = (GameObject)Instantiate(og);
				o.transform.localPosition = transform.position;
				o.transform.LookAt(transform.position + f);
				o.AddComponent(typeof(SelfPurge));			
            
				if (aFinal) {
					if (
						mType == EnemyType.CLAYGOLEM 
						||	mType == EnemyType.FIREGOLEM 
						||	mType == EnemyType.SNOWGOLEM				
						||	mType == EnemyType.MUDGOLEM
						||	mType == EnemyType.METALGOLEM
						)
						og = (GameObject)Resources.Load("MineExplosion",typeof(GameObject));
					else if (Game.mLevelType == LevelType.NORTHPOLE || mFreezeTime > 0) 
						og = (GameObject)Resources.Load("SnowyCollapseEffect",typeof(GameObject));
					else
						og = (GameObject)Resources.Load("PillarCollapseEffect",typeof(GameObject));
					o = (GameObject)Instantiate(og);
					o.transform.position = transform.position;
					o.transform.localRotation = Quaternion.identity;
					o.AddComponent(typeof(SelfPurge));			
				}			
			}
	}

	/// <summary>
	/// On every fifth frame, returns the enemy to MOVE once none of the listed hurt, fall or get-up
	/// clips is playing; clips the animation lacks are skipped.
	/// </summary>
	public virtual void HandleHurt() {
		if ((Game.gOptimizer % 5) != 0) return;
		
		if ((animation["hurt0"]) && (animation["hurt0"].enabled)) return;
		if ((animation["hurt1"]) && (animation["hurt1"].enabled)) return;
		if ((animation["die0"]) && (animation["die0"].enabled)) return;
		if ((animation["fallback_v2"]) && (animation["fallback_v2"].enabled)) return;
		if ((animation["wakeup"]) && (animation["wakeup"].enabled)) return;
		if ((animation["getupfromface"]) && (animation["getupfromface"].enabled)) return;
		if ((animation["falltoface"]) && (animation["falltoface"].enabled)) return;
		
		mState = EnemyState.MOVE;
	}
	
	/// <summary>
	/// Empty hook for subclasses; the base ignores freeze damage.
	/// </summary>
	public virtual void FreezeHurt(float aDamage) {
	}
	
	/// <summary>
	/// Empty hook for subclasses; called by Reset, Die and Update when freeze ends.
	/// </summary>
	public virtual void StopFreeze() {
	}
	
	/// <summary>
	/// Fast-ball contact starts the repeating damage timer once; further contacts do not restart it
	/// while it runs.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.layer == Layer.Ground) {
			mOnGround = true;
		}
		
		if (Smashball.The) {
			if ((collision.gameObject.layer == Layer.FastBall) && (!mDevastHurt)) {
				mDevastHurt = true;
				mDevastHurtTime = 0;
			}
		}	
	}
	
	/// <summary>
	/// Leaving either ball layer stops the repeating damage and resets its timer.
	/// </summary>
	public virtual void OnCollisionExit(Collision collision) {
		if (collision.gameObject.layer == Layer.Ground) {
			mOnGround = false;
		}
		
		if (mDevastHurt) {
			if ((collision.gameObject.layer == Layer.Ball) || (collision.gameObject.layer == Layer.FastBall)){
				mDevastHurt = false;
				mDevastHurtTime = 0;
			}	
		}
	}

	/// <summary>
	/// Order matters: while frozen, Update returns before the repeating ball damage and the
	/// hibernate countdown, so both pause until the freeze ends.
	/// </summary>
	public virtual void Update() {
		if (mArenaRestArea) mRange = 300;
		
		if (mBoss) {
			if (mState == EnemyState.MOVE) 
				CameraMove.gBossCamDistance = 8.0f;
			if (mState == EnemyState.IDLE) 
				CameraMove.gBossCamDistance = 0;
		}
				
		if (mForceToGround && (!mOnGround)) {
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(gameObject.transform.position,Vector3.down,out hit,100.0f,Layer.GroundMask)) {
 				Vector3 p = transform.position;
				p.y = hit.point.y + 0.1f;
				transform.position = p;
			}
		}
		
		// Each channel drops 0.05 per frame, so the 0.8 red from Hurt takes about sixteen frames
		// to clear.
		if (mHurtColorChange) {
			if (mHurtColor.r > 0) mHurtColor.r -= 0.05f;
			else mHurtColor.r = 0;
			
			if (mHurtColor.g > 0) mHurtColor.g -= 0.05f;
			else mHurtColor.g = 0;

			if (mHurtColor.b > 0) mHurtColor.b -= 0.05f;
			else mHurtColor.b = 0;
			
			// The exact zero test holds because each channel is set to exactly 0 once it stops
			// being positive.
			if ((mHurtColor.r == 0) && (mHurtColor.g == 0) && (mHurtColor.b == 0)) mHurtColorChange = false;
			if (mRenderer) mRenderer.material.color = mHurtColor;
		}
		
		if (mFreezeTime > 0) {
			mFreezeTime -= Time.deltaTime;
	
			if (mFreezeTime < 0) StopFreeze();
			return;
		}
		
		if (mDevastHurt) {
			if ((Smashball.The != null) && (Smashball.The.mGear == 0)) {
				mDevastHurt = false;
				mDevastHurtTime = 0;		
				return;		
			}
		
			mDevastHurtTime += Time.deltaTime;
			// The repeat interval is 0.4 seconds minus 0.03 per gear; gear 3 gives 0.31 seconds,
			// and gear 0 cancels the repeat above.
			float dd =  0.4f;
			if (Smashball.The != null) dd -= (float)(Smashball.The.mGear) * 0.03f;
			if (mDevastHurtTime >= dd) {
				Hurt((int)Smashball.The.GetDamage(),HurtType.BALL);
				mDevastHurtTime = 0;
			}
		}
		
		if (mHibernateTime > 0) {
			mHibernateTime -= Time.deltaTime;			
			if (mHibernateTime <= 0) Hibernate();
		}
	}

	/// <summary>
	/// Returns 0 when the enemy is already dead or dies now, 1 when the hit is ignored and 2 when
	/// it is damaged but alive. Bosses ignore hits while the ball is missing or the player has no
	/// health, and non-boss calls read Smashball.The.mGear. At gear 0, hits below mMinDamage are
	/// ignored. Frozen skeletons take 2.5 times the damage, so 10 becomes 25; other frozen enemies
	/// take 1.5 times.
	/// </summary>
	public virtual int Hurt(int aDamage,HurtType aType) {
		if (mBoss) {
			if ((Smashball.The == null) || (Smashball.mHealth <= 0)) return 1;
		}
		
		// Negative health marks an enemy that is already dead.
		if (mHealth < 0) {
			return 0;
		}
		
		if ((Smashball.The.mGear == 0) && (aDamage < mMinDamage)) {
			return 1;
		}
		
		if (mFreezeTime > 0) {
			if (IsSkeleton()) aDamage = (int)((float)aDamage * 2.5f);
			else aDamage = (int)((float)aDamage * 1.5f);
		}
		
		if (aType == HurtType.BALL || aType == HurtType.THUNDER) {
			Vector3 op = CameraMove.WorldToScreenPoint(transform.position);
			// Converts the screen y to count from the top before placing the floating damage
			// number.
			op.y = Screen.height - op.y;
			FloatingNumber.Drop(aDamage,true,op.x,op.y,FloatingNumberType.DAMAGE);
		}

		mHealth -= aDamage;
		if (mHealth <= 0) {
			Die(aDamage);
			return 0;
		}
		else {
			// A hurt animation needs mAnimateHurt and a non-kinematic body; at gear 0 it always
			// starts, otherwise only for damage above mMinDamage or with a 60 percent chance.
			if ((mAnimateHurt) && (!rigidbody.isKinematic)) 
				if (Smashball.The.mGear == 0) mState = EnemyState.STARTHURT;
				else {
					if (aDamage > mMinDamage) mState = EnemyState.STARTHURT;
					else if (UnityEngine.Random.value <= 0.6f) mState = EnemyState.STARTHURT;
				}

			mHurtColorChange = true;
			mHurtColor.r = 0.8f;
			mHurtColor.g = 0.2f;
			mHurtColor.b = 0.2f;
			
			return 2;
		}
	}

	/// <summary>
	/// Pushes the enemy away from the ball on the horizontal plane, skipping frozen enemies. The
	/// force is −(85 × damage + 10) × mImpactModifier, capped to at least 1000 in magnitude, or
	/// 14000 for hellhounds. For example 20 damage gives −1710, and 5 damage gives −435, which
	/// becomes −1000. It is negative because v points towards the ball.
	/// </summary>
	public virtual void Impact(int aDamage) {
		if ((Smashball.The != null)) {
			if (mFreezeTime > 0) return;
	
			Vector3 v = Smashball.The.GetBallPosition() - transform.position;
			v.y = 0;
			v.Normalize();
		
			float fd = -1 * (85 * (float)(aDamage)+10);
			fd *= mImpactModifier;
			
			if (mType != EnemyType.HELLHOUND) {
				if (fd > -1000) fd = -1000;
			}
			else {
				if (fd > -14000) fd = -14000;
			}
		
			rigidbody.AddForce(v * fd,ForceMode.Impulse);
		}
	}
	
	/// <summary>
	/// Adds a capsule with the Metal physics material and sizes the avoidance probe offset from its
	/// radius; radius 0.5 gives mEludeHalfFOV 0.7.
	/// </summary>
	public virtual void AddCapsuleCollider(float aHeight,float aRadius,Vector3 aCenter)	{
		CapsuleCollider c = (CapsuleCollider)gameObject.AddComponent(typeof(CapsuleCollider));
		c.center = aCenter;
		c.radius = aRadius;
		c.height = aHeight;
		c.material = (PhysicMaterial)Resources.Load("Metal");
		
		mEludeHalfFOV = c.radius + 0.2f;
	}
	
	public virtual void AddSphereCollider(float aRadius,Vector3 aCenter)	{
		SphereCollider c = (SphereCollider)gameObject.AddComponent(typeof(SphereCollider));
		c.center = aCenter;
		c.radius = aRadius;
		c.material = (PhysicMaterial)Resources.Load("Metal");
		
		mEludeHalfFOV = c.radius + 0.2f;
	}
	
	/// <summary>
	/// Convenience overload that places the collider centre on the local y axis.
	/// </summary>
	public virtual void AddCapsuleCollider(float aHeight,float aRadius,float aCenterY) {
		Vector3 cp = new Vector3(0,aCenterY,0);
		AddCapsuleCollider(aHeight,aRadius,cp);
	}
	
	public virtual void AddSphereCollider(float aRadius,float aCenterY) {
		Vector3 cp = new Vector3(0,aCenterY,0);
		AddSphereCollider(aRadius,cp);
	}

	/// <summary>
	/// Undoes Hibernate: shadows, indicator, animation, physics, collider, renderer and this
	/// behaviour are switched back on, and the state becomes IDLE.
	/// </summary>
	public virtual void Dehibernate() {
		if (mShadow0) mShadow0.enabled = true;
		if (mShadow1) mShadow1.enabled = true;
		if (mShadow2) mShadow2.enabled = true;
		if (mShadow3) mShadow3.enabled = true;
		
		if (mIndicator) mIndicator.enabled = true;

		mState = EnemyState.IDLE;
		
		do {
			mHibernateTime = 0;
		
			animation.enabled = true;
			rigidbody.WakeUp();
			collider.enabled = true;
			mRenderer.enabled = true;
			enabled = true;
		} while(false);
	}
	
	/// <summary>
	/// Zeroes health, detaches from the creator and starts the spawn's OfficerDown coroutine on the
	/// spawn itself. When the spawn is not wanted and the factory accepts the enemy, everything is
	/// disabled and the state becomes HIBERNATED for reuse. Otherwise non-bosses, THE_KNIGHT and
	/// METALGOLEM are destroyed, a SPIDER stays as an inert kinematic body without its health bar,
	/// and other bosses are left as they are.
	/// </summary>
	public virtual void Hibernate() {
		mHealth = 0;
		
		if (mCreator) {
			mCreator.mCreatures.Remove(this);
			mCreator = null;
		}
		
		if (mSpawn) mSpawn.StartCoroutine(mSpawn.OfficerDown(this));
		
		bool killed = false;
		// A wanted spawn keeps the enemy out of the pool, so it is destroyed or left inert instead
		// of reused.
		if ((mSpawn) && (mSpawn.IsWanted())) killed = true;
		
		if ((!killed) && (EnemyFactory.The) && (EnemyFactory.The.AddEnemy(this))) {
			if (mHealthBar) {
				Debug.Log("TODO health bar hibernalasra nincs megcsinalva...");
				mHealthBar.Show(false);
			}
			
			if (mIndicator) mIndicator.enabled = false;
		
			if (mShadow0) mShadow0.enabled = false;
			if (mShadow1) mShadow1.enabled = false;
			if (mShadow2) mShadow2.enabled = false;
			if (mShadow3) mShadow3.enabled = false;
			
			mState = EnemyState.HIBERNATED;
			
			do {	
				mHibernateTime = 0;
			
				animation.enabled = false;
				rigidbody.Sleep();
				collider.enabled = false;
				mRenderer.enabled = false;
				enabled = false;
			} while(false);
		
		
		}
		else {
			if (!mBoss) Destroy(gameObject);
			else {
				if (mType == EnemyType.THE_KNIGHT || mType == EnemyType.METALGOLEM ) Destroy(gameObject);
				else if (mType == EnemyType.SPIDER) {
					if (mHealthBar) Destroy(mHealthBar);
					if (mIndicator) mIndicator.enabled = false;
				
					rigidbody.isKinematic = true;
					rigidbody.detectCollisions = false;
					
					enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Only schedules hibernation; Update performs it when the countdown reaches zero.
	/// </summary>
	public virtual void Hibernate(float aAfterTime) {
		mHibernateTime = aAfterTime;
	}
	
	/// <summary>
	/// True only for enemies from a spawn set to GUARD mode.
	/// </summary>
	public virtual bool IsGuarding() {
		if ((mSpawn) && (mSpawn.mSpawnMode == EnemySpawnMode.GUARD)) return true;
		return false;
	}

	/// <summary>
	/// Spawns a self-purging appearance effect one unit above the enemy and plays the birth sound.
	/// FIREGOLEM, LARVA and the north pole level override the default, and a DJIN creator's effect
	/// applies only when none of those matches.
	/// </summary>
	public virtual void SmokeBorn() {
		string n = "DarknessHoleEffect";
	
		if (mCreator != null) {
			if (mCreator.mType == EnemyType.DJIN) n = "djinSkeletonAppear";
		}

		if (mType == EnemyType.FIREGOLEM) n = "FierySpawnEffect";
		else if (mType == EnemyType.LARVA) n = "DarknessHoleEffect";
		else if (Game.mLevelType == LevelType.NORTHPOLE) n = "SnowSpawnEffect";
	
		GameObject bpg = (GameObject)Resources.Load(n); 
		GameObject o = (GameObject)Instantiate(bpg);
		o.AddComponent(typeof(SelfPurge));
		
		Vector3 op = gameObject.transform.position;
		op.y += 1;
		o.transform.position = op;
		
		Audio.PlayVolumePitch(mAudioSource,Audio.gEnemyBorn,1.0f,1.0f + UnityEngine.Random.value * 0.5f);
	}
	
	/// <summary>
	/// Spawns the air-spawn effect at the spawn's position rather than the enemy's.
	/// </summary>
	public virtual void AirBorn(EnemySpawn aSpawn) {
		string n = "DarknessAirSpawn";
		
		GameObject bpg = (GameObject)Resources.Load(n); 
		GameObject o = (GameObject)Instantiate(bpg);
		o.AddComponent(typeof(SelfPurge));
		
		Vector3 op = aSpawn.gameObject.transform.position;
		o.transform.position = op;
		
		Audio.PlayPitch(mAudioSource,"enemy-born",1.0f + UnityEngine.Random.value * 0.5f);
	}
	
	/// <summary>
	/// Clears each present shadow's falling flag and fades it in over 0.2 seconds; only the shadows
	/// that exist are touched.
	/// </summary>
	public virtual void ResetShadows() {
		if (mShadow0) {
			mShadow0.mOwnerFalling = false;
			mShadow0.FadeIn(0.2f);
		}
		
		if (mShadow1) {
			mShadow1.mOwnerFalling = false;
			mShadow1.FadeIn(0.2f);
		}
		
		if (mShadow2) {
			mShadow2.mOwnerFalling = false;
			mShadow2.FadeIn(0.2f);
		}
		
		if (mShadow3) {
			mShadow3.mOwnerFalling = false;
			mShadow3.FadeIn(0.2f);
		}
	}
	
	public virtual void FadeOutShadows(float aTime) {
		if (mShadow0) mShadow0.FadeOut(aTime);
		if (mShadow1) mShadow1.FadeOut(aTime);
		if (mShadow2) mShadow2.FadeOut(aTime);
		if (mShadow3) mShadow3.FadeOut(aTime);
	}
	
	/// <summary>
	/// Only on dungeon levels: increments a persisted fall count and reports achievement progress
	/// as twice that count, so 25 falls report 50 and reports stop after 50 falls.
	/// </summary>
	public virtual void AbyssFall() {
		if (Game.mLevelType == LevelType.DUNGEON) {
			int t = Prefs.GetInt("taigetos",0);
			t++;
			Prefs.SetInt("taigetos",t);
			if (t <= 50) GameCenterBinding.reportAchievement("taigetos",(float)(t * 2));
		}
	}
	
	/// <summary>
	/// Bosses other than METALGOLEM never fall. When shadow 0 or 1 reports its owner falling and
	/// the enemy is active, on non-kinematic physics and has a fall clip, it enters JUMP with FALL,
	/// turns kinematic and hibernates four seconds later.
	/// </summary>
	public virtual void CheckFalling() {
		if (mBoss && mType != EnemyType.METALGOLEM) return;

		if (mFallTime != 0) {
			mFallTime -= Time.deltaTime;
			if (mFallTime < 0) Hibernate();
		}
		
		bool over0 = false;
		if ((mShadow0) && (mShadow0.mOwnerFalling)) over0 = true;
		
		bool over1 = false;
		if ((mShadow1) && (mShadow1.mOwnerFalling)) over1 = true;
			
		if (over0 || over1) {
			if (mState != EnemyState.HIBERNATED 
				&& mState != EnemyState.JUMP 
				&& mState != EnemyState.SMOKESPAWN 
				&& mState != EnemyState.DIE
				&& !rigidbody.isKinematic
				&& animation && animation["fall"]) {
				
				mState = EnemyState.JUMP;				
				mJumpState = JumpState.FALL;
				animation.CrossFade("fall",0.5f);
				// The velocity is copied before the body turns kinematic so the fall can continue
				// along it.
				mJumpVec = rigidbody.velocity * 1;
				rigidbody.isKinematic = true;
				
				mFallTime = 4.0f;
				
				PlayFallSound();
			}
		}
	}
	
	public virtual void PlayFallSound() {
		if (mAudioSource) {
			if (IsSkeleton()) Audio.PlayPitch(mAudioSource,"skeleton-1",0.9f + UnityEngine.Random.value * 0.15f);
			if (mType == EnemyType.HELLHOUND) Audio.PlayPitch(mAudioSource,"doghurt2",0.9f + UnityEngine.Random.value * 0.15f,true);
		}
	}
	
	/// <summary>
	/// Spawns an explosion effect, sound, camera shake and screen effect, then applies force to
	/// every rigidbody found by the fixed-mask overlap sphere. Every body except this one takes
	/// damage falling linearly from aMaxHit at the centre to 0 at the radius; for example 100 max,
	/// radius 10 and distance 4 gives 60. Enemies and Destruct objects are hurt, the vulnerable
	/// player is blown back with the same falloff, and four shrapnel pieces are spawned.
	/// </summary>
	public virtual void Explosion(Vector3 aPos,float aRadius,float aMaxHit) {
	

		GameObject od = Resources.Load("MineExplosion") as GameObject;
		GameObject e = Instantiate(od) as GameObject;
		e.AddComponent(typeof(SelfPurge));
		e.transform.position = aPos;
		
		Audio.PlayVolumePitch(Audio.gNewExplode,0.9f,1.0f);
		
		Vector3 md;
		
		int hit = 0;
		float Radius = aRadius;
		
		CameraMove.The.Shake(0.5f,0.05f);
		
		if (FBO_Screen.The) FBO_Screen.The.Explode(aPos);
		
		Collider[] hitColliders = Physics.OverlapSphere(aPos,Radius,526336);
	    for (int i = 0;i < hitColliders.Length;i++) {
	        if (hitColliders[i].gameObject && hitColliders[i].gameObject.rigidbody) {
				hitColliders[i].gameObject.rigidbody.AddExplosionForce(150000,aPos,Radius,0.5f);
	    		
	    		if (hitColliders[i].gameObject != gameObject) {
	        	    md = hitColliders[i].gameObject.transform.position - aPos;
		    		// Mathf.Lerp clamps its fraction to 0 to 1, so bodies at or beyond the radius
		    		// get 0 damage.
		    		hit = (int)Mathf.Lerp(aMaxHit,0,md.magnitude / (Radius / 1));
	    		    EnemyBase en = (EnemyBase)hitColliders[i].gameObject.GetComponent(typeof(EnemyBase));
	    		    if (en) en.Hurt(hit,HurtType.EXPLODE);
		      		else {
		    		    	Destruct d = (Destruct)hitColliders[i].gameObject.GetComponent(typeof(Destruct));
		    		    	if (d) d.Hurt(hit,HurtType.EXPLODE);
		    	    } 		    		
	    		}
	    	}
	    }
	    
		if (Smashball.The.IsVulnerable()) {	    
	   		md = Smashball.mRingPos - aPos;
	   		hit = (int)Mathf.Lerp(aMaxHit,0,md.magnitude / (Radius / 1));
	   		if (hit > 0) {
				Smashball.The.Blow(hit);
				Smashball.The.mFingerRb.AddExplosionForce(4000000,aPos,Radius,0.5f);
			}
   		}
   		
   		Game.The.GetShrapnel(aPos,35 + UnityEngine.Random.Range(0,30),false);
   		Game.The.GetShrapnel(aPos,35 + UnityEngine.Random.Range(0,30),false);
   		Game.The.GetShrapnel(aPos,35 + UnityEngine.Random.Range(0,30),false);
   		Game.The.GetShrapnel(aPos,35 + UnityEngine.Random.Range(0,30),false);
   		
	}

	/// <summary>
	/// Coroutine that waits 0.1 seconds and then kills the enemy with its remaining health as
	/// damage; health is checked only before the wait, and Die ignores a repeat death.
	/// </summary>
	public virtual IEnumerator Suicide() {
		if (mHealth > 0) {
			yield return new WaitForSeconds(0.1f);
			Die(mHealth);
		}
	}
	
	/// <summary>
	/// Scales HP by 1 + 0.15 × gHPEnhanceMul and truncates; for example 200 with multiplier 2 gives
	/// 260. Without Game.The the value is returned unchanged.
	/// </summary>
	public static int LevelEnhance(int aHP) {
		float f = aHP;
		
		if (Game.The) {
			int r = 0;
			float a = f / 100.0f;
			a *= 15.0f;
			a *= gHPEnhanceMul;
			a += f;
			
			r = (int)a;
			return r;
		}
	
		return aHP; 
	}
	
	/// <summary>
	/// True during JUMP while falling or while the jump has no horizontal motion.
	/// </summary>
	public virtual bool IsPreventJumpWatch() {
		if ((mState == EnemyState.JUMP) && ((mJumpState == JumpState.FALL) || ((mJumpVec.x == 0) && (mJumpVec.z == 0)))) {
		
		
		return true;
		}
		return false;
	}

	/// <summary>
	/// Empty hooks for subclasses to override.
	/// </summary>
	public virtual void Start() {}
	public virtual void SetFight() {}
	public virtual void Stun() {}
	public virtual void HandleJump() {}
	public virtual void HurtAnimation(string aAnim) {}
	public virtual void HurtAvatarRange() {}
	public virtual void HitAvatarSuccess() {}

	public virtual void Main() {
	}
}
