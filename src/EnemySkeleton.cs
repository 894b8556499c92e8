/*
 * Drives a skeleton-style enemy through a frame-by-frame state machine, with each enemy type
 * getting its own stats and props. Init must run first: it builds the collider and shadow, sets
 * the jump distance and force bands, and counts the attack animations that SetFight and Update
 * depend on. Reset then sets the type's stats, attaches its weapons and headgear from Resources,
 * and picks the starting state from the spawn mode. Update switches on mState each frame and hands
 * jump sub-states to HandleJump and attacks to SetFight. OnCollisionEnter and Hurt react to hits
 * and push mState into block, hurt or knockdown states, which Update then plays out through
 * animation timers.
 */
using UnityEngine;

[System.Serializable]
public class EnemySkeleton : EnemyBase
{
	/// <summary>
	/// Distance to the ring at which a kamikaze stops and explodes. Reset uses it as that type's
	/// mFightRange, and HandleJump uses it to explode on landing.
	/// </summary>
	static public float gKamikazeRange = 7.0f;

	/// <summary>
	/// Radius kept during the landing sword swing (SKELETONFIGHT). Leaving it ends the swing.
	/// </summary>
	public float	mSpecFightRange;

	public bool 	mCanBlock;
	/// <summary>
	/// Chance per frame, between 0 and 1, of starting a block in MOVE while the ball is thrown or
	/// held.
	/// </summary>
	public float	mWantBlock;
	public float	mBlockTime;
	/// <summary>
	/// Damage summed over hits while mCanBlock is set. Above 120 the shield breaks off and blocking
	/// stops for good.
	/// </summary>
	public int		mBlockDamage;
	public float 	mWantThrow;

	/// <summary>
	/// Chance per frame of starting a jump in MOVE. A negative value or zero means the check
	/// against Random.value never passes, so that type never jumps.
	/// </summary>
	public float	mWantJump;
	/// <summary>
	/// Jump band: a jump only starts when the ring is strictly between mJumpDistMin and
	/// mJumpDistMax. HandleJump maps distance onto mJumpForceMin..mJumpForceMax.
	/// </summary>
	public float	mJumpDistMin;
	public float	mJumpDistMax;
	public float	mJumpForceMin;
	public float	mJumpForceMax;

	/// <summary>
	/// Countdown timers in seconds, loaded from animation lengths and reduced by Time.deltaTime in
	/// Update or HandleJump.
	/// </summary>
	public float	HurtAnimTimer;
	public float	SpawnAnimTimer;
	public float	ThrowAnimTimer;
	public float	JumpAnimTimer;
	public float	FightOverAnimTimer;

	public float	mShadowOpacity;
	/// <summary>
	/// Index of the attackN clip now playing, or -1 when no attack is in progress. SetFight only
	/// picks a new attack while it is negative.
	/// </summary>
	public int		mFightAnim;
	public GameObject	mSwordDummy;
	public GameObject	mHelmetDummy;
	public GameObject	mLeftHandDummy;
	GameObject		mSword;
	GameObject		mSecondSword;
	GameObject		mHelmet;
	GameObject		mHair;
	GameObject		mShield;
	GameObject		mBomb0;
	GameObject		mBomb1;

	public TrailRenderer	mTrail;
	/// <summary>
	/// Kamikaze fuse: the beep interval in seconds, which shrinks by 0.05 after each beep.
	/// </summary>
	public float	mArmedSoundHelper;
	/// <summary>
	/// Kamikaze fuse clock. Before arming it measures time until auto-arm; after arming it measures
	/// time since the last beep.
	/// </summary>
	public float	mArmedSoundTime;
	public bool		mAutoArmed;
	public string	mRunAnimName;

	public GameObject	mAxePrefab;

	/// <summary>
	/// Sets values that do not change between respawns: collider size, jump tuning, shadow, turn
	/// rates and the number of attack clips.
	/// </summary>
	public override void Init()
	{
		base.Init();

		mRunAnimName="charge";
		if (mType!=EnemyType.DARKSKELETON)
			AddCapsuleCollider(6.4f,1.2f,3.0f);
		else
			AddCapsuleCollider(6.4f,1.45f,3.0f);
		mSpecFightRange=8.0f;
		int shadowsize=720;
		// Only SKELETONROPI keeps the larger 720 shadow and gets a longer, stronger jump band
		// (16..25, force 32..37).
		if (mType!=EnemyType.SKELETONROPI)
		{
			mJumpDistMin=16.0f;
			mJumpDistMax=20.0f;
			mJumpForceMin=30;
			mJumpForceMax=33;
			shadowsize=560;
		}
		else
		{
			mJumpDistMin=16.0f;
			mJumpDistMax=25.0f;
			mJumpForceMin=32;
			mJumpForceMax=37;
		}
		mScale=transform.localScale.x;
		mShadowOpacity=0.6f;
		mShadow0=(Shadow)gameObject.AddComponent(typeof(Shadow));
		// Shadow size grows with the object's x scale. For example, scale 1.5 with size 560 gives
		// 840.
		mShadow0.Init("spot",mScale*shadowsize,mShadowOpacity);
		mShadow0.SetFadeOutY(8.0f);
		mEludeCheckDistance=16.0f;
		mEludeTimeMax=0.4f;
		mTurnAngle=5.0f;
		mStandingTurnAngle=5.0f;

		mFightAnimsNum=0;
		// Counts consecutive clips attack0, attack1 and so on, stopping at the first missing one.
		// With attack0, attack1 and attack3 present, mFightAnimsNum is 2 and attack3 is never
		// picked.
		for (int i=0;i<10;i++)
		if (animation["attack"+i])
			mFightAnimsNum++;
		else
			break;
	}

	/// <summary>
	/// Re-arms the enemy for a spawn: clears timers, applies per-type stats and props, places it
	/// according to the spawn mode, and finally scales health with LevelEnhance.
	/// </summary>
	public override void Reset(EnemySpawn	aSpawn)
	{
		base.Reset(aSpawn);

		mRange=75.0f;
		// Spawns whose mRuneIssue is 0 or more detect the player from farther away, 90 instead of
		// 75.
		if (mSpawn && mSpawn.mRuneIssue>=0)
			mRange=90.0f;

		HurtAnimTimer=0;
		ThrowAnimTimer=0;
		JumpAnimTimer=0;
		FightOverAnimTimer=0;
		mFightRange=8.0f;
		mFightAnim=-1;
		if (mType!=EnemyType.DARKSKELETON)
			rigidbody.drag=3.0f;
		else
			rigidbody.drag=4.0f;
		rigidbody.detectCollisions=true;
		GameObject aPrefab=null;
		GameObject aInst=null;

		// Block damage restarts at zero each reset, so a re-armed shield takes a fresh 120 before
		// breaking.
		mBlockDamage=0;
		if (mType==EnemyType.SHIELDSKELETON)
		{
			// The shield stats (mass 120, speed 12000, blocking on) are assigned only when a new
			// shield is created. A reset that finds the shield still attached keeps whatever
			// values it already had.
			if (mShield==null)
			{
				aPrefab=(GameObject)(Resources.Load("Skeleton/Shieldbearer_Shield"));
				aInst=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mLeftHandDummy,aInst);
				(aInst.AddComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=false;
				mShield=aInst;
				mWantJump=0.01f;
				mCanBlock=true;
				mWantBlock=0.3f;
				rigidbody.mass=120;
				mSpeed=12000;
				mMinDamage=15;
				// Each type keeps a health value that is already positive and only fills in its
				// default when health is zero or below. LevelEnhance is applied to the result at
				// the end of Reset.
				if (mHealth<=0)
					mHealth=200;
			}
		}
		else
		if (mType==EnemyType.MACESKELETON)
		{
			mCanBlock=false;
			mWantJump=-1.0f;
			rigidbody.mass=80;
			mSpeed=15000;
			mMinDamage=15;
			if (mHealth<=0)
				mHealth=180;
		}
		else
		if (mType==EnemyType.SKELETON)
		{
			mCanBlock=false;
			mWantJump=0.03f;
			rigidbody.mass=80;
			mSpeed=16000;
			mMinDamage=15;
			if (mHealth<=0)
				mHealth=180;
		}
		else
		if (mType==EnemyType.SKELETONROPI)
		{
			mCanBlock=false;
			mWantJump=0.05f;
			rigidbody.mass=60;
			mSpeed=16000;
			mMinDamage=5;
			if (mHealth<=0)
				mHealth=100;
		}
		else
		if (mType==EnemyType.KAMIKAZE)
		{
			mCanBlock=false;
			mWantJump=0.1f;
			rigidbody.mass=60;
			mSpeed=19000;
			mMinDamage=5;
			if (mHealth<=0)
				mHealth=150;
			// Kamikaze fights at the explode range, so reaching mFightRange in MOVE calls
			// SetFight, which detonates it.
			mFightRange=gKamikazeRange;
		}
		else
		if (mType==EnemyType.AXER)
		{
			mWantThrow=0.08f;
			mCanBlock=false;
			mWantJump=0;
			rigidbody.mass=80;
			mSpeed=16000;
			mMinDamage=25;
			if (mHealth<=0)
				mHealth=220;
		}
		else
		if (mType==EnemyType.DARKSKELETON)
		{
			mCanBlock=false;
			mWantJump=-1.0f;
			rigidbody.mass=120;
			// The dark skeleton keeps the mass/speed/damage it already had, apart from mass 120,
			// and reaches farther (10.5) with its giant sword.
			mFightRange=10.5f;
			if (mHealth<=0)
				mHealth=150;
		}

		if (mType==EnemyType.SHIELDSKELETON || mType==EnemyType.SKELETON)
		{
			if (mSword==null)
			{
				// Integer Random.Range excludes the upper bound, so this loads sword variant 1 or
				// 2.
				aPrefab=(GameObject)(Resources.Load("Skeleton/skeletonWarrior_sword"+Random.Range(1,3)));
				aInst=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mSwordDummy,aInst);
				mSword=aInst;
			}
		}
		else
		if (mType==EnemyType.MACESKELETON)
		{
			if (mSword==null)
			{
				aPrefab=(GameObject)(Resources.Load("ChainPrefab"));
				aInst=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mSwordDummy,aInst);
				mSword=aInst;
			}
		}
		else
		if (mType==EnemyType.SKELETONROPI)
		{
			if (mSword==null)
			{
				// Picks one of miniweapon0..miniweapon5. ExplodeFly is added but disabled so the
				// prop can be knocked off later in OnCollisionEnter.
				aPrefab=(GameObject)(Resources.Load("Skeleton/MiniWeapons/miniweapon"+UnityEngine.Random.Range(0,6)));
				aInst=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mSwordDummy,aInst);
				(aInst.AddComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=false;
				mSword=aInst;
			}
			if (mSecondSword==null)
			{
				aPrefab=(GameObject)(Resources.Load("Skeleton/MiniWeapons/miniweapon"+UnityEngine.Random.Range(0,6)));
				aInst=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mLeftHandDummy,aInst);
				(aInst.AddComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=false;
				mSecondSword=aInst;
			}
		}
		else
		if (mType==EnemyType.AXER)
		{
			aPrefab=(GameObject)(Resources.Load("Skeleton/skeletonWarrior_helmet2"));
			GameObject aHelmet0=(GameObject)Instantiate(aPrefab);
			(aHelmet0.AddComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=false;
			Common.ObjectAttach(mHelmetDummy,aHelmet0);
			mHelmet=aHelmet0;
			if (mSword==null)
			{
				// The held axe is the same prefab that ThrowAxe launches. Its Javelin behaviour,
				// animation, trail and collider are destroyed here so it only rides on the hand as
				// a visual.
				aInst=(GameObject)Instantiate(mAxePrefab);
				Common.ObjectAttach(mSwordDummy,aInst);
				mSword=aInst;
				Object.Destroy(((Javelin)mSword.GetComponent(typeof(Javelin))).mModel.animation);
				Object.Destroy(((Javelin)mSword.GetComponent(typeof(Javelin))).mTrail);
				Object.Destroy(((Javelin)mSword.GetComponent(typeof(Javelin))).collider);
				Object.Destroy(((Javelin)mSword.GetComponent(typeof(Javelin))));
			}
			if (mSecondSword==null)
			{
				aPrefab=(GameObject)(Resources.Load("Skeleton/MiniWeapons/miniweapon"+UnityEngine.Random.Range(0,6)));
				aInst=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mLeftHandDummy,aInst);
				(aInst.AddComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=false;
				mSecondSword=aInst;
			}
		}
		else
		if (mType==EnemyType.KAMIKAZE)
		{
			mTurnAngle=7.0f;
			mStandingTurnAngle=2.0f;

			aPrefab=(GameObject)(Resources.Load("Skeleton/skeletonWarrior_helmet1"));
			GameObject aHelmet=(GameObject)Instantiate(aPrefab);
			(aHelmet.AddComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=false;
			Common.ObjectAttach(mHelmetDummy,aHelmet);
			mHelmet=aHelmet;
			float r=1.0f;
			Color c=aHelmet.renderer.material.color;
			c.r=r;
			// Forces the helmet tint's red channel to full, which marks the kamikaze.
			aHelmet.renderer.material.color=c;
			mArmedSoundTime=0.2f;
			mArmedSoundHelper=0.5f;
			mAutoArmed=false;
			if (mBomb0==null)
			{
				aPrefab=(GameObject)(Resources.Load("BombPrefab"));
				aInst=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mSwordDummy,aInst);
				(aInst.AddComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=false;
				// Both bombs are shrunk to 70 percent of the prefab's scale so they fit the hands.
				aInst.transform.localScale=aInst.transform.localScale*0.7f;
				mBomb0=aInst;
			}
			if (mBomb1==null)
			{
				aPrefab=(GameObject)(Resources.Load("BombPrefab"));
				aInst=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mLeftHandDummy,aInst);
				(aInst.AddComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=false;
				aInst.transform.localScale=aInst.transform.localScale*0.7f;
				mBomb1=aInst;
			}
		}
		else
		if (mType==EnemyType.DARKSKELETON)
		{
			if (mSword==null)
			{
				aPrefab=(GameObject)(Resources.Load("Skeleton/GiantSwordPrefab"));
				aInst=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mSwordDummy,aInst);
				mSword=aInst;
			}
		}

		// Random headgear only for types that have none yet. Range(0,5) gives 0..4: helmet on 0,
		// one of three hair props on 1..3, and nothing on 4.
		if (mHelmet==null && mHair==null)
		if (mType!=EnemyType.KAMIKAZE && mType!=EnemyType.DARKSKELETON)
		{
			int h=Random.Range(0,5);
			if (h==0)
			{
				aPrefab=(GameObject)(Resources.Load("Skeleton/skeletonWarrior_helmet1"));
				GameObject aHelmet=(GameObject)Instantiate(aPrefab);
				(aHelmet.AddComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=false;
				Common.ObjectAttach(mHelmetDummy,aHelmet);
				mHelmet=aHelmet;
			}
			if (h==1)
			{
				aPrefab=(GameObject)(Resources.Load("Skeleton/Skeleton_Hair"));
				GameObject aHair=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mHelmetDummy,aHair);
				mHair=aHair;
			}
			if (h==2)
			{
				aPrefab=(GameObject)(Resources.Load("Skeleton/Skeleton_Arrowhead"));
				GameObject aHair=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mHelmetDummy,aHair);
				mHair=aHair;
			}
			if (h==3)
			{
				aPrefab=(GameObject)(Resources.Load("Skeleton/Skeleton_Hair_gray"));
				GameObject aHair=(GameObject)Instantiate(aPrefab);
				Common.ObjectAttach(mHelmetDummy,aHair);
				mHair=aHair;
			}
		}

		RaycastHit aHit=new RaycastHit();
		if (mSpawn && mSpawn.mSpawnMode==EnemySpawnMode.STAND_THEN_HUNT)
		{
			mState=EnemyState.IDLE;
			// Snaps the enemy onto ground found up to 100 units below the spawn point. Standing
			// spawns sit 1 unit above the hit point, while smoke spawns below sit exactly on it.
			if (Physics.Raycast(aSpawn.gameObject.transform.position,Vector3.down,out aHit,100.0f,Layer.GroundMask))
			{
				float y=aHit.point.y+1.0f;
				Vector3 pos=transform.position;
				pos.y=y;
				transform.position=pos;
			}
			else
				Debug.Log("nics az enemy alatt talaj !");
			SmokeBorn();
		}
		else
		if (mSpawn && mSpawn.mSpawnMode==EnemySpawnMode.SMOKESPAWN_THEN_HUNT)
		{
			mState=EnemyState.SMOKESPAWN;
			animation.Play("spawn");
			// The SMOKESPAWN state in Update waits on this timer and the spawn clip before
			// switching to MOVE.
			SpawnAnimTimer=animation["spawn"].length;
			if (Physics.Raycast(aSpawn.gameObject.transform.position,Vector3.down,out aHit,100.0f,Layer.GroundMask))
			{
				float y=aHit.point.y;
				Vector3 pos=transform.position;
				pos.y=y;
				transform.position=pos;
			}
			else
				Debug.Log("nics az enemy alatt talaj !");
			SmokeBorn();
		}
		else
		if (mSpawn && mSpawn.mSpawnMode==EnemySpawnMode.GUARD)
		{
			// Guards start mid-air with a zero jump vector. HandleJump's gravity makes them drop
			// straight down until the landing ray hits, and they stay put until the ring comes
			// within 20.
			mState=EnemyState.JUMP;
			mJumpState=JumpState.FLYING;
			mJumpVec=Vector3.zero;
			rigidbody.isKinematic=true;
			animation.CrossFade("jump");
			mRange=20.0f;
		}
		else
		if (mSpawn)
		{
			mState=EnemyState.JUMP;
			mJumpState=JumpState.FLYING;
			mJumpVec=Vector3.zero;
			rigidbody.isKinematic=true;
			animation.CrossFade("jump");
			AirBorn(aSpawn);
		}

		// Applied last so the per-type defaults above are the base that gets scaled.
		mHealth=LevelEnhance(mHealth);
	}

	/// <summary>
	/// Runs while mState is JUMP: wind-up animation, launch vector toward the ring, kinematic
	/// flight under hand-rolled gravity, then landing into the sword swing.
	/// </summary>
	public override void HandleJump()
	{
		switch (mJumpState)
		{
		////////////////////////////////////////////////////////////////////////
		case JumpState.PREPARE:
			// Runs once per jump: the check stops the jumpstart clip from restarting, and the body
			// is zeroed and the state advanced in the same step.
			if (!animation.IsPlaying("jumpstart"))
			{
				animation.CrossFade("jumpstart");
				JumpAnimTimer=animation["jumpstart"].length;
				rigidbody.velocity=Vector3.zero;
				rigidbody.angularVelocity=Vector3.zero;
				mLookAtPoint=Smashball.mRingPos;
				mJumpState=JumpState.STARTFLY;
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case JumpState.STARTFLY:
			JumpAnimTimer-=Time.deltaTime;
			// Launches 0.3 s before the wind-up ends, or at once if the clip stopped.
			if (JumpAnimTimer<0.3f || !animation["jumpstart"].enabled)
			{
				animation.CrossFade("jump");
				rigidbody.isKinematic=true;
				Vector3 distv=Smashball.mRingPos-transform.position;
				float dist=distv.magnitude;
				mJumpVec=distv.normalized;
				// Distance is capped at mJumpDistMin+20, not at mJumpDistMax, so force can go past
				// mJumpForceMax. Example with band 16..20 and force 30..33: at 18 the force is
				// 30+(2/4)*3=31.5; a capped 36 gives 30+(20/4)*3=45.
				if (dist>mJumpDistMin+20.0f)
				{
					distv=mJumpVec*(mJumpDistMin+20.0f);
					dist=mJumpDistMin+20.0f;
				}

				// Sets the climb against the unit horizontal direction before normalizing.
				// Horizontal (1,0,0) becomes about (0.49,0.87,0), roughly a 61 degree launch.
				mJumpVec.y=1.8f;
				mJumpVec.Normalize();
				float distval=dist-mJumpDistMin;
				float distvalmax=mJumpDistMax-mJumpDistMin;
				distval=mJumpForceMin+((distval/distvalmax)*(mJumpForceMax-mJumpForceMin));
				mJumpVec*=distval;
				mJumpState=JumpState.FLYING;
			}
			mLookAtPoint=Smashball.mRingPos;
			break;
		////////////////////////////////////////////////////////////////////////
		case JumpState.FALL:
		////////////////////////////////////////////////////////////////////////
		case JumpState.FLYING:
			// Gravity of 60 units/s² is applied by hand because the body is kinematic during
			// flight. Position is integrated from mJumpVec each frame.
			mJumpVec.y-=60.0f*Time.deltaTime;
			transform.position=transform.position+mJumpVec*Time.deltaTime;
			// Faces along the motion only for a pure vertical drop, such as a guard spawn. A
			// normal jump keeps the look-at set while in STARTFLY.
			if (mJumpVec.x==0 && mJumpVec.z==0)
				mLookAtPoint=transform.position+mJumpVec;
			// Ground is probed only while descending, 2 units down on LandMask, so takeoff cannot
			// register as a landing.
			if (mJumpVec.y<0)
			////////////////////////////////////////////////////////////////////
			if (Physics.Raycast(rigidbody.position,Vector3.down,2,Layer.LandMask))
			{
				rigidbody.isKinematic=false;
				mFallTime=0;
				rigidbody.velocity=Vector3.zero;
				mJumpState=JumpState.LAND;
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case JumpState.LAND:
			// A kamikaze landing within gKamikazeRange of the ring detonates at once through
			// SetFight instead of swinging.
			if (mType==EnemyType.KAMIKAZE)
			if ((Smashball.mRingPos-transform.position).magnitude<gKamikazeRange)
			{
				SetFight();
				break;
			}
    			
			mJumpVec=Vector3.zero;
			rigidbody.isKinematic=false;
			mFallTime=0;
			mLookAtPoint=transform.position+transform.forward;
			// The swing starts only once per landing, because mState leaves JUMP in the same step.
			// The sparks 4 units ahead mark the point that SKELETONFIGHT tests for a hit.
			if (!animation.IsPlaying("jumpendloop"))
			{
				animation.CrossFade("jumpendloop");
				rigidbody.velocity=Vector3.zero;
				rigidbody.angularVelocity=Vector3.zero;
            GameObject aPrefab=(GameObject)Resources.Load("QuickSparksLarge");
            GameObject aInst=(GameObject)GameObject.Instantiate(aPrefab);
            aInst.AddComponent(typeof(SelfPurge));
            aInst.transform.localPosition=gameObject.transform.position+4.0f*gameObject.transform.forward;
				mState=EnemyState.SKELETONFIGHT;
				mJumpState=JumpState.NONE;
			}
			break;
		}
	}
    
	/// <summary>
	/// Starts a random attack clip when none is running and the type has attack clips. For a
	/// kamikaze, self-damage of 1000 by explosion takes the place of the attack.
	/// </summary>
	public override void SetFight()
	{
		float aForceAmount=1000.0f;
		if (mFightAnimsNum!=0 && mFightAnim<0)
		{
			mFightAnim=Random.Range(0,mFightAnimsNum);
			if (mType==EnemyType.KAMIKAZE)
				Hurt((int)aForceAmount,HurtType.EXPLODE);
			else
			if (!animation["attack"+mFightAnim].enabled)
			{
				animation.CrossFade("attack"+mFightAnim);
				mState=EnemyState.FIGHT;

				// About 60 percent of attacks play a sword sound on the enemy's own source. The
				// rest play it globally, pitched 1.0..1.5, along with a skeleton voice.
				if (Random.value>0.4f)
				{
					Audio.PlayVolumePitch(mAudioSource,"sword"+Random.Range(0,2),0.5f,1.0f+Random.value/2.0f,true);
				}
				else
				{
					Audio.PlayVolumePitch("sword"+Random.Range(0,2),0.5f,1.0f+Random.value/2.0f);
					Audio.PlayPitch(mAudioSource,"skeleton-2",1.0f+Random.value*0.25f);
				}

				if (mTrail)
				{
					Debug.Log("trial");
					mTrail.time=2.0f;
				}
			}
		}
	}

	/// <summary>
	/// Per-frame driver: runs the kamikaze fuse, drops to IDLE when the player is gone, runs the
	/// state switch, then does the fall check and Watch.
	/// </summary>
	public override void Update ()
	{
		float aForceAmount=1000.0f;
		base.Update();

		if (mType==EnemyType.KAMIKAZE)
		{
			// The fuse clock only advances while the player exists and has health, so it pauses
			// when the player dies.
			if (Smashball.The && Smashball.mHealth>0)
			mArmedSoundTime+=Time.deltaTime;

			if (!mAutoArmed)
			if (mArmedSoundTime>6+Random.value*5.0f)
			{
				mArmedSoundTime=0;
				mAutoArmed=true;
			}
			if (mAutoArmed)
			if (mArmedSoundTime>mArmedSoundHelper)
			{
				mArmedSoundHelper-=0.05f;
				mArmedSoundTime=0;
				// After arming, beeps come at shrinking intervals (0.5, 0.45, ...). Once the
				// interval falls under 0.1 the kamikaze explodes, and Update returns because the
				// enemy has died.
				if (mArmedSoundHelper<0.1f)
				{
					Hurt((int)aForceAmount,HurtType.EXPLODE);
					return;
				}
				else
					Audio.Play("mineon");
			}
		}

		// With no player, or a dead player while moving or fighting, the enemy goes idle with a
		// zero look-at point.
		if (!Smashball.The || (Smashball.mHealth<=0 && 
		(mState==EnemyState.MOVE || mState==EnemyState.FIGHT)))
		{
			mState=EnemyState.IDLE;
			mLookAtPoint=Vector3.zero;
			mLookingAtTarget=true;
		}

		// IDLE may put the body to sleep, so any other state wakes it again before applying
		// forces.
		if (mState!=EnemyState.IDLE && rigidbody.IsSleeping())
			rigidbody.WakeUp();

		// Vector to the ring, shared by the range checks of every state below.
		Vector3 aPlayerVec=Smashball.mRingPos-transform.position;
		switch (mState)
		{
		////////////////////////////////////////////////////////////////////////
		case EnemyState.VICTORY:
			if (!animation.IsPlaying("taunt") && !animation.IsPlaying("victory")) 
			{
				animation.CrossFade("idle");
				mState=EnemyState.IDLE;
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.FIGHT:
			mLookAtPoint=Smashball.mRingPos;
			// While an attack clip is enabled, nothing happens. When it ends the enemy goes back
			// to MOVE. With no attack set (for example after a ball hit reset it to -1), it either
			// leaves out of range or tries another attack.
			if (mFightAnim>=0)
			if (!animation["attack"+mFightAnim].enabled)
			{
				mFightAnim=-1;
				mState=EnemyState.MOVE;
			}
			else
			{
			}
			else
			if (aPlayerVec.magnitude>mFightRange)
			{
				mFightAnim=-1;
				mState=EnemyState.MOVE;
			}
			else
				SetFight();
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.SKELETONFIGHT:
			bool aGotoEnd=false;
			if (aPlayerVec.magnitude>mSpecFightRange)
				aGotoEnd=true;
			else
			if (Smashball.mHealth<=0)
				aGotoEnd=true;
			else
			{
				// The swing's hit point is 4 units ahead, the same place the landing sparks
				// appeared. A ring within 4 of it takes 60 damage, and each swing hits at most
				// once because it then ends.
				Vector3 sword=gameObject.transform.position+4.0f*gameObject.transform.forward;
				float toDist=4.0f;
				if ((Smashball.mRingPos-sword).magnitude<toDist)
				{
					Smashball.The.Hit(60);
					aGotoEnd=true;
				}
				if (!animation.IsPlaying("jumpendloop"))
					aGotoEnd=true;
			}
			if (aGotoEnd)
			{
				Audio.PlayVolumePitch(mAudioSource,"sword2",0.5f,1.0f+Random.value/2.0f,true);

				FightOverAnimTimer=animation["swordout"].length;
				animation.CrossFade("swordout");
				mState=EnemyState.SKELETONFIGHTOVER;
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.SKELETONFIGHTOVER:
			// Leaves on whichever comes first: the timer from the swordout length running out, or
			// the clip no longer being enabled.
			if (FightOverAnimTimer!=0)
			{
				FightOverAnimTimer-=Time.deltaTime;
				if (FightOverAnimTimer<0)
				{
					FightOverAnimTimer=0;
					mState=EnemyState.MOVE;
				}
			}
			if (!animation["swordout"].enabled)
				mState=EnemyState.MOVE;
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.IDLE:
			// The idle clip is only refreshed on frames where Game.gOptimizer is a multiple of 3.
			if (Game.gOptimizer%3==0) 
			if (mLookingAtTarget || mType==EnemyType.SHIELDSKELETON) 
			{
				if (!animation["idle"].enabled)
					animation.CrossFade("idle");
			}
			else
			{
				if (!animation["idle"].enabled)
					animation.CrossFade("idle");
			}
			// Activates only against a vulnerable player within mRange and inside the vertical
			// attack limit. A guard returns to the normal 75 range once it activates.
			if (Smashball.The && Smashball.The.IsVulnerable()
			 && Mathf.Abs(aPlayerVec.y)<EnemyBase.mAttackYLimit
			 && aPlayerVec.magnitude<mRange) 
			{
				mLookAtPoint=Smashball.mRingPos;
				mState=EnemyState.MOVE;
				if (IsGuarding())
					mRange=75;
			}
			else
			{
				if (!rigidbody.IsSleeping())
					rigidbody.Sleep();
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.SMOKESPAWN:
			// Three exits to MOVE: the timer runs out, the spawn clip is within 0.3 s of its end,
			// or the clip is no longer playing.
			if (SpawnAnimTimer!=0)
			{
				SpawnAnimTimer-=Time.deltaTime;
				if (SpawnAnimTimer<0)
				{
					SpawnAnimTimer=0;
					mState=EnemyState.MOVE;
				}
			}
			if (animation["spawn"].enabled && animation["spawn"].time>animation["spawn"].length-0.3f)
				mState=EnemyState.MOVE;
			if (!animation.IsPlaying("spawn"))
				mState=EnemyState.MOVE;
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.JUMP:
			HandleJump();
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.STARTHURT:
			mJumpState=JumpState.NONE;
			int anim=Random.Range(0,2);
			if (anim==0) HurtAnimation("hurt0");
			else HurtAnimation("hurt1");
			mState=EnemyState.HURT;
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.STARTFACEHURT:
			mJumpState=JumpState.NONE;
			(gameObject.GetComponent(typeof(Shadow)) as Shadow).FadeOut(0.2f,2);
			HurtAnimation("falltoface");
			mState=EnemyState.FACEWAKEUP;
			HurtAnimTimer=animation["falltoface"].length;
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.STARTHURTWAKE:
			mJumpState=JumpState.NONE;
			(gameObject.GetComponent(typeof(Shadow)) as Shadow).FadeOut(0.2f,2);
			int a=Random.Range(0,4);
			// One chance in four (a==2 of 0..3) to fall back with fallback_v2, otherwise die0.
			if (a==2) 
			{
				HurtAnimation("fallback_v2");
				HurtAnimTimer=animation["fallback_v2"].length;
			}
			else
			{
				HurtAnimation("die0");
				HurtAnimTimer=animation["die0"].length;
			}
			mState=EnemyState.WAKEUP;
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.FACEWAKEUP:
			HurtAnimTimer-=Time.deltaTime;
			if (HurtAnimTimer<0)
			if (rigidbody.velocity.magnitude<10.0f) // no force after push!
			{
				HurtAnimation("getupfromface");
				mState=EnemyState.WAKEUPGO;
				(gameObject.GetComponent(typeof(Shadow)) as Shadow).FadeIn(0.3f);
				HurtAnimTimer=animation["getupfromface"].length;
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.WAKEUP:
			HurtAnimTimer-=Time.deltaTime;
			if (HurtAnimTimer<0)
			if (rigidbody.velocity.magnitude<10.0f) // no force after push!
			{
				HurtAnimation("wakeup");
				mState=EnemyState.WAKEUPGO;
				(gameObject.GetComponent(typeof(Shadow)) as Shadow).FadeIn(0.3f);
				HurtAnimTimer=animation["wakeup"].length;
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.WAKEUPGO:
			HurtAnimTimer-=Time.deltaTime;
			// Movement resumes 0.3 s before the get-up clip ends. HandleHurt runs every frame of
			// this state, including the frame of the switch.
			if (HurtAnimTimer<0.3f) {
				HurtAnimTimer=0;
				mState=EnemyState.MOVE;
			}
			{
				HandleHurt();
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.HURT:
			HandleHurt();
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.BLOCKOVER:
			if (!animation.IsPlaying("stopDefend"))
			{
				// Puts a 2 s cooldown on the next block attempt in MOVE.
				mBlockTime=2.0f;
				mState=EnemyState.MOVE;
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.BLOCKHURT:
			if (!animation.IsPlaying("hitDefend"))
			{
				rigidbody.velocity=Vector3.zero;
				rigidbody.angularVelocity=Vector3.zero;
				// After absorbing a hit, the enemy keeps defending for another 1..2 s.
				mBlockTime=1.0f+Random.value;
				animation.CrossFade("defend");
				mState=EnemyState.BLOCK;
			}
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.BLOCK:
			bool bgo=false;
			mBlockTime-=Time.deltaTime;
			if (mBlockTime<0)
				bgo=true;
			// The block ends if the player is beyond 35. Once the timer runs out, it ends only if
			// the ball is farther than the player. For example, with the player at 10 and the ball
			// at 15 it drops guard; with the ball at 5 it keeps blocking.
			float adist0=aPlayerVec.magnitude;
			if (adist0>35)
				bgo=true;
			else
			if (bgo)
			{
				Vector3 dvec=Smashball.The.GetBallPosition()-transform.position;
				if (dvec.magnitude>adist0)
					bgo=true;
				else
					bgo=false;
			}
			// The block also ends when the ball is neither thrown nor held, so there is nothing to
			// block.
			if (!bgo)
			if (!Smashball.The.mThrow && !Smashball.The.mPickedUp)
				bgo=true;
			if (bgo)
			{
				animation.CrossFade("stopDefend");
				mState=EnemyState.BLOCKOVER;
			}
			mLookAtPoint=Smashball.mRingPos;
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.MOVE:
	
			float aPlayerDist=aPlayerVec.magnitude;
			// Leaving MOVE uses mRange+5 while entering from IDLE uses mRange, so the enemy does
			// not flicker at the edge. With 75 it starts chasing under 75 and gives up past 80. An
			// mRange of 0 skips this check.
			if (mRange!=0)
			if (aPlayerDist>(mRange+5.0f))
			{
				mState=EnemyState.IDLE;
				return;
			}
			if (Mathf.Abs(aPlayerVec.y)>EnemyBase.mAttackYLimit)
			{
				mState=EnemyState.IDLE;
				return;
			}
			if (rigidbody.isKinematic)
				rigidbody.isKinematic=false;

			mMove=GetMove();
        
			// Stops dead in front of danger reported by IsDangerAhead and skips the rest of the
			// frame.
			if (IsDangerAhead())
			{
				rigidbody.velocity=Vector3.zero;
				rigidbody.angularVelocity=Vector3.zero;
				return;
			}

			if (!animation[mRunAnimName].enabled)
				animation.CrossFade(mRunAnimName);

			if (mCanBlock && !mArenaRestArea)
			{
				mBlockTime-=Time.deltaTime;
				// A block needs every condition in the chain: cooldown over, aiming at the ball
				// while facing the target, player between 2 and 10, ball thrown or held, and the
				// mWantBlock roll passing.
				if (mBlockTime<=0)
				if (mAimingAtTheBall && mLookingAtTarget)
				if (aPlayerDist<10.0f && aPlayerDist>2.0f)
				if (Smashball.The.mThrow || Smashball.The.mPickedUp)
				if (Random.value<mWantBlock)
				{
					rigidbody.velocity=Vector3.zero;
					rigidbody.angularVelocity=Vector3.zero;
					mBlockTime=1.0f+Random.value;
					animation.CrossFade("prepareToDefend");
					// The defend clip is queued to follow prepareToDefend. The break skips driving
					// force and jump checks this frame.
					animation.CrossFadeQueued("defend");
					mState=EnemyState.BLOCK;
					break;
				}
			}
        
			if (mLookingAtTarget)
				rigidbody.AddForce(mMove*mSpeed*rigidbody.mass*Time.deltaTime);
			else
			{
				Vector3 aFoMove=gameObject.transform.forward;
				aFoMove.Normalize();
				rigidbody.AddForce(aFoMove*mSpeed*rigidbody.mass*Time.deltaTime);
			}

			if (!mArenaRestArea)
			if (mAimingAtTheBall && mLookingAtTarget)
			if (mJumpState==JumpState.NONE)
			{
				bool canJumpLand=false;
				if (rigidbody.isKinematic)
				{
					rigidbody.isKinematic=false;
					mFallTime=0;
				}
				// Each frame inside the jump band rolls against mWantJump. For example, 0.03 at 60
				// fps averages under two rolls per second before a jump.
				if (Random.value<mWantJump)
				if (aPlayerDist<mJumpDistMax)
				if (aPlayerDist>mJumpDistMin)
				if (!canJumpLand)
				{
					mState=EnemyState.JUMP;
					mJumpState=JumpState.PREPARE;
					break;
				}

				// Only types with a nonzero mWantThrow (the axer) roll for a throw, and only with
				// the player between 8 and 30.
				if (mWantThrow!=0 && Random.value<mWantThrow)
				if (aPlayerDist<30)
				if (aPlayerDist>8)
				{
					mState=EnemyState.STARTTHROW;
					break;
				}
			}

			// Reaching mFightRange against a vulnerable player starts an attack, which for a
			// kamikaze detonates.
			if (aPlayerVec.magnitude<mFightRange && Smashball.The.IsVulnerable()) 
			{
				SetFight();
			}
        	break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.THROW:
			mLookAtPoint=Smashball.mRingPos;
			ThrowAnimTimer-=Time.deltaTime;
			// Returns to MOVE 0.3 s before the throw clip ends, or when the clip stops.
			if (ThrowAnimTimer<0.3f || !animation["throw"].enabled)
				mState=EnemyState.MOVE;
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.STARTTHROW:
			mLookAtPoint=Smashball.mRingPos;
			animation.CrossFade("throw");
			ThrowAnimTimer=animation["throw"].length;
			mState=EnemyState.THROW;
			break;
		////////////////////////////////////////////////////////////////////////
		case EnemyState.DIE:
			break;
		}
		// Runs the falling check and, outside DIE and IDLE, Watch, after every state branch except
		// those that returned early.
		base.CheckFalling();

		if (mState!=EnemyState.DIE && mState!=EnemyState.IDLE)
		if (!IsPreventJumpWatch())
			base.Watch(false);
	}

	public override void HurtAnimation(string	aAnim)
	{
		// Clears the look-at point so the enemy does not turn while the hurt clip plays.
		mLookAtPoint=Vector3.zero;
		animation.CrossFade(aAnim);
	}

    
	/// <summary>
	/// Destroys the props Reset attached before the base class hibernates, so the next Reset
	/// creates fresh ones.
	/// </summary>
	public override void Hibernate()
	{
		Object.Destroy(mSword);
		Object.Destroy(mSecondSword);
		Object.Destroy(mHelmet);
		Object.Destroy(mHair);
		Object.Destroy(mShield);
		base.Hibernate();
	}

	public override void OnCollisionEnter(Collision	collision)
	{
		base.OnCollisionEnter(collision);

		// Any contact resets the fall timer.
		mFallTime=0;
		bool bcollide=false;
		// Hitting walls, ground or swamp during flight ends the jump early, unless the shadow
		// reports its owner as falling.
		if (collision.gameObject.layer==Layer.WallObject || collision.gameObject.layer==Layer.Wall || collision.gameObject.layer==Layer.Ground || collision.gameObject.layer==Layer.Swamp)
		if (mJumpState==JumpState.FLYING && !mShadow0.mOwnerFalling)
		{
			bcollide=true;
			rigidbody.isKinematic=false;
			rigidbody.velocity=Vector3.zero;
			rigidbody.angularVelocity=Vector3.zero;
			mJumpState=JumpState.LAND;
		}

		// Everything below handles only ball hits. A ball hit also forces a landing and turns
		// physics back on.
		if (collision.gameObject.layer!=Layer.Ball && collision.gameObject.layer!=Layer.FastBall) 
			return;
			
		mJumpState=JumpState.LAND;
		rigidbody.isKinematic=false;
		float Damage=Smashball.The.GetDamage();
		int health=Hurt((int)Damage,HurtType.BALL);
		// Hurt leaves the enemy in BLOCKHURT when the shield caught the ball. In that case it
		// takes a quarter impact (100 damage gives 25) and a flash appears at the first contact
		// point.
		if (mState==EnemyState.BLOCKHURT)
		{
			Impact((int)Damage/4);
			Object res=Resources.Load("BallFlashEffect");
			Quaternion aRot=new Quaternion();
			GameObject aInst=(GameObject)GameObject.Instantiate(res,collision.contacts[0].point,aRot);
			aInst.AddComponent(typeof(SelfPurge));
		}
		else
		{
			// Skips the impact when this same collision already ended a jump against the
			// environment.
			if (!bcollide)
				Impact((int)Damage);
			Vector3 dir=Smashball.The.mBallVelBefore;
			// When Hurt returns 2, the helmet is knocked off, flying along the ball's earlier
			// velocity with an upward lift, and its reference is cleared so it is thrown only
			// once.
			if (health==2 && mHelmet)
			{
				dir.Normalize();
				dir.y=0.4f;
				mHelmet.transform.parent=null;
				(mHelmet.GetComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=true;
				(mHelmet.GetComponent(typeof(ExplodeFly)) as ExplodeFly).mBouncing=true;
				(mHelmet.GetComponent(typeof(ExplodeFly)) as ExplodeFly).mSound=2;
				(mHelmet.GetComponent(typeof(ExplodeFly)) as ExplodeFly).Explode(dir,45.0f*Smashball.The.GetRotPercent());
				mHelmet=null;
			}
			// Half of ball hits on a two-weapon type (except the axer) knock one of the two
			// weapons loose at even odds. Only the dropped slot is nulled.
			if (Random.value<0.5f)
			if (mSecondSword && mSword && mType!=EnemyType.AXER)
			{
				dir.Normalize();
				dir.y=0.4f;
				GameObject obj=mSword;
				if (Random.value<0.5f)
					obj=mSecondSword;
				obj.transform.parent=null;
				(obj.GetComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=true;
				(obj.GetComponent(typeof(ExplodeFly)) as ExplodeFly).mBouncing=true;
				(obj.GetComponent(typeof(ExplodeFly)) as ExplodeFly).mSound=1;
				(obj.GetComponent(typeof(ExplodeFly)) as ExplodeFly).Explode(dir,45.0f*Smashball.The.GetRotPercent());
				if (obj==mSword)
					mSword=null;
				else
					mSecondSword=null;
			}
		}
		////////////////////////////////////////////////////////////////////////
		mFightAnim=-1;
	}

	/// <summary>
	/// Applies damage, letting a shield-bearer block. It returns 1 when the block absorbs the hit,
	/// otherwise the base class result, and on a result of 2 it picks the hurt state from the
	/// damage size.
	/// </summary>
	public override int Hurt(	int		aDamage,
		HurtType	aType)
	{
		if (mCanBlock)
		{
			// Damage is summed before the block check, so blocked hits also wear down the shield.
			// For example, hits of 50, 50 and 30 reach 130 and break it on the third.
			mBlockDamage+=aDamage;
			if (mBlockDamage>120)
			{
				Vector3 aDir=Smashball.The.mBallVelBefore;
				aDir.Normalize();
				aDir.y=0.8f;
				if (mShield)
				{
					mShield.transform.parent=null;
					(mShield.GetComponent(typeof(ExplodeFly)) as ExplodeFly).enabled=true;
					(mShield.GetComponent(typeof(ExplodeFly)) as ExplodeFly).mBouncing=true;
					(mShield.GetComponent(typeof(ExplodeFly)) as ExplodeFly).Explode(aDir,20.0f);
					(mShield.GetComponent(typeof(ExplodeFly)) as ExplodeFly).mSound=3;
					mShield=null;
				}
				// Without the shield, the enemy falls back to regular skeleton mass and speed.
				rigidbody.mass=80;
				mSpeed=16000;
				mCanBlock=false;
			}
			else
			{
				// Outside BLOCK, a facing shield-bearer has a 40 percent chance to snap into BLOCK
				// on the hit itself.
				if (mState!=EnemyState.BLOCK)
				if (mAimingAtTheBall && mLookingAtTarget)
				if (Random.value>0.6f)
				{
					rigidbody.velocity=Vector3.zero;
					rigidbody.angularVelocity=Vector3.zero;
					mState=EnemyState.BLOCK;
				}
				if (mState==EnemyState.BLOCK) 
				{
					// Hits over 20, except thunder, play the hitDefend reaction and call
					// ChangeGearBack on the player. Every blocked hit returns 1 without reaching
					// base.Hurt.
					if (aDamage>20 && aType!=HurtType.THUNDER)
					{
						Smashball.The.ChangeGearBack();
						animation.CrossFade("hitDefend");
						mState=EnemyState.BLOCKHURT;
						Audio.PlayPitch(mAudioSource,"block",1.0f+Random.value*0.5f);
					}
					return 1;
				}
			}
		}
		int adam=base.Hurt(aDamage,aType);
		if (adam==2)
		{
			// Damage over the limit (15, or 140 for the dark skeleton) knocks the enemy down: 40
			// percent onto the back and wake, 60 percent onto the face. Smaller hits only flinch.
			int hurtlimit=15;
			if (mType==EnemyType.DARKSKELETON)
				hurtlimit=140;
			if (aDamage>hurtlimit)
			{
				Audio.PlayVolumePitch("skeleton_hit",0.8f+Random.value*0.2f,1.0f+Random.value*1.0f);
				if (Random.value>0.75f)
					Audio.PlayPitch(mAudioSource,"skeleton-1",1.0f+Random.value*0.25f);

				if (Random.value>0.6f)
					mState=EnemyState.STARTHURTWAKE;
				else
					mState=EnemyState.STARTFACEHURT;
			}
			else
				mState=EnemyState.STARTHURT;
		}
		return adam;
	}

	/// <summary>
	/// Launches a fresh axe from the sword dummy aimed at the ring, with Javelin enabled so it
	/// flies as a projectile, and plays a randomly pitched throw sound.
	/// </summary>
	public virtual void ThrowAxe()
	{
		GameObject aInst=(GameObject)GameObject.Instantiate(mAxePrefab);
		aInst.transform.position=mSwordDummy.transform.position;
		aInst.transform.LookAt(Smashball.mRingPos);
		(aInst.GetComponent(typeof(Javelin)) as Javelin).enabled=true;
		(aInst.GetComponent(typeof(Javelin)) as Javelin).Fly();
		Audio.PlayVolumePitch("axe",0.9f+Random.value*0.4f,0.8f+Random.value*0.5f);
	}

	public override void Main()
	{
	}
}
