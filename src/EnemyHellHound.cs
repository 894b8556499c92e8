/*
 * Drives a charging ground enemy tied to a spawn point. Reset drops it onto the ground under its
 * spawn, limits its detection range by the spawn sphere's radius and plays a spawn clip, after
 * which Update runs a per-frame state machine. In IDLE it waits or walks home, and switches to
 * MOVE when the ball's ring position comes within range and height limits. In MOVE it pushes its
 * rigidbody toward the ring with a short force boost when close, and gives up when it strays past
 * its spawn radius. Ball collisions go to HurtPoint, which picks a knockback from where and how
 * the ball struck, and several steps run only when Game.gOptimizer divides by 2, 3, 4 or 5.
 */
using UnityEngine;

[System.Serializable]
public class EnemyHellHound : EnemyBase
{
	/// <summary>
	/// Recomputed on every unfrozen Update as ring position minus own position; its y feeds the
	/// height checks and its magnitude the range checks.
	/// </summary>
	Vector3		mRingVec = new Vector3();									// a lepés után az irányból számolódik

	EnemyMastodonHead	mHead;
	float				mOriginalDrag;

	public float			mChargeTime;									// roham hátralévő ideje

	public ParticleSystem	mRunSmoke;										// lábak alól szállnak a füstök
	public ParticleActivate mBreathSmoke;									// a fickó szusszan

	int						mRunSmokeEmission;

	/// <summary>
	/// Replaces mRange as the attack distance while mGuard is set, and in MOVE is the ring distance
	/// that cancels a walk home.
	/// </summary>
	float				mGuardRange = 20f;									// ha nem támad még úgyis idejön hogy egyen és eltűnik kicsit ha ide jön a labda

	/// <summary>
	/// Stays -1 unless Reset finds a SphereCollider on the spawn, and Reset then also lowers mRange
	/// to -1, so the IDLE range test with mRange cannot pass.
	/// </summary>
	float				mSpawnRadius = -1f;
	Vector3				mSpawnPos;											// spawn helye, arra mindig vissza kell térjen és nem mehet félénél messzebbre
	/// <summary>
	/// MOVE sets a 0.5 s wait and drops to IDLE; IDLE counts the wait down, then switches to MOVE
	/// with mGoHome set.
	/// </summary>
	public bool			mGoHome = false;
	public float		mWaitGoHomeTime = 0.0f;								// árnyék miatt nem megy azonnal vissza hanem ennyit vár még

	public AnimationState	mLeftTurnAnim;
	public AnimationState mRightTurnAnim;
	public AnimationState mChargeAnim;
	public AnimationState mIdleAnim;

	bool					mGuard;											// nem támad bizonyos ideig ha a közelben van a labda

	public float		mSpawnAnimTimer;

	// *********************************************************
	//	Init
	// *********************************************************

	public override void Start ()
	{
	}

	public override void Init()
	{
		base.Init();

		// Caches the emission rate set on the particle system as the cap HandleRun applies,
		// truncated to int.
		mRunSmokeEmission = ( int )mRunSmoke.emissionRate;

		mEludeCheckDistance = 15f;
		mEludeTimeMax = 0.4f;

		mScale	= 1f;
		mTurnAngle = 3f;

		Vector3	cPos = new Vector3( 0, 1.75f, 0 );
		AddCapsuleCollider( 8, 2.2f, cPos );
		CapsuleCollider	cCol;
		cCol = ( CapsuleCollider )gameObject.GetComponent( typeof( CapsuleCollider ) );
		// Direction 2 lays the capsule along local Z, the body's length.
		cCol.direction = 2;

		float	cRadZ = 0.9f;

		mShadow0 = ( Shadow )gameObject.AddComponent( typeof( Shadow ) );
		mShadow0.Init( "spot", 800, cRadZ );
		mShadow0.SetFadeOutY( 8 );

		mFightRange = 0;
		mAnimateHurt = false;												// külön animáció lejátszása

		// If the bone is not found, mHead stays null and the freeze and die handlers skip it.
		GameObject	cFejcsont		= Common.Find( "fejcsont", gameObject );
		if ( cFejcsont )
		{
			mHead = ( EnemyMastodonHead )cFejcsont.AddComponent( typeof( EnemyMastodonHead ) );
			mHead.SetOwner( this );
		}

		// Saved so landing and collisions can restore it after HandleJump sets drag 0.5 in the
		// air.
		mOriginalDrag = rigidbody.drag;

		// Cached so HandleTurn and HandleRun can test enabled and set speed without repeated
		// lookups.
		mLeftTurnAnim	= animation[ "turnLeft" ];
		mRightTurnAnim	= animation[ "turnRight" ];
		mChargeAnim		= animation[ "charge" ];
		mIdleAnim		= animation[ "idle" ];
	}

	public override void Reset( EnemySpawn aSpawn )
	{
		base.Reset( aSpawn );

		mSpawnPos = mSpawn.transform.position;

		RaycastHit	cInfo = new RaycastHit();
		// Casts 100 units down onto ground; the enemy and its home both go one unit above the hit,
		// so the home-distance checks ignore spawn height.
		if ( aSpawn  &&  Physics.Raycast( aSpawn.gameObject.transform.position, Vector3.down, out cInfo, 100, Layer.GroundMask ) )
		{
			Vector3		cFelPos = transform.position;
			cFelPos.y = cInfo.point.y + 1;
			transform.position = cFelPos;
			mSpawnPos.y = cInfo.point.y + 1;
		}
		else
			Debug.Log( "nics az enemy alatt talaj vagy nincs spawn pont!" );

		// Health is rescaled through LevelEnhance on every Reset.
		mHealth = EnemyBase.LevelEnhance( mHealth );

		mChargeTime				= 0;

		if ( mSpawn && mSpawn.collider )
		{
			SphereCollider	cSpawnCollider = ( SphereCollider )mSpawn.gameObject.GetComponent( typeof( SphereCollider ) );
			if ( cSpawnCollider )
			{
				// Radius is read raw from the collider, without transform scale, with a floor of
				// 8.
				mSpawnRadius = cSpawnCollider.radius;
				if ( mSpawnRadius < 8 )
					mSpawnRadius = 8;
			}
		}

		mWaitGoHomeTime		= 0;
		mGoHome				= false;

		// Example: a spawn radius of 30 gives mRange 30; a radius of 100 keeps 80.
		mRange				= 80;
		if ( mRange > mSpawnRadius )
			mRange = mSpawnRadius;

		// Decided once per Reset: a guarding hound waits in IDLE using mGuardRange after spawning,
		// otherwise it goes straight to MOVE.
		mGuard				= IsGuarding();

		mState				= EnemyState.SMOKESPAWN;
		animation.Play( "spawn" );
		// SMOKESPAWN ends when this timer runs out or the clip stops playing, whichever comes
		// first.
		mSpawnAnimTimer		= animation[ "spawn" ].length;
		SmokeBorn();
	}

	public override void FreezeHurt( float aDamage )
	{
		base.FreezeHurt( aDamage );
		if ( mHead )
			mHead.enabled = false;
	}

	public override void StopFreeze()
	{
		// Head is re-enabled before the base unfreeze runs, undoing FreezeHurt.
		if ( mHead )
			mHead.enabled = true;

		base.StopFreeze();
	}

	public virtual void HandleRun()
	{
		// Any state other than MOVE cuts the foot smoke.
		if ( mState != EnemyState.MOVE )
		{
			if ( mRunSmoke.emissionRate != 0 )
				mRunSmoke.emissionRate = 0;
			return;
		}

		float	cVelMag = rigidbody.velocity.magnitude;

		mRunSmoke.emissionRate = cVelMag;						// a sebesség szerint alakul
		if ( mRunSmoke.emissionRate > mRunSmokeEmission )
			mRunSmoke.emissionRate = mRunSmokeEmission;

		// Example: speed 8 or less gives 0.5 clip speed; 18 gives (18-8)*0.05+0.5 = 1.0; 28 or
		// more gives 1.5. Emission equals speed up to the cached cap.
		cVelMag -= 8;

		if ( cVelMag < 0 )
			cVelMag = 0;

		cVelMag *= 0.05f;

		if ( cVelMag <= 1 )
			mChargeAnim.speed = 0.5f + cVelMag;			// lassú rohamszerű
		else
			mChargeAnim.speed = 1.5f;					// gyors rohamszerű
	}

	public virtual void HandleTurn()
	{
		Vector3	cLocalPos	= new Vector3();

		// Sets mTurnAngle to 3 while a turn clip plays, else 0.5; in MOVE both are one higher, 4
		// and 1.5.
		float	cDiv		= 3;									// turn speeden lévő részt kell osztani vele
		float	cNormalDiv	= 0.5f;
		float	cLimit		= 15;

		if ( mState == EnemyState.MOVE )						// roham idejére fordul gyorsabban
		{
			cDiv++;
			cNormalDiv++;
		}

		cLocalPos		= transform.InverseTransformPoint( mLookAtPoint );
		// Atan2(x, z) in degrees gives 0 straight ahead and positive to the right; a point at
		// local (1, 0, 1) gives 45 and triggers turnRight. Within ±15 degrees the idle or charge
		// clip plays only if mLookingAtTarget.
		float	cAngle	= Mathf.Atan2( cLocalPos.x, cLocalPos.z ) * 360 / 2 / Mathf.PI;

		if ( cAngle > cLimit  &&  mRightTurnAnim.enabled == false )					// POZITÍV A JOBBRARA FORDÁS
		{
			animation.CrossFade( "turnRight" );
		}
		else
		if ( ( cAngle > 360 - cLimit  ||  cAngle < -cLimit )  &&  mLeftTurnAnim.enabled == false )		// NEGATÍV A BALRA FORDÁS
		{
			animation.CrossFade( "turnLeft" );
		}
		else
		{
			if ( mState == EnemyState.IDLE  &&  mLookingAtTarget  &&  mIdleAnim.enabled == false )
				animation.CrossFade( "idle" );
			if ( mState == EnemyState.MOVE  &&  mLookingAtTarget  &&  mChargeAnim.enabled == false )
				animation.CrossFade( "charge" );
		}

		if ( mLeftTurnAnim.enabled  ||  mRightTurnAnim.enabled )
			mTurnAngle = cDiv;
		else
			mTurnAngle = cNormalDiv;
	}

	public override void Update ()
	{
		base.Update();

		// While frozen nothing below runs, including CheckFalling and Watch.
		if ( mFreezeTime > 0 )
			return;

		// Breath smoke is toggled every fifth gOptimizer value: off while charging or dying.
		if ( Game.gOptimizer % 5 == 0 )
		{
			if ( mState == EnemyState.MOVE		||
				mState	== EnemyState.DIE )
					mBreathSmoke.Activate( false );				// állítsa le
				else
					mBreathSmoke.Activate( true );
		}

		// && binds tighter than ||: this fires whenever the ball is missing, or when its health is
		// 0 or less while in MOVE.
		if ( Smashball.The == null  ||  Smashball.mHealth <= 0  &&  mState == EnemyState.MOVE )					// vagy meghalt akkor annak nem ugrunk neki
		{
			mState				= EnemyState.IDLE;
			mLookAtPoint		= Vector3.zero;
			mLookingAtTarget	= true;								// hogy jöjjön az idle animáció
		}

		// Outside IDLE the body is kept awake so the forces applied below take effect.
		if ( mState != EnemyState.IDLE )
		{
			if ( rigidbody.IsSleeping() )
				rigidbody.WakeUp();
		}

		if ( Game.gOptimizer % 4 == 0 )
			HandleRun();

		mRingVec	= Smashball.mRingPos - transform.position;

		switch ( mState )
		{
		case EnemyState.IDLE:
			// IDLE lets the body sleep once it is slower than 6.
			if ( rigidbody  &&  rigidbody.IsSleeping() == false )
			{
				if ( rigidbody.velocity.magnitude < 6 )
					rigidbody.Sleep();
			}

			// The return skips CheckFalling and Watch for the frame on which the wait expires.
			if ( mWaitGoHomeTime != 0  &&  mGoHome == false )
			{
				mWaitGoHomeTime -= Time.deltaTime;
				if ( mWaitGoHomeTime < 0 )							// elmehet most már vissza
				{
					mWaitGoHomeTime	= 0;
					mState = EnemyState.MOVE;						// mehetünk haza
					mGoHome = true;
					return;
				}
			}

			// A hound that reached home in MOVE arrives here with mGoHome still set; it keeps
			// turning toward the ring and clears the flag once facing it within 8 units of home.
			if ( mGoHome  ||  mWaitGoHomeTime != 0 )
			{
				mLookAtPoint = Smashball.mRingPos;
				HandleTurn();

				Vector3	cHaza = mSpawnPos - transform.position;
				if ( mLookingAtTarget  &&  cHaza.magnitude < 8 )
					mGoHome = false;
			}
			else
			{
				mLookAtPoint = Vector3.zero;

				if ( Game.gOptimizer % 3 == 0  &&  mIdleAnim.enabled == false )
					animation.CrossFade( "idle" );
			}

			// Attacks start only when the ball is vulnerable and no home wait is pending, checked
			// on even gOptimizer values.
			if ( Smashball.The  &&  Smashball.The.IsVulnerable()  &&  mWaitGoHomeTime == 0 )
			{
				if ( Game.gOptimizer % 2 == 0 )
				{
					float	cTmpRange = mRange;
					if ( mGuard  == true )
						cTmpRange = mGuardRange;

					// Example while guarding: a ring 15 units away with its height gap under
					// mAttackYLimit starts MOVE; at 25 units it does not.
					if ( Mathf.Abs( mRingVec.y ) < mAttackYLimit  &&  mRingVec.magnitude < cTmpRange  )		// ne legyen magasabban a labda
					{
						mLookAtPoint	= Smashball.mRingPos;
						mState			= EnemyState.MOVE;
					}
				}
			}
			break;
		case EnemyState.JUMP:
			HandleJump();
			break;
		// STARTHURT lasts one frame before HURT.
		case EnemyState.STARTHURT:
			mState = EnemyState.HURT;
			break;
		case EnemyState.WAKEUP:
			// Waits for die0 to stop and speed to fall under 10 before queueing the wakeup clip.
			if ( animation.IsPlaying( "die0" ) == false )
			{
				if ( rigidbody.velocity.magnitude < 10 )
				{
					animation.CrossFadeQueued( "wakeup" );
					mState = EnemyState.WAKEUPGO;
					mShadow0.FadeIn( 0.3f );
				}
			}
			break;
		case EnemyState.WAKEUPGO:
		case EnemyState.HURT:
			HandleHurt();

			// The shadow fades back in once HandleHurt leaves HURT.
			if ( mState != EnemyState.HURT )
				mShadow0.FadeIn( 0.3f );
			break;
		case EnemyState.MOVE:
			Vector3	cHomeVec	= mSpawnPos - transform.position;
		
			if ( mGoHome )											// haza megy
			{
				// The walk home is cancelled when the ring comes within guard range while the
				// hound is over 5 units inside its radius; within 0.25 of home it goes IDLE.
				if ( mRingVec.magnitude < mGuardRange  &&  cHomeVec.magnitude < mSpawnRadius - 5 )
					mGoHome = false;
				if ( cHomeVec.magnitude < 0.25f )
				{
					mState = EnemyState.IDLE;
					return;
				}
			}

			if ( mGoHome == false )
			{
				Vector3	cDistFromHome = Smashball.mRingPos - mSpawnPos;
				// Example with radius 20: hound 25 from home and ring 22 from home keeps chasing;
				// ring 30 from home starts the 0.5 s wait.
				if ( cHomeVec.magnitude > mSpawnRadius  &&  cDistFromHome.magnitude > cHomeVec.magnitude	)	// allowed to wander a little
				{
					mChargeTime		= 0;
					mWaitGoHomeTime	= 0.5f;
					mState			= EnemyState.IDLE;

					return;
				}
			}

			Vector3	cAttackMove = new Vector3();
			if ( mGoHome )												// haza megy
			{
				cAttackMove = mSpawnPos - transform.position;
				mMove		= cAttackMove.normalized;
				mLookAtPoint = mSpawnPos;								// mivel hazamegy
			}
			else
			{
				cAttackMove = GetMove();
				if ( mChargeTime > 0 )
				{
					// During a rush GetMove is added to forward, so the path curves rather than
					// snapping.
					mMove = transform.forward + cAttackMove;			// kanyarodik
					mMove.Normalize();
				}
				else
					mMove = cAttackMove;
			}

			HandleTurn();

			// A ring too far above or below ends the chase.
			if ( Mathf.Abs( mRingVec.y ) > mAttackYLimit )
			{
				mState = EnemyState.IDLE;
				return;
			}

			// Danger ahead ends any rush and skips the force for this frame.
			if ( IsDangerAhead() )
			{
				mChargeTime = 0;
				return;
			}

			{
			float cRushSpeed = 0;
			if ( mChargeTime > 0 )
			{
				cRushSpeed = 10000;
				mChargeTime -= Time.deltaTime;
				if ( mChargeTime < 0 )
					mChargeTime = 0;
			}

			// Force is applied only while the charge clip is enabled, so turning clips don't push;
			// a rush adds 10000 to mSpeed.
			if ( mChargeAnim.enabled )
				rigidbody.AddForce( mMove * (mSpeed + cRushSpeed) * rigidbody.mass * Time.deltaTime );

			// A 0.25 s rush starts when the hound aims at and faces the ring, is neither rushing
			// nor going home, and is within 18 units.
			if ( mAimingAtTheBall  &&  mLookingAtTarget  &&  mChargeTime == 0  &&  mGoHome == false )
			{
				Vector3	cDistVec	= mRingVec;
				float	cDist		= cDistVec.magnitude;
				if ( cDist < 18 &&  cDist > 0 )
					mChargeTime = 0.25f;
			}
			}

			break;

		case EnemyState.SMOKESPAWN:
		{
			bool	cEnd = false;

			// A zero-length spawn clip leaves the timer at 0, and only the IsPlaying check can end
			// the state.
			if ( mSpawnAnimTimer != 0 )
			{
				mSpawnAnimTimer -= Time.deltaTime;
				if ( mSpawnAnimTimer < 0 )
				{
					mSpawnAnimTimer = 0;
					cEnd = true;
				}
			}

			if ( animation.IsPlaying( "spawn" ) == false )
				cEnd = true;

			if ( cEnd )
			{
				if ( mGuard )
					mState = EnemyState.IDLE;
				else
					mState = EnemyState.MOVE;
			}
		}
			break;
		case EnemyState.DIE:
			break;
		}

		CheckFalling();

		if ( mState != EnemyState.DIE  &&  IsPreventJumpWatch() == false )
			Watch( false );
	}

	// *********************************************************
	//	Jump
	// *********************************************************

	public override void HandleJump()
	{
		switch ( mJumpState )
		{
		case JumpState.FLYING:
		case JumpState.FALL:

			// In the air drag is 0.5 and position moves by hand, with 60 units/s² of gravity taken
			// from mJumpVec.y each second.
			rigidbody.drag = 0.5f;
			mJumpVec.y = mJumpVec.y - 60 * Time.deltaTime;
			rigidbody.transform.position = rigidbody.transform.position + mJumpVec * Time.deltaTime;

			mLookAtPoint = rigidbody.transform.position + mJumpVec;

			if ( mJumpVec.y < 0 )
			{
				// Once falling with land within 2 units below, physics takes back over with zero
				// velocity.
				if ( Physics.Raycast( rigidbody.position, Vector3.down, 2, Layer.LandMask ) )
				{
					rigidbody.isKinematic = false;
					mFallTime = 0;
					rigidbody.velocity = Vector3.zero;
				}
			}

			break;
		case JumpState.LAND:
			// Landing restores drag, clears all motion and returns to IDLE looking straight ahead.
			rigidbody.drag = mOriginalDrag;
			mJumpVec = Vector3.zero;
			rigidbody.isKinematic = false;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			mFallTime	= 0;										// a jump alatt nem lehet zuhanni
			mLookAtPoint = transform.position + transform.forward;

			mState = EnemyState.IDLE;
			break;
		}
	}

	public override void OnCollisionEnter( Collision collision )
	{
		// Any collision ends a rush.
		mChargeTime = 0;

		if ( collision.gameObject.layer == Layer.Destructable )
		{
			Destruct	cDes = (Destruct)collision.gameObject.GetComponent( typeof( Destruct) );
			if ( cDes != null )
				cDes.Hurt( 1000, HurtType.EXPLODE );
		}

		base.OnCollisionEnter( collision );							// EnemyBase.cs

		mFallTime = 0;
	
		if ( collision.gameObject.layer == Layer.WallObject  ||  
			 collision.gameObject.layer == Layer.Wall  ||  
			 collision.gameObject.layer == Layer.Ground  || 
			 collision.gameObject.layer == Layer.Ball  || 
			 collision.gameObject.layer == Layer.FastBall  || 
			 collision.gameObject.layer == Layer.Swamp )
		{
			rigidbody.drag = mOriginalDrag;
			// Hitting these layers while still kinematic ends the jump through LAND on the next
			// Update.
			if ( rigidbody.isKinematic )
			{
				rigidbody.isKinematic = false;
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;

				mState = EnemyState.JUMP;
				mJumpState = JumpState.LAND;
			}
		}

		// Only ball layers hurt it; damage is truncated to int and taken at the first contact
		// point.
		if ( collision.gameObject.layer != Layer.Ball  &&  collision.gameObject.layer != Layer.FastBall )
			return;

		int	cDamage = ( int )Smashball.The.GetDamage();
		HurtPoint( cDamage, collision.contacts[0].point, collision.gameObject.layer );
	}

	// *********************************************************
	//	Hurt
	// *********************************************************

	public virtual void HurtPoint( int aDamage, Vector3 aPos, int aBallLayer )			// EnemyBase.cs
	{
		int	cDamage					= aDamage;

		// A hit while waiting to go home takes a quarter of the damage by integer division (7
		// becomes 1) and cancels the wait.
		if ( mState == EnemyState.IDLE  &&  mWaitGoHomeTime != 0 )
		{
			cDamage = aDamage / 4;
			mWaitGoHomeTime = 0;								// nem hagyjuk hazamenni ezt az egyet
		}

		// Below mMinDamage nothing happens: no impact, knockback or sound.
		if ( cDamage < mMinDamage )
			return;

		bool	cFall = false;

		// Only Layer.Ball, not FastBall, can knock it down.
		if ( aBallLayer == Layer.Ball )
		{
			Vector3	cHurtVec = aPos - gameObject.transform.position;
			float	cZDot	= Vector3.Dot( transform.forward, cHurtVec );
			float	cXDot	= Vector3.Dot( transform.right, cHurtVec );

			Vector3	cBallVelBefore	= Smashball.The.mBallVelBefore;
			// Summing two unit vectors gives 2·cos(half the angle), so under 0.6 means the ball
			// travelled against the forward axis by more than about 145 degrees.
			Vector3	cBackFromer		= cBallVelBefore.normalized + transform.forward;
			Vector3	cBackFromerX	= cBallVelBefore.normalized + transform.right;

			// A head-on hit at the front flips it backward.
			if ( cZDot > 0.5f  &&  Mathf.Abs( cXDot ) < 1  &&  cBackFromer.magnitude < 0.6f )
			{
				// hátbalendül
				animation.CrossFade( "hurt0" );
				rigidbody.AddForce( transform.forward * -35000f, ForceMode.Impulse );
				cFall = true;
			}
			else
			{
				// Over 1.7 means ball velocity within about 64 degrees of right; a hit on the left
				// from that side, or from behind, shoves it right.
				if ( cXDot < 0 &&  ( cBackFromerX.magnitude > 1.7f  || cZDot < -0.5f ) )
				{
					rigidbody.AddForce( transform.right * 16500f, ForceMode.Impulse );
					animation.CrossFade( "falltoface" );
					cFall = true;
				}
				else
				if ( cXDot > 0  &&  ( cBackFromerX.magnitude < 0.3f  || cZDot < -0.5f ) )
				{
					rigidbody.AddForce( transform.right * -16500f, ForceMode.Impulse );
					animation.CrossFade( "fallback_v2" );
					cFall = true;
				}
			}
		}

		Impact( cDamage );

		// A knockdown shakes the camera, fades the shadow and enters HURT.
		if ( cFall )
		{
			CameraMove.The.Shake( 0.4f );
			mShadow0.FadeOut( 0.2f, 2 );
			mLookAtPoint = Vector3.zero;
			mState = EnemyState.HURT;
		}

        int result = Hurt( cDamage, HurtType.BALL );
        if ( result != 0 )
		{
			// Range(0, 4) returns 0 to 3, one clip each, with volume 0.6 to 0.8 and pitch 0.9 to
			// 1.1.
			int		cRandom = UnityEngine.Random.Range( 0, 4 );
			if ( cRandom == 0 )
				Audio.PlayVolumePitch( mAudioSource, "doghurt0", 0.6f + UnityEngine.Random.value * 0.2f, 0.9f + UnityEngine.Random.value * 0.2f, false );
			else
			if ( cRandom == 1 )
				Audio.PlayVolumePitch( mAudioSource, "doghurt1", 0.6f + UnityEngine.Random.value * 0.2f, 0.9f + UnityEngine.Random.value * 0.2f, false );
			else
			if ( cRandom == 2 )
				Audio.PlayVolumePitch( mAudioSource, "doghurt2", 0.6f + UnityEngine.Random.value * 0.2f, 0.9f + UnityEngine.Random.value * 0.2f, false );
			else
				Audio.PlayVolumePitch( mAudioSource, "doghurt3", 0.6f + UnityEngine.Random.value * 0.2f, 0.9f + UnityEngine.Random.value * 0.2f, false );
		}
	}

	public override void HitAvatarSuccess()
	{
	}

	public override int Hurt( int aDamage, HurtType aType )
	{
		int	cResult = base.Hurt( aDamage, aType );

		// Checked after base.Hurt, so a killing blow also stops the foot smoke.
		if ( mState == EnemyState.DIE )
		{
			mRunSmoke.emissionRate = 0;								// a lábak alól jövő füst
		}

		return cResult;
	}

	public override void Die( int aDamage )
	{
		// The state check lets the roar, base.Die and OwnerDie happen only once.
		if ( mState != EnemyState.DIE )
		{
			Audio.PlayVolumePitch( mAudioSource, "dogroar", 0.7f + UnityEngine.Random.value * 0.2f, 0.9f + UnityEngine.Random.value * 0.2f, true );
			
			base.Die( aDamage );									// EnemyBase.cs
			if ( mHead )
				mHead.OwnerDie();
		}
	}

	public override void Main () 
	{
	}
}
