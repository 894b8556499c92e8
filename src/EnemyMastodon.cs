/*
 * A heavy charging boss. It starts with a scripted walk, stomps, then charges the ball's ring
 * position. Init builds a Z-aligned capsule collider, hangs a spot shadow on each of four leg
 * bones and attaches an optional head component. Reset grounds it and sets MOVIE: HandleMovie
 * walks it for 5.5 seconds, then SetFight stomps. Update's state machine moves between IDLE, MOVE,
 * FIGHT, the hurt and wake states, and DIE. Other methods handle the stomp's area damage, damage
 * filtering near checkpoints, and a death that clears other enemies and cuts to its own camera.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyMastodon : EnemyBase {

	/// <summary>
	/// Offset from this body to Smashball.mRingPos, recomputed every unfrozen Update and used for
	/// all range and height checks.
	/// </summary>
	private Vector3 mRingVec;
	
	public EnemyMastodonHead mHead;
	public ParticleSystem mSmoke;

	/// <summary>
	/// The prefab's emission rate, read in Init before anything sets the rate to 0; it caps the
	/// speed-driven smoke.
	/// </summary>
	private int  mSmokeEmission;
	/// <summary>
	/// Seconds spent in the intro walk; HandleMovie ends the walk at 5.5.
	/// </summary>
	public float  mMovieTime;
	public GameObject mImpactEffect;
	public GameObject mCamera;
	/// <summary>
	/// Ensures the DIE state drops its gold coins only once.
	/// </summary>
	private bool  mCoinsDropped ;
	public ParticleActivate mDieSmoke;
//=============================================================================
// Base
//=============================================================================
public override void  Start (){
	}

public override void  Init (){
	base.Init ();
	mSmokeEmission = (int)mSmoke.emissionRate;
	mMovieTime = 0;	
	mEludeCheckDistance = 14;
	mEludeTimeMax = 0.5f;
	
	mScale =  0.8f;

	mTurnAngle =  0.5f;

	Vector3 center =  new Vector3(0,6,-3);
	AddCapsuleCollider (14,6,center);
	
	CapsuleCollider cap_collider =  gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
	// A direction of 2 aligns the capsule with local Z, so it lies along the body.
	cap_collider.direction = 2;

	if(mScale != 1)
		transform.localScale = new Vector3(mScale,mScale,mScale);


	float shadow_opacity = 0.9f;

	 GameObject  obj =  null;
	// Each shadow sits on a leg bone so it follows the legs.
	obj =  Common.Find("IK Chain01",gameObject);
	mShadow0 = obj.AddComponent(typeof(Shadow)) as Shadow;
	mShadow0.Init("spot",550,shadow_opacity);

	mShadow0.SetProjHeight(-0.2f);
	mShadow0.SetFadeOutY((3));
	
	obj =  Common.Find("IK Chain02",gameObject);
	mShadow1 = obj.AddComponent(typeof(Shadow)) as Shadow;
	mShadow1.Init("spot",550,shadow_opacity);
	mShadow1.SetProjHeight(-0.2f);
	mShadow1.SetFadeOutY((3));

	
	obj =  Common.Find("IK Chain03",gameObject);
	mShadow2 = obj.AddComponent(typeof(Shadow)) as Shadow;
	mShadow2.Init("spot",550,shadow_opacity);
	mShadow2.SetProjHeight(-0.2f);
	mShadow2.SetFadeOutY((3));

	
	obj =  Common.Find("IK Chain04",gameObject);
	mShadow3 = obj.AddComponent(typeof(Shadow)) as Shadow;
	mShadow3.Init("spot",550,shadow_opacity);
	mShadow3.SetProjHeight(-0.2f);
	mShadow3.SetFadeOutY((3));

	mFightRange = 20;

	GameObject head_obj =  Common.Find("Box12",gameObject);
	// The head is optional; with no "Box12" child, mHead stays null and every head call is
	// skipped.
	if(head_obj)
		{
		mHead = head_obj.AddComponent(typeof(EnemyMastodonHead)) as EnemyMastodonHead ;
		mHead.SetOwner(this);
		}
	mForceToGround =  true;
}

public override void  Reset ( EnemySpawn aSpawn  ){
	base.Reset (aSpawn);
	RaycastHit hit = new RaycastHit();
	// Casts from the spawn point and lifts only y, to 1 unit above the ground hit.
	if (Physics.Raycast (aSpawn.gameObject.transform.position, Vector3.down, out hit,100, Layer.GroundMask ) ) 
		{
		float the_y = hit.point.y+1;
		Vector3 pos = transform.position;
		pos.y = the_y;
		transform.position = pos;
		}
	else
		Debug.Log("nics az enemy alatt talaj !");
	mHealth = EnemyBase.LevelEnhance(mHealth);
	// Always starts in the scripted intro walk.
	mState = EnemyState.MOVIE;
	}


	/// <summary>
	/// Does nothing while the stomp clip is playing, so repeated calls from HandleMovie or MOVE
	/// cannot restart it. Otherwise it stops the body, roars, and queues "charge" after the stomp.
	/// </summary>
	public override void SetFight(){
		if(!animation.IsPlaying("stomp_copy"))
		{
		

		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		
		Audio.PlayVolumePitch(  "pigroar",1.0f,0.8f+Random.value*0.3f);	
		
		animation.CrossFade("stomp_copy");
		animation.CrossFadeQueued("charge");
		mState = EnemyState.FIGHT;
		}
	}

	/// <summary>
	/// The head is disabled for the freeze and re-enabled in StopFreeze before the base unfreeze
	/// runs.
	/// </summary>
	override public void FreezeHurt (float aDamage){
		base.FreezeHurt(aDamage);
		if(mHead)
			mHead.enabled = false;
	}

	override public void StopFreeze(){
		if(mHead)
			mHead.enabled = true;
		base.StopFreeze();
	}

public override void  Update (){
	base.Update();	
	// While frozen, the whole state machine, CheckFalling and Watch are skipped.
	if(mFreezeTime > 0)
		return;

		
		// Losing the ball, or the ball dying during MOVE or FIGHT, sends it to IDLE with
		// mLookingAtTarget forced true.
		if(Smashball.The == null || (Smashball.mHealth <= 0 && (mState == EnemyState.MOVE || mState == EnemyState.FIGHT)))
			{
			mState = EnemyState.IDLE;
			mLookAtPoint = Vector3.zero;
			mLookingAtTarget =  true;
			}
		if( mState  != EnemyState.IDLE)
			if(rigidbody.IsSleeping())
				rigidbody.WakeUp();
		
		// Smoke is emitted only in MOVE.
		if( mState != EnemyState.MOVE)
			if(mSmoke.emissionRate != 0)
				mSmoke.emissionRate = 0.0f;
		
			
		mRingVec = Smashball.mRingPos - transform.position;
		switch(mState){
			
			case EnemyState.FIGHT:
				mLookAtPoint = Smashball.mRingPos;
				// When the stomp ends, it resumes MOVE under the main camera and idles under any
				// other camera.
				if(!animation.IsPlaying("stomp_copy"))
					{	
					if( CameraMove.gMain.enabled)
						mState = EnemyState.MOVE;
					else 
						mState = EnemyState.IDLE;
					}
			break;
			
			case EnemyState.IDLE:
				if( mLookingAtTarget && !animation["idle"].enabled)
					animation.CrossFade("idle");
			
				// An idle body is put to sleep; any other state wakes it.
				if(!rigidbody.IsSleeping())
					rigidbody.Sleep();
			
				
				if(CameraMove.gMain.enabled)

		
					if(Smashball.The  )
						if(Smashball.The.IsVulnerable())
						{
				
						// Wakes only if the ring is within mAttackYLimit vertically and within
						// mRange.
						if(Mathf.Abs(mRingVec.y)  < EnemyBase.mAttackYLimit)
							{
							float the_range = mRange ;

							if(mRingVec.magnitude < the_range)
							
							{
							mLookAtPoint = Smashball.mRingPos;
							mState = EnemyState.MOVE;
							}

							}

						}
					
			break;
			
			case EnemyState.JUMP:
			break;
			
			// STARTHURT is a one-frame step set by Stun. It clears any jump and hands over to
			// HURT.
			case EnemyState.STARTHURT:
				mJumpState = JumpState.NONE;
				mState = EnemyState.HURT;
				Audio.PlayVolume("stonehit",0.5f);
				mLookAtPoint = Smashball.mRingPos;
				
				break;
				
				
			case EnemyState.WAKEUP:
				// Waits for "die0" to finish and for the speed to drop below 10 before it queues
				// "wakeup" and fades its shadow back in.
				if(!animation.IsPlaying("die0"))
				if(rigidbody.velocity.magnitude < 10)
					{
					animation.CrossFadeQueued("wakeup");
					mState = EnemyState.WAKEUPGO;
					((Shadow)gameObject.GetComponent(typeof(Shadow))).FadeIn(0.3f);
					}
				break;
				
			case EnemyState.WAKEUPGO:			
			// WAKEUPGO and HURT both return to MOVE once "stunned" stops.
			case EnemyState.HURT:
				if(!animation["stunned"].enabled)
					{
					mState = EnemyState.MOVE;
					}
				break;
			
			
				case EnemyState.MOVIE:
				HandleMovie();
					
			break;
			
			
				case EnemyState.MOVE:
			

					string name = "charge";

				float move_speed = rigidbody.velocity.magnitude;
				// Smoke follows speed up to mSmokeEmission. The charge clip runs at 1 + (speed −
				// 8)/25, so a speed of 33 gives 2.0 and anything under 8 gives 1.
				mSmoke.emissionRate = move_speed;
				if(mSmoke.emissionRate > mSmokeEmission)
					mSmoke.emissionRate = mSmokeEmission;
				
				move_speed  -= 8;
				if(move_speed < 0)
					move_speed = 0;
				move_speed /= 25.0f;
				animation["charge"].speed = 1+move_speed ;
				

					mMove = GetMove();
					Vector3 targetLocal = transform.InverseTransformPoint(mLookAtPoint);
					// Local yaw to the target in degrees: beyond +14 it plays "turnRight", below
					// −14 it plays "turnLeft".
					float targetAngle = Mathf.Atan2(targetLocal.x, targetLocal.z) * Mathf.Rad2Deg;
					float turnThreshold = 14.0f;
					
					if(targetAngle > turnThreshold)
					if(!animation["turnRight"].enabled)
						animation.CrossFade("turnRight");
					
					if(targetAngle > 360.0f - turnThreshold || targetAngle < -turnThreshold)
					if(!animation["turnLeft"].enabled)
					animation.CrossFade("turnLeft");
					// It turns faster (1.5) while a turn clip plays than when charging straight
					// (0.3).
					if( animation["turnLeft"].enabled ||		
						animation["turnRight"].enabled   )		
						mTurnAngle = 1.5f;
					else
						mTurnAngle = 0.3f;




					if(mLookingAtTarget && !animation[name].enabled)
						animation.CrossFade(name);
			
					if(Mathf.Abs(mRingVec.y)  > EnemyBase.mAttackYLimit)
						{
						mState = EnemyState.IDLE;
						return;
						}
					float dist = mRingVec.magnitude;
					// The leave distance is mRange + 5 while the wake distance is mRange, so the
					// boss does not flicker between IDLE and MOVE at the edge.
					if(dist > mRange+5)
						{
		
						mState = EnemyState.IDLE;
						return;
						}
			
					// When danger lies ahead, it applies no thrust this frame.
					if(IsDangerAhead())
						return;
					// In fight range with a vulnerable ball, there is a 3% chance per frame to
					// stomp. Within mFightRange − 5 while CheckPoint.gDockIndex is not −1, it
					// stops pushing.
					if(dist < mFightRange)
						{
						if(Smashball.The.IsVulnerable() )
						if(Random.value < 0.03f)
							{
							SetFight();
							break;
							}
						if(dist < (mFightRange-5) )
							if(CheckPoint.gDockIndex != -1)
							break;
						}
					
					
					if(!animation["walk"].enabled && 
						!animation["charge"].enabled  && 
						!animation["turnLeft"].enabled &&
						!animation["turnRight"].enabled   )
					animation.CrossFade(name);
					
					// Thrust is scaled by mass, so mSpeed behaves as an acceleration.
					if(animation["charge"].enabled || animation["walk"].enabled)
						{
						if(mLookingAtTarget)
							rigidbody.AddForce ( mMove  * mSpeed * rigidbody.mass * Time.deltaTime);
						else
							{
							Vector3 forward = gameObject.transform.forward;
							forward.Normalize();
							rigidbody.AddForce (forward   * mSpeed * rigidbody.mass * Time.deltaTime);

							
							}
						
						
						
						}
				
			break;
		
		case EnemyState.SMOKESPAWN:
			
			if(!animation.IsPlaying("spawn") )
				mState = EnemyState.MOVE;
			break;
		case EnemyState.DIE:
			// Gold drops only after the "die0" clip ends.
			if(!animation.IsPlaying("die0"))
			if(!mCoinsDropped)
			{
			Coin.Drop(gameObject,mCoinDrop,CoinType.GOLD);
			mCoinsDropped =  true;
			}
			break;
			
		}
	CheckFalling();
	
	
	// Watch(false) runs only in states other than MOVIE, FIGHT, IDLE, DIE and SHOOT, and not while
	// falling in a jump.
	if(mState != EnemyState.MOVIE)
		if(mState != EnemyState.FIGHT)
			if(mState != EnemyState.IDLE)
				if(mState != EnemyState.DIE)
					if(mState != EnemyState.SHOOT)
						if(mState != EnemyState.JUMP || mJumpState != JumpState.FALL)
							Watch(false);
	
		
	}

override public void Stun(){
		// The queued "charge" clip plays after "stunned", which lets HURT end.
		mState = EnemyState.STARTHURT;
		animation.CrossFade("stunned");
		animation.CrossFadeQueued("charge");
	}



	public override void  OnCollisionEnter ( Collision  collision  ){
	
		// Any destructible it runs into takes 1000 explode damage before base collision handling.
		if(collision.gameObject.layer == Layer.Destructable)
			{
 			Destruct d =  collision.gameObject.GetComponent(typeof(Destruct)) as Destruct;
			if(d)
				d.Hurt(1000,HurtType.EXPLODE);
			}

	
		
	
		base.OnCollisionEnter (collision);

		
		
		
		
			bool change_speed =  false;
		
		mFallTime = 0;
		    if(collision.gameObject.layer == Layer.WallObject ||
			collision.gameObject.layer ==  Layer.Wall ||
			collision.gameObject.layer ==  Layer.Ground ||
			collision.gameObject.layer ==  Layer.Ball ||
			collision.gameObject.layer ==  Layer.FastBall ||
			collision.gameObject.layer ==  Layer.Swamp
			)
			if(rigidbody.isKinematic)
			{
			change_speed =  true;
			rigidbody.isKinematic = false;
			rigidbody.velocity =  Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			mState = EnemyState.JUMP;
			mJumpState = JumpState.LAND;
			}


		    if(collision.gameObject.layer == Layer.Ball || collision.gameObject.layer == Layer.FastBall)
		    {
				// Ball hits deal the ball's GetDamage value, truncated to an int.
				int hp_min_dec = (int)Smashball.The.GetDamage();
				Hurt(hp_min_dec,HurtType.BALL);
		    }
		
		}
public override void  HurtAvatarRange (){
	 
	 GameObject obj =  null;
	 
	 // The effect is placed 5 units ahead, 1 unit above the ground. The damage centre is 5 units
	 // ahead at body height.
	 obj = (GameObject)Object.Instantiate(mImpactEffect);
	 
	 float dist_forward = 5;
	 Vector3 vec = gameObject.transform.position;
	 vec.y = Common.GetGroundY(vec);
	 vec.y = vec.y +1;
		 
 	 vec += (transform.forward*dist_forward);
	 
	 obj.transform.position = vec;
	 
	 
	 Vector3 mass_center = transform.position +(transform.forward*dist_forward);
	float range =  15;
	float dam = 350;
	
	Smashball.The.HitRange ( mass_center,range,dam);
	
	
	int layers =  Layer.EnemyMask;
	 // Every rigidbody on the enemy mask gets an explosion force, including this one. Other
	 // enemy-layer objects take damage that falls off linearly: 350 at the centre, 0 at 15 units.
	 // An enemy 6 units away takes 350 × (1 − 0.4) = 210.
	 Collider [] hitColliders = Physics.OverlapSphere(mass_center, range,layers); 
	 int i = 0; 
	while (i < hitColliders.Length) { 
		if(hitColliders[i].gameObject && hitColliders[i].gameObject.rigidbody)
			{
			hitColliders[i].gameObject.rigidbody.AddExplosionForce(150000,mass_center,range,0.5f);
			
			if( hitColliders[i].gameObject!= gameObject)
				if(hitColliders[i].gameObject.layer == Layer.Enemy)
				{
								
				Vector3 to_obj_vec = hitColliders[i].gameObject.transform.position - mass_center;
				float dmg_handicap = Mathf.Lerp(dam,0,to_obj_vec.magnitude/range);
				EnemyBase enemy = hitColliders[i].gameObject.GetComponent(typeof(EnemyBase)) as EnemyBase;
				if(enemy)
					enemy.Hurt((int)dmg_handicap,HurtType.EXPLODE);
				else
					{	
					Destruct d = hitColliders[i].gameObject.GetComponent(typeof(Destruct)) as Destruct;
					if(d)
						d.Hurt(dmg_handicap,HurtType.EXPLODE);
						
					}
				}
			}
  		i++; 
		} 

	 StartCoroutine ( TimedCamShake(0) );
}
/// <summary>
/// After an optional delay, plays two impact sounds and shakes whichever camera is active. If
/// health is gone, it also starts the death smoke.
/// </summary>
public virtual  IEnumerator  TimedCamShake ( float aTime  ){
		if(aTime != 0 )
	  	yield return new WaitForSeconds(aTime);
     

	 Audio.PlayPitch("blow_throwrock",1 + (Random.value*0.25f));
	Audio.PlayPitch("blow_golemdie0",1+(Random.value*0.25f));



	if(CameraMove.gMain.enabled)
			CameraMove.The.Shake(0.4f,  0.08f);
		else
		if(CameraMove.gCutCamera.enabled)
			((CutCamera)CameraMove.gCutCamera.GetComponent(typeof(CutCamera)) ).Shake(0.4f,0.08f);


	
	if(mHealth <= 0)
		mDieSmoke.Play(true);

	 }
public override void HitAvatarSuccess(){
	Audio.PlayVolumePitch(mAudioSource,"pigangry",1,(0.7f+Random.value*0.4f),false);
}


public override int  Hurt ( int aDamage  ,  HurtType aType   ){
	int hurt_type;

    // Near a checkpoint with a dock index, the boss takes no damage and reports 1.
    if (CheckPoint.gNearCheckPoint && CheckPoint.gDockIndex >= 0)
        hurt_type = 1;
    else
		{
			int hit = base.Hurt (aDamage,aType);
		
			// A result of 2 plays one of three hurt sounds chosen at random.
			if(hit == 2)
				{
				int rand = Random.Range (0,3);
				if(rand == 0)
					{
					Audio.PlayVolumePitch(mAudioSource,"pighurt2",1,(0.7f+Random.value*0.4f),false);
					}
				else
				if(rand == 1)
					{
					Audio.PlayVolumePitch(mAudioSource,"pighurt3",1,(0.7f+Random.value*0.4f),false);
					}
				else
				if(rand == 2)
					{
					Audio.PlayVolumePitch(mAudioSource,"pighurt4",1,(0.7f+Random.value*0.4f),false);
					}
				}
		

			// Killing damage turns the smoke off unless the result is 1.
			if(mState == EnemyState.DIE)
				if(hit != 1)
				mSmoke.emissionRate = 0;
			hurt_type = hit;
			
			
			
		}
	return hurt_type;
}

/// <summary>
/// For 5.5 seconds it walks along the spawn's forward at a push of mSpeed / 2.5 × mass, turning
/// with Watch(true) until it faces its target. After that, SetFight switches it to FIGHT.
/// </summary>
public virtual void  HandleMovie (){
		
		if(mMovieTime < 5.5f)
			{
			mMovieTime += Time.deltaTime;
			
			if(mLookingAtTarget && !animation["walk"].enabled)
				animation.CrossFade("walk");
			mMove =  mSpawn.transform.forward ;
			float the_speed = mSpeed/2.5f;
			if(animation["walk"].enabled)
                {
                if (!mLookingAtTarget)
                    Watch(true);

				if(mLookingAtTarget)
					rigidbody.AddForce(mMove*the_speed*rigidbody.mass*Time.deltaTime);
                }
			}
		else
			{
			SetFight();
			}
		}
public override void  Die ( int aDamage  ){
	// Runs only once. Every other enemy under gEnemies suicides, and the view cuts to this boss's
	// camera for the death clip plus 1.5 seconds.
	if(mState != EnemyState.DIE)
		{
		if(EnemyBase.gEnemies  && EnemyBase.gEnemies.transform)
		foreach( Transform child in EnemyBase.gEnemies.transform)
			{
			EnemyBase enemy = child.gameObject.GetComponent(typeof(EnemyBase)) as EnemyBase ;
			if(enemy && enemy != this)
				StartCoroutine(enemy.Suicide() );
			}
		
	
	Camera camera =(Camera) mCamera.GetComponent(typeof(Camera));
	StartCoroutine(CameraMove.The.Cut(camera,animation["die0"].length + 1.5f) );
	
	Audio.PlayVolumePitch(mAudioSource,"bulldie",1,(0.7f+Random.value*0.4f),true);
	
	base.Die (aDamage);
	
	if(mHead)
		mHead.OwnerDie();
	// After death, it floats without gravity or collisions while it hibernates for the length of
	// the death clip. The shake waits 4.75 seconds.
	rigidbody.useGravity = false;
	rigidbody.detectCollisions = false;
	
	Hibernate( animation["die0"].length);
	
	StartCoroutine( TimedCamShake(4.75f) );

	}
}
public override void  Main (){
	}
}
