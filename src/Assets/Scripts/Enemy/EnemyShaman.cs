/*
 * A hovering drummer rises when the player's ring is in range, fires cannon balls from its
 * projectile dummy at intervals, and sinks back to the ground to wait again. Update runs a state
 * machine: SMOKESPAWN leads to HOVER, IDLE leads to ASCEND, ASCEND to HOVER, and HOVER alternates
 * with SHOOT and SHOOTOVER and ends in DESCEND. A ground contact in OnCollisionEnter turns DESCEND
 * back into IDLE. SHOOT only keeps aiming; Shoot spawns the ball and moves on to SHOOTOVER. The
 * SHAMANKING type gets other collider values, a longer range, a shorter shot interval, a longer
 * hover and blue balls that know their creator.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemyShaman : EnemyBase
{
	public float 			mSpecFightRange = 0.0f;
	public float			mHoverStartY = 0.0f;
	public float			mHoverHeight = 0.0f;
	public GameObject		mBallStartPos;
	public GameObject		mBall;
	
	public float			mTime = 0.0f; 	// -- second, after which the shaman will pull the trigger
	/// <summary>
	/// Minimum seconds spent in HOVER between shots; Init sets 1.0 for the king and 1.6 otherwise.
	/// </summary>
	public float			mBetweenIssueTime;
	/// <summary>
	/// Shared clock: in IDLE it delays the next ascent, and in HOVER it limits the total hover
	/// time. Each transition between those states resets it.
	/// </summary>
	public float			mHelperTime;
	
	//---------
	public override void Init () {
		base.Init ();
		mIsDieAnim = false;

		mBallStartPos = Common.Find ( "projectileDummy", gameObject);
		mFightRange = 0;
		mSpecFightRange = 15.0f;
		gameObject.rigidbody.mass = 80;
		gameObject.rigidbody.drag = 2.0f;
		mTurnAngle = 0.5f;
		
		if(mType == EnemyType.SHAMANKING)
		{
			AddCapsuleCollider (12f, 1.2f, 5f);
			mHoverHeight = 5.5f;
			mRange = 50;
			mBetweenIssueTime = 1.0f;
		}
		else
		{
			AddCapsuleCollider (8f, 0.8f, 3.5f);
			mHoverHeight = 5.0f;
			mRange = 35;
			mBetweenIssueTime = 1.6f;
		}
		
		mScale = 1.0f;
		transform.localScale = new Vector3 ( mScale, mScale, mScale);
		((Shadow) gameObject.AddComponent ( typeof(Shadow))).Init ( "spot", mScale*500, 1.0f);
		((Shadow) gameObject.GetComponent ( typeof(Shadow))).SetFadeOutY ( 14.0f);
		mCreatures = new List<EnemyBase>();
	}
	
	//---------
	public override void Reset ( EnemySpawn aSpawn) {
		base.Reset ( aSpawn);
		mStandingTurnAngle = 1.0f;
		RaycastHit hit = new RaycastHit ();
		// Casts from three units above the spawn, so aSpawn must be given, and places the shaman
		// at hover height plus 2 above the ground hit: ground at 0 gives y 7, or 7.5 for the king.
		Vector3 v = aSpawn.gameObject.transform.position;
		v.y += 3f;
		if ( Physics.Raycast ( v, Vector3.down, out hit, 100, Layer.GroundMask)) {
			float groundY = hit.point.y + mHoverHeight + 2;
			v = transform.position;
			v.y = groundY;
			transform.position = v;
		} 
		// Gravity stays off through the spawn animation and hovering; only DESCEND turns it on.
		rigidbody.useGravity = false;
		mHelperTime = 0;
		mHealth = 15;
		animation.Play ( "spawn");
		SmokeBorn ();
		mState = EnemyState.SMOKESPAWN;
		
		//-- difficulty setting
		mHealth = EnemyBase.LevelEnhance ( mHealth);
	}
	
	//---------
	public override void Update () {
		base.Update ();
		Vector3 toRing = new Vector3 ();
		
		if ( Smashball.The == null || Smashball.mHealth <= 0) {
			mHelperTime = 0;
			// Without a live ball, the aim point is one unit ahead, so the shaman keeps its
			// heading, and a hovering one starts to descend.
			toRing = transform.position + transform.forward;
			
			//-- don't hover around to the nothing when the ball is lost
			if ( mState == EnemyState.HOVER)
				mState = EnemyState.DESCEND;
		}
		else
			toRing = Smashball.mRingPos;
		
		//---- movement
		Vector3 toRingDown = new Vector3 ();
		EnemyState state = mState;
		switch ( state) {
		case EnemyState.IDLE:
			
			if ( !animation [ "idle"].enabled)
				animation.CrossFade ( "idle");
			
			mHelperTime += Time.deltaTime;
			float secs = 0.5f;
			if ( mType == EnemyType.SHAMANKING)
				secs = 0.3f;
			// After the idle delay (0.5 s, or 0.3 s for the king), the shaman ascends if the ring
			// is within mRange. It records its starting height so the climb has a target.
			if ( Smashball.The && mHelperTime > secs) {
				toRingDown = toRing - transform.position;
				if ( toRingDown.magnitude < mRange) {
					mLookAtPoint = toRing;
					mHoverStartY = transform.position.y;
					mHelperTime = 0;
					mState = EnemyState.ASCEND;
				}
			}
			break;
			
		case EnemyState.DESCEND:
			
			if ( !animation.IsPlaying ( "descend")) {
				animation.CrossFade ( "descend");
				rigidbody.useGravity = true;
			}
			mLookAtPoint = toRing;
			break;
			
		case EnemyState.ASCEND:
			
			// Upward force is applied only once the ascend clip is playing, until the shaman is
			// mHoverHeight above where it began; e.g. starting at y 2, a normal shaman stops
			// rising at 7.
			if ( !animation.IsPlaying ( "ascend")) {
				animation.CrossFade ( "ascend");
			}
			else if ( transform.position.y < mHoverStartY + mHoverHeight) {
				rigidbody.AddForce ( Vector3.up * 720000f * Time.deltaTime);
			}
			else {
				animation.CrossFade ( "hoveridle");
				mState = EnemyState.HOVER;
				rigidbody.useGravity = false;
			}
			mLookAtPoint = toRing;
			break;
			
		case EnemyState.HOVER:
			
			if ( !animation [ "hoveridle"].enabled)
				animation.CrossFade ( "hoveridle");
			
			mTime += Time.deltaTime;
			mHelperTime += Time.deltaTime;
			toRingDown = toRing - transform.position;
			float secs2 = 6.0f;
			if ( mType == EnemyType.SHAMANKING)
				secs2 = 10.0f;
			// Hovering ends after 6 seconds, or 10 for the king. Before that, each time mTime
			// passes mBetweenIssueTime, the shaman drums if the ring is vulnerable and within
			// range plus one unit; otherwise it descends.
			if ( mHelperTime > secs2) {
				mHelperTime = 0;
				mState = EnemyState.DESCEND;
			}
			else {
				if ( mTime > mBetweenIssueTime) {
					if ( Smashball.The.IsVulnerable () && toRingDown.magnitude <= mRange+1) {
						animation.CrossFade ( "hitdrum");
						mTime = 0;
						mState = EnemyState.SHOOT;
					}
					else {
						mHelperTime = 0;
						mState = EnemyState.DESCEND;
						break;
					}
				}
				mLookAtPoint = toRing;
			}
			break;
			
		case EnemyState.SHOOT:
			//-- hit drum anim is playing
			mLookAtPoint = toRing;

			break;
			
		// SHOOTOVER waits for the drum clip to finish before hovering again. mTime was reset when
		// the drumming began, so the next shot waits a full interval of hovering.
		case EnemyState.SHOOTOVER:
			//-- back to hover mode
			if ( !animation.IsPlaying ( "hitdrum"))
				mState = EnemyState.HOVER;
			mLookAtPoint = toRing;

			break;
			
		case EnemyState.SMOKESPAWN:
			
			if ( !animation.IsPlaying ( "spawn")) 
				mState = EnemyState.HOVER;
			break;
			
		case EnemyState.DIE:
			
			break;
		}
		
		//-- look
		if ( mState != EnemyState.DIE && mState != EnemyState.IDLE)
			Watch ( false);
		else if ( mState == EnemyState.IDLE)
			if ( toRingDown.magnitude < mRange)
				Watch ( false);
	}
	//-------------------
	public virtual void Shoot () {
		//-- ball
		Audio.Play ( mAudioSource, "drumhit");
		// The king fires the blue ball and sets itself as the ball's creator; a normal shaman
		// leaves mCreator unset.
		string projectileResName = "CannonBallPrefab";
		if(mType == EnemyType.SHAMANKING)
			projectileResName = "BlueCannonBallPrefab";
		GameObject go = (GameObject) Resources.Load ( projectileResName, typeof(GameObject));
		mBall = (GameObject) Instantiate ( go);
		mBall.transform.position = mBallStartPos.transform.position;
		CannonBall ball = (CannonBall) mBall.GetComponent ( typeof(CannonBall));
		if(mType == EnemyType.SHAMANKING)
			ball.mCreator = this;
		ball.Go ();
		
		//-- change state
		mState = EnemyState.SHOOTOVER;
	}
	
	//---------
	public override void OnCollisionEnter ( Collision collision) {
		base.OnCollisionEnter ( collision);
		if ( ( collision.gameObject.layer == Layer.Ground) ||
		    ( collision.gameObject.layer == Layer.Ball) ||
		    ( collision.gameObject.layer == Layer.FastBall) ||
		    ( collision.gameObject.layer == Layer.Swamp)) {
			// Landing on ground, ball or swamp while descending returns the shaman to IDLE and
			// skips the kill below, so a ball touching a descending shaman does not kill it.
			if ( mState == EnemyState.DESCEND) {
				mState = EnemyState.IDLE;
				return;
			}
		}
		if ( ( collision.gameObject.layer == Layer.Ball) ||
		    ( collision.gameObject.layer == Layer.FastBall)) {
			// Any other ball contact kills the shaman outright by dealing its remaining health as
			// damage.
			Die ( mHealth);
		}
	}

	public virtual void Main () {}
}
