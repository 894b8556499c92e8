/*
 * A hovering enemy that keeps a set height above land, wakes when the ball is near and vulnerable,
 * chases it and steals coins, then flees once mCoinDrop reaches 5. Init fixes its size, ranges,
 * shadow and audio falloff. Reset puts it at the hover height found by RefreshY. Update then runs
 * the state machine IDLE → WAKE → MOVE → FULL each frame, and HandleY eases it toward mFlyY. Any
 * ball or fast-ball collision kills it outright.
 */
using UnityEngine;

[System.Serializable]
public class EnemyLarva : EnemyBase {

	public float  mShadowOpacity;

	/// <summary>
	/// An idle larva wakes only if the ball is within this distance and within 8 units vertically.
	/// </summary>
	public float mWakeRange;
	/// <summary>
	/// Countdown to the next coin theft; StealCoin sets it to 0.5, so it steals at most one coin
	/// per half second while in range.
	/// </summary>
	public float mTime;

	/// <summary>
	/// Hover height: 1.6 units above the land point hit by RefreshY's downward ray.
	/// </summary>
	public float mFlyY;

//=============================================================================
// Base
//=============================================================================

public override void  Init (){
	base.Init ();
	AddSphereCollider (1.2f,3);
	mIsDieAnim =  false;
	
	mScale =  1.0f;
	mFightRange =  10;
	mRange = 35;
	mWakeRange = 30;
	mShadowOpacity = 0.7f;

	transform.localScale =  new Vector3(mScale,mScale,mScale);
	mShadow0 = gameObject.AddComponent(typeof(Shadow)) as Shadow;
	mShadow0.Init("spot",mScale*400, mShadowOpacity);
	mShadow0.SetFadeOutY((3));
	mShadow0.SetProjHeight(0.1f);
	mCamShaker =  false;	

	mTurnAngle =  10;
	mTime = 0;

	mAudioSource.minDistance = 10;
	mAudioSource.maxDistance = 45;

}

public override void  Reset ( EnemySpawn aSpawn  ){
	base.Reset (aSpawn);
	// The force is multiplied by deltaTime each frame, so mSpeed is very large to move an 80-mass
	// body against drag 4.
	rigidbody.mass = 80;
	rigidbody.drag = 4;
	
	mSpeed = 190000;
	mHealth =  10;
	

	// Gravity is off so the body holds mFlyY; if the ray misses, it keeps its spawn height.
	rigidbody.useGravity = false;
	if(RefreshY())
		{
		Vector3 pos = gameObject.transform.position;
		pos.y = mFlyY;
		gameObject.transform.position = pos;
		}
	else
		Debug.Log("larva enemy position may not correct");

	Audio.PlayPitch(mAudioSource,"suckeron",1+(Random.value*0.3f));
	// The base health of 10 is scaled only after being set, so the level scaling applies once per
	// Reset.
	mHealth = EnemyBase.LevelEnhance(mHealth);

}
public virtual void StealCoin(){
		Audio.PlayPitch(mAudioSource,"suckersuck",1+(Random.value*0.3f));
	 	Coin.Steal (gameObject);
	 	Smashball.AddCoin (-1);
	 	mTime = 0.5f;
	 }
 
/// <summary>
/// Casts up to 100 units down against land only; on a miss it leaves mFlyY unchanged and returns
/// false.
/// </summary>
virtual public bool RefreshY(){
	RaycastHit hit = new RaycastHit();
	if (Physics.Raycast (transform.position, Vector3.down, out hit,100,Layer.LandMask  ))
		mFlyY =  hit.point.y + 1.6f;
	else
		return false;
	return true;
}
public override void  Update (){
	base.Update ();

	Vector3 ball_position = new Vector3();



    // Without a ball, or with a dead one, the target becomes a point one unit ahead and the state
    // is forced to IDLE, which stops any chase or flight.
    if (Smashball.The && Smashball.mHealth > 0)
		ball_position = Smashball.The.GetBallPosition();
	else
		{
		ball_position = transform.position + transform.forward;
		mState = EnemyState.IDLE;
		}



	Vector3 to_ball = ball_position - transform.position;
	switch(mState) {
		case EnemyState.IDLE:			
			if(!animation["idle"].enabled)
				animation.CrossFade("idle");
			// Example: a vulnerable ball 25 units away and 3 units higher wakes it (25 < 30, 3 <
			// 8); one 31 units away does not.
			if(Smashball.The)
				if(Smashball.The.IsVulnerable())
			if((Mathf.Abs(to_ball.y) < 8) && to_ball.magnitude < mWakeRange)
				{
				mLookAtPoint =  ball_position;
				animation.CrossFade("wake");
				animation.CrossFadeQueued("move1");
				mState = EnemyState.WAKE;
				}
		break;
		// WAKE lasts until the "wake" clip ends; the queued "move1" keeps playing into MOVE.
		case EnemyState.WAKE:
			if(!animation.IsPlaying("wake"))
				mState = EnemyState.MOVE;
			mLookAtPoint =  ball_position;
		break;
		case EnemyState.FULL:
			// The flee radius shrinks from 20 to 8 when the spawn's mRuneIssue matches this
			// larva's index.
			float flee_range = 20;
			 if( mSpawn && (mSpawn.mRuneIssue >= 0 && mSpawn.mRuneIssue == mSpawnIndex) )
				flee_range = 8;
			
			if( to_ball.magnitude  < flee_range )
				{		
				HandleY();
				// Flee vector: horizontal and away from the ball, with length 10; for example
				// to_ball (3,1,4) becomes (-6,0,-8).
				mMove = to_ball;
				mMove.y = 0;
				mMove *= -1;
				mMove = mMove.normalized * 10;
				rigidbody.AddForce (mMove * mSpeed * Time.deltaTime);
				if(!animation["move1"].enabled)
					animation.CrossFade("move1");
				mLookAtPoint =   transform.position + mMove;
				}
			else
				{
				if(!animation["idle"].enabled) 
					animation.CrossFade("idle");
				}
			break; 
		case EnemyState.MOVE:
			
				HandleY();
            if (!animation["move1"].enabled)
                animation.CrossFade("move1");

            if(!Smashball.The.IsVulnerable())
					mState = EnemyState.IDLE;


            if(Smashball.The)
				{
				if(Mathf.Abs(to_ball.y) > 8)
					{

					mState = EnemyState.IDLE;
					return;
					}
				// In fight range with fewer than 5 coins dropped, the timer runs down; a steal
				// happens only if the ball still has coins.
				if(to_ball.magnitude < mFightRange)
					{
					if(mCoinDrop < 5)
						{
						mTime -= Time.deltaTime;
						if(mTime < 0)
					     	if(Smashball.GetCoins() > 0)
						 		StealCoin();
						 
						}
					}
				if(to_ball.magnitude > mRange)
					{

					mState = EnemyState.IDLE;
					return;
					}
				if(mCoinDrop >= 5)
					{
					mState = EnemyState.FULL;
					
					}
				}
			else	
				{
				mState = EnemyState.IDLE;
				return;
				}
		
			mMove = to_ball;

            // The push length is the distance minus 5. At 15 units away the length is 10; inside 5
            // units it turns negative and pushes away, so the larva hovers about 5 units off the
            // ball.
            float fly_to_ball_decrement = mMove.magnitude - 5.0f;
			mMove = mMove.normalized * fly_to_ball_decrement;
						
			// The turn rate goes from 7 to 12 as speed rises; Lerp clamps at a squared speed of
			// about 167, which is a speed near 12.9.
			mTurnAngle = Mathf.Lerp(7,12,rigidbody.velocity.sqrMagnitude*0.006f);

			// Until it faces the target, it thrusts along its own forward axis.
			if(mLookingAtTarget)
				rigidbody.AddForce (mMove * mSpeed * Time.deltaTime);
			else
				{
				Vector3 forward = gameObject.transform.forward;
				forward.Normalize();
				rigidbody.AddForce (forward * mSpeed * Time.deltaTime);
 				}
			mLookAtPoint =  ball_position;
				break;
		case EnemyState.FIGHT:
			mState = EnemyState.MOVE;
		break;
		case EnemyState.DIE:
		break;
		
		
	
	}
if(mState != EnemyState.DIE && mState != EnemyState.IDLE)
	Watch(false);

	}


/// <summary>
/// Re-casts the ray only on frames where Game.gOptimizer is a multiple of 29. Otherwise it moves 1
/// unit per second toward mFlyY, with a 0.1 dead band so it does not jitter.
/// </summary>
public virtual void HandleY (){
	if(Game.gOptimizer%29 == 0)
	RefreshY();
	float my_y = gameObject.transform.position.y;
	float difference = Mathf.Abs(my_y - mFlyY);
	if(difference > 0.1f)
		{
		if(gameObject.transform.position.y < mFlyY)
			{
			float new_y = gameObject.transform.position.y + 1*Time.deltaTime;
			Vector3 pos = gameObject.transform.position;
			pos.y = new_y;
			gameObject.transform.position = pos;
			}
		else
			{
			float new_y = gameObject.transform.position.y - 1*Time.deltaTime;
			Vector3 pos = gameObject.transform.position;
			pos.y = new_y;
			gameObject.transform.position = pos;
			}
		}
}
 public override void  OnCollisionEnter (Collision collision){
	base.OnCollisionEnter (collision);
	// Only ball layers kill it: Die receives the whole remaining health.
	if(collision.gameObject.layer != Layer.Ball && collision.gameObject.layer != Layer.FastBall)
		return;
	Die(mHealth );
	}
public override void  Main (){
	}
}
