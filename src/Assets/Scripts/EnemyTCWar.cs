/*
 * An enemy that walks at the ball's ring position, throws a javelin from middle range, and can
 * wait as a frozen statue until it is first hit. Reset puts it on the ground, arms it through
 * Wake, and starts it either as a statue or in a smoke spawn. Update runs a state machine over
 * mState. Hurt sets the one-frame STARTFACEHURT or STARTHURTWAKE states. Update then plays a fall
 * and waits for it to end and the body to slow, before HandleHurt takes over. ThrowJavelen hides
 * the hand javelin, and Update shows it again once the state leaves THROW.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class EnemyTCWar : EnemyBase 
{
	// definíció
	public float mSpecFightRange;
	public float mShadowOpacity;
	public int mFightAnim;
	
	// belső
	public GameObject mHandJavelin;
	/// <summary>
	/// True while the hand javelin's renderer is shown; ThrowJavelen clears it and Update sets it
	/// again.
	/// </summary>
	public bool mHandJavelinHelper;
	// paraméterek
	public GameObject mJavelinDummy;
	public GameObject mHandJavelinPrefab;
	public GameObject mThrowJavelinPrefab;
	public bool mFakeStatue;
	/// <summary>
	/// Keeps the statue flag set at Init, so Reset can restore it after Hurt has cleared it.
	/// </summary>
	bool mFakeStatueSave;
	/// <summary>
	/// Fallback end time for SMOKESPAWN; zero turns that check off.
	/// </summary>
	public float mSpawnAnimTimer;
	
	public override void Init() 
	{
		base.Init();
		AddCapsuleCollider(1.6f,0.4f,0.75f);
		// The force is mSpeed times mass times deltaTime: at 1/60 s that is 10000*120/60 = 20000
		// per frame.
		mSpeed = 10000;
		mSpecFightRange = 8.0f;
		rigidbody.mass = 120;
		mRange = 80;		
		mFightRange = 8;
		mScale = 4.0f;
		transform.localScale = new Vector3(mScale,mScale,mScale);
		mShadowOpacity = 0.85f;
		mShadow0 = (Shadow)gameObject.AddComponent(typeof(Shadow));		
		mShadow0.Init("spot",600,mShadowOpacity);
		mShadow0.SetFadeOutY(8);
		mEludeCheckDistance = 12.0f;
		mEludeTimeMax = 0.4f;
		mTurnAngle = 4.0f;
		mFakeStatueSave = mFakeStatue;
	}
	
	public override void Reset(EnemySpawn aSpawn)
	{
		// Hurt clears mFakeStatue when the statue is woken, so each respawn restores the saved
		// value.
		mFakeStatue = mFakeStatueSave;
		base.Reset(aSpawn);
		mHealth = 150;
		mFightAnim = -1;
		rigidbody.drag = 3.0f;
		rigidbody.detectCollisions = true;
		RaycastHit hit = new RaycastHit();			
		// Casts down 100 units from the spawn point and sets the enemy 1 unit above the ground it
		// hits. Only y changes, so x and z stay where they were.
		if(Physics.Raycast(aSpawn.gameObject.transform.position,Vector3.down,out hit,100.0f,Layer.GroundMask))
		{				
			float y = hit.point[1]+1.0f;
			Vector3 pos = transform.position;
			pos.y = y;
			transform.position = pos;
		}
		else Debug.Log("nics az enemy alatt talaj !");				
		
		// Wake only spawns a javelin while mHandJavelin is null, so the old one is removed first.
		if(mHandJavelin) Destroy(mHandJavelin);
		mHandJavelin = null;
		// With mRange 0, guards never pass IDLE's approach test (delta < 0). They only act through
		// the guard throw branch, and MOVE skips its distance check.
		if(mSpawn && mSpawn.mSpawnMode == EnemySpawnMode.GUARD) mRange = 0;
		else mRange = 80;
		Wake();
	
		if(mFakeStatue)
		{
			// Drops back by 1 unit, cancelling the ground offset above. Disabling the component
			// stops Update until Hurt enables it again.
			float YOff = transform.position.y - 1.0f;
			Vector3 StatPos = transform.position;
			StatPos.y = YOff;
			transform.position = StatPos;
			rigidbody.Sleep();
			mState = EnemyState.IDLE;
			animation.Play("standPose");
			enabled = false;
			if(mIndicator) mIndicator.enabled = false;			
		}
		else 
		{
			SmokeBorn();
			mState = EnemyState.SMOKESPAWN;
			animation.Play("spawn");
			mSpawnAnimTimer = animation["spawn"].length;
		}
		// LevelEnhance is applied to the base health of 150 after all the earlier setup.
		mHealth = LevelEnhance(mHealth);
	}
	
	public virtual void Wake()
	{
		if(mHandJavelin==null)
		{		
			mHandJavelin = (GameObject)Instantiate(mHandJavelinPrefab);
			Common.ObjectAttach(mJavelinDummy,mHandJavelin);
			mHandJavelinHelper = true;
		}
	}
 	
	
	public override void HandleJump()
	{
		JumpState state = mJumpState;
		switch(state)
		{
		case JumpState.FLYING:
		case JumpState.FALL:
			// Moves the transform by hand with a gravity of 60 per second squared. For example, an
			// upward speed of 30 starts to fall after 0.5 s.
			mJumpVec.y -= 60*Time.deltaTime;
			rigidbody.transform.position = rigidbody.transform.position + mJumpVec*Time.deltaTime;
			mLookAtPoint = rigidbody.transform.position+mJumpVec;
			if(mJumpVec.y < 0) // nem megyünk föl
			{
				// While coming down with ground within 2 units, physics is handed back to the
				// rigidbody.
				if(Physics.Raycast(rigidbody.position,Vector3.down,2.0f,Layer.LandMask))
				{					
					rigidbody.isKinematic = false;
					mFallTime = 0;
					rigidbody.velocity = Vector3.zero;
				}
			}	
		break;
		// LAND clears all motion and returns to IDLE, facing straight ahead.
		case JumpState.LAND:
			mJumpVec = Vector3.zero;
			rigidbody.isKinematic = false;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			mFallTime = 0;
			mLookAtPoint = transform.position + transform.forward;
			mState = EnemyState.IDLE;
		break;			
		} 		
	}
	
	
	public virtual void ThrowJavelen(int aDummy)
	{
		GameObject jav = (GameObject)Instantiate(mThrowJavelinPrefab);
		jav.transform.position = mJavelinDummy.transform.position;
		jav.transform.rotation = mJavelinDummy.transform.rotation;
		((Javelin)jav.GetComponent(typeof(Javelin))).Fly();
		// The hand javelin is only hidden, not destroyed; it reappears in Update once mState is no
		// longer THROW.
		mHandJavelin.renderer.enabled = false;
		mHandJavelinHelper = false;		
		Audio.PlayVolumePitch("javelin",0.8f+Random.value*0.4f,0.8f+Random.value*0.5f);
	}
	
	
	public override void Update ()
	{
		// A statue does nothing until Hurt wakes it.
		if(mFakeStatue) return;
		base.Update();
		if(Smashball.The == null) return;
		if(mHandJavelin && !mHandJavelinHelper && mState != EnemyState.THROW)
		{						
			mHandJavelin.renderer.enabled = true;
			mHandJavelinHelper = true;
		}
		// Since a null ball has already returned above, this only drops MOVE or FIGHT to IDLE
		// while the ball's health is zero or less.
		if(Smashball.The == null || (Smashball.mHealth <= 0) && (mState == EnemyState.MOVE || mState == EnemyState.FIGHT))
			if(mState != EnemyState.THROWIDLE)
		{
			mState = EnemyState.IDLE;
			mLookAtPoint = Vector3.zero;
			mLookingAtTarget = true;
		}
		if(mState != EnemyState.IDLE && rigidbody.IsSleeping()) rigidbody.WakeUp();
		
		
		bool IsAgressive = false;
		Vector3 ToBall = Smashball.mRingPos-transform.position;
		switch(mState)
		{
		case EnemyState.VICTORY:
			if(animation.IsPlaying("taunt") == false && animation.IsPlaying("victory") == false)
			{
				animation.CrossFade("idle");
				mState = EnemyState.IDLE;
			} 
		break;
		case EnemyState.THROWIDLE:
				// Keeps looping throwidle while the ball is dead, and otherwise resumes MOVE once
				// the clip stops.
				if(animation.IsPlaying("throwidle") == false) 
					if(Smashball.mHealth <= 0) animation.CrossFade("throwidle");
					else mState = EnemyState.MOVE;
		break;
		case EnemyState.THROW:
			mLookAtPoint = Smashball.mRingPos;
			if(animation.IsPlaying("throw") == false)
			{
				animation.CrossFade("throwidle");
				mState = EnemyState.THROWIDLE;
			}		
		break;
		case EnemyState.STARTTHROW: 
			mLookAtPoint = Smashball.mRingPos;
			// Waits for any throw clip still playing to end before starting a new one.
			if(animation.IsPlaying("throw") == false)
			{
				animation.CrossFade("throw");
				mState = EnemyState.THROW;
			}		
		break;
		case EnemyState.IDLE: 
			if(animation["idle"].enabled == false) animation.CrossFade("idle");
			if(rigidbody.IsSleeping() == false) rigidbody.Sleep();
			if(Smashball.The && Smashball.The.IsVulnerable())
			{
				float delta = ToBall.magnitude;
				// Approaches when the ball is vertically within mAttackYLimit, closer than mRange,
				// and no wall is on the line to it.
				if(Mathf.Abs(ToBall.y) < mAttackYLimit  && 
					delta < mRange)
				{
					IsAgressive = true;
					mLookAtPoint = Smashball.mRingPos;
					if(Physics.Raycast
					(transform.position,ToBall,delta,Layer.WallMask) == false)
						mState = EnemyState.MOVE;
				} 
			
				// Guards throw from 6 to 30 units. Since this test comes second, STARTTHROW
				// overrides a MOVE set just above.
				if(IsGuarding() && delta < 30.0f && delta > 6.0f)
				{
					IsAgressive = true;
					mLookAtPoint = Smashball.mRingPos;	
					bool Blocked = Physics.Raycast(transform.position,ToBall,delta,Layer.WallMask);				
					if(!Blocked && mAimingAtTheBall && mLookingAtTarget)						
						mState = EnemyState.STARTTHROW;					
				}
																	
			}			
		break;

		case EnemyState.SMOKESPAWN:
			bool SApproach = false;
			// The spawn ends on whichever comes first: the timer from the clip length runs out,
			// the clip is within 0.3 s of its end, or the clip is no longer playing.
			if(mSpawnAnimTimer != 0){
			mSpawnAnimTimer -= Time.deltaTime;
			if(mSpawnAnimTimer < 0)
				SApproach = true;
			}
			if(animation["spawn"].enabled == true)
				if(animation["spawn"].time > animation["spawn"].length-0.3f) SApproach = true;
			if(animation.IsPlaying("spawn") == false) SApproach = true;
			
			if(SApproach)
			{
				mSpawnAnimTimer = 0;
				if(IsGuarding()) mState = EnemyState.IDLE;
				else mState = EnemyState.MOVE;
				
			}
		break;				
		case EnemyState.JUMP:
			HandleJump();
		break;
		case EnemyState.STARTFACEHURT:
			mJumpState = JumpState.NONE;
			((Shadow)gameObject.GetComponent(typeof(Shadow))).FadeOut(0.2f, 2);				
			animation.CrossFade("falltoface");
			mState = EnemyState.FACEWAKEUP;
			// Random.Range with ints excludes the upper bound, so this picks "stone0" or "stone1".
			Audio.PlayVolumePitch("stone"+Random.Range(0,2),0.5f+Random.value*0.5f,0.8f+Random.value*0.45f);					
			mLookAtPoint = Smashball.mRingPos;			
		break;
		case EnemyState.STARTHURTWAKE:
			mJumpState = JumpState.NONE;
			((Shadow)gameObject.GetComponent(typeof(Shadow))).FadeOut(0.2f, 2);				
			animation.CrossFade("die0");
			mState = EnemyState.WAKEUP;
			Audio.PlayVolumePitch("stone"+Random.Range(0,2),0.5f+Random.value*0.5f,0.8f+Random.value*0.45f);					
			mLookAtPoint = Smashball.mRingPos;			
		break;
		case EnemyState.FACEWAKEUP:
			// Gets up only after the fall clip has ended and the speed is below 10.
			if(animation.IsPlaying("falltoface") == false)
				if(rigidbody.velocity.magnitude < 10.0f)
			{
				((Shadow)gameObject.GetComponent(typeof(Shadow))).FadeIn(0.6f);				
				animation.CrossFade("getupfromface");
				mState = EnemyState.WAKEUPGO;
			}						
		break;		
		case EnemyState.WAKEUP:
			if(animation.IsPlaying("die0") == false)
				if(rigidbody.velocity.magnitude < 10.0f)
			{
				((Shadow)gameObject.GetComponent(typeof(Shadow))).FadeIn(0.6f);				
				animation.CrossFade("wakeup");
				mState = EnemyState.WAKEUPGO;				
			}						
		break;		
		case EnemyState.STARTHURT:
		case EnemyState.WAKEUPGO:		
		case EnemyState.HURT:
				HandleHurt();
		break;
		case EnemyState.MOVE: 			
			// These early returns skip CheckFalling and Watch for the frame.
			if(Mathf.Abs(ToBall.y) > mAttackYLimit)
			{
				animation.CrossFade("idle");
				mState = EnemyState.IDLE;
				return;					
			}			
			// The +5 gives slack over IDLE's start distance: at mRange 80, it starts chasing below
			// 80 and gives up only past 85.
			if(mRange != 0 && ToBall.magnitude > mRange+5) {
				animation.CrossFade("idle");
				mState = EnemyState.IDLE;
				return ;
			}
			mMove = GetMove();			
			if(IsDangerAhead() == true) return;
		
			// Pushes along mMove while facing the target, and along its own forward direction
			// while still turning.
			if(mLookingAtTarget) rigidbody.AddForce(mMove*mSpeed*rigidbody.mass*Time.deltaTime);
			else {
				Vector3 fwd = gameObject.transform.forward;
				fwd.Normalize();
				rigidbody.AddForce(fwd*mSpeed*rigidbody.mass*Time.deltaTime);
			}
			float dBall = ToBall.magnitude;
			// Throws from 6 to 20 units when aimed, facing the target and outside the rest area;
			// otherwise it keeps the charge animation running.
			if(mArenaRestArea == false && mAimingAtTheBall && mLookingAtTarget && dBall < 20.0f && dBall > 6.0f)
				mState = EnemyState.STARTTHROW;
			else
			if(animation["charge"].enabled == false) 
				animation.CrossFade("charge");			

		break;
		case EnemyState.DIE:
		break;
		} 
		CheckFalling();
		// Watch runs each frame in every state other than IDLE and DIE, unless jumps are blocked.
		// In IDLE it runs only when a target was found this frame.
		if(mState != EnemyState.IDLE && mState != EnemyState.DIE)
			if(!IsPreventJumpWatch())
			Watch(false);
		if(mState == EnemyState.IDLE)
		{
			
			if(IsAgressive) Watch(false);
		}		
	}
		
	public override void OnCollisionEnter(Collision collision) 
	{
		base.OnCollisionEnter(collision);		
		// Touching ground, ball or swamp while falling sends the enemy to JUMP/LAND, so HandleJump
		// settles it next frame.
		if((collision.gameObject.layer == Layer.Ground || collision.gameObject.layer == Layer.Ball || collision.gameObject.layer == Layer.FastBall || collision.gameObject.layer == Layer.Swamp) && mJumpState == JumpState.FALL)
		{
			rigidbody.isKinematic = false;
			mFallTime = 0;
			rigidbody.velocity = Vector3.zero;	
			mState = EnemyState.JUMP;
			mJumpState = JumpState.LAND;
		}
		if(collision.gameObject.layer != Layer.Ball && collision.gameObject.layer != Layer.FastBall) return;
		mJumpState = JumpState.LAND;
		rigidbody.isKinematic = false;
		mFallTime = 0;		
		// Damage is taken from the ball's GetDamage; FIGHT animation tracking is reset.
		int dmg = (int)Smashball.The.GetDamage();
		Hurt(dmg,HurtType.BALL);
		Impact(dmg);
		mFightAnim = -1;
	}
	
	
	public override void Hibernate()
	{
		Destroy(mHandJavelin);
		base.Hibernate();
	}
	
	
	public override int Hurt(int aDamage, HurtType aType)
	{
		int dmg = aDamage;	
		
		// The first hit on a statue wakes it and deals only mMinDamage, whatever was passed.
		if(mFakeStatue)
		{
			rigidbody.WakeUp();
			enabled = true;
			animation.enabled = true;						
			dmg = mMinDamage;
			mFakeStatue = false;
			if(mIndicator) mIndicator.enabled = true;
		}
		
		EnemyState savestate = mState;
		int res =  base.Hurt(dmg,aType);
		// When the base returns 2 and the damage is over 40, about 40% of hits go to the face-up
		// die0 fall and the rest to the face-down fall. Below that, the state from before the hit
		// is restored.
		if(res == 2)
			if(dmg > 40)
				if(Random.value > 0.6f) mState = EnemyState.STARTHURTWAKE;
				else mState = EnemyState.STARTFACEHURT;
			else mState = savestate;
		return res;
	}

}
