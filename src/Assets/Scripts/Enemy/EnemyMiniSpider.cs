/*
 * A small spider walks toward the ring and bursts near it, pushing the player away with a force
 * that depends on distance. Start initialises it only when neither a spawn nor a creator did.
 * Update runs IDLE and MOVE states and drops back to IDLE whenever the ball is gone or not
 * vulnerable. BlowUp hibernates the spider through the base class and spawns the explosion effect.
 * It is reached from MOVE at close range, or from Suicide, which makes the burst harmless.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnemyMiniSpider : EnemyBase
{
	public float mSpecFightRange = 0.0f;

	public int mHitForce = 0;
	public Vector3 mMoveDir;

	//---------
	public virtual void Start () {
		//-- if we would not come here through spawn do all initalization here
		// > only if it was not spawned by a creator
		if ( mSpawn == null && mCreator == null) {
			Init ();
			Reset ( null);
		}
	}
	
	//---------
	public override void Init () {
		// A range of zero means unset; 10000 units lets IDLE switch to MOVE at almost any
		// distance, limited only by the vertical attack limit.
		if ( mRange==0)
			mRange = 10000;
		base.Init ();
		mIsDieAnim = false;
		mHitForce = 140;
		mSpecFightRange = 5.0f;
		mTurnAngle = 3.0f;
		mStandingTurnAngle = 6.0f;
		
		mShadow0 = (Shadow) gameObject.AddComponent ( typeof(Shadow));
		mShadow0.Init ( "spot", 600, 0.6f);
		mShadow0.SetFadeOutY ( 8.0f);
		mCamShaker =false;
	}
	
	//---------
	public override void Reset ( EnemySpawn aSpawn) {
		base.Reset ( aSpawn);
		
		//-- initialize
		mHealth = 15;
		RaycastHit hit = new RaycastHit ();
		Vector3 pos = new Vector3();
		
		//-- use spawn position if we can to put the enemy nicely on the ground
		if ( aSpawn)
			pos = aSpawn.gameObject.transform.position;
		else
			pos = gameObject.transform.position;
		
		//-- put on the ground
			float groundY = Common.GetGroundY ( pos);
			// Only y changes, to the ground height under the spawn position or the current one; x
			// and z keep the current transform.
			Vector3 v = transform.position;
			v.y = groundY;
			transform.position = v;
		
		//-- difficulty setting
		mHealth = EnemyBase.LevelEnhance ( mHealth);
		
		// A reset spider starts in MOVE, so it walks at once instead of waiting in IDLE.
		mState = EnemyState.MOVE;
	}
	
	//---------
	public override void Update () {
		base.Update ();
		
		// A frozen spider skips all state logic and movement for the frame.
		if ( mFreezeTime > 0)
			return;
		// With no ball, or with a dead one while moving, the spider idles and looks at the world
		// origin.
		if ( Smashball.The == null || ( Smashball.mHealth <= 0 && mState == EnemyState.MOVE)) {
			mState = EnemyState.IDLE;
			mLookAtPoint = Vector3.zero;
			mLookingAtTarget = true;
		}
		Vector3 toRing = Smashball.mRingPos - this.transform.position;
		
		//---- movement
		EnemyState state = mState;
		switch ( state) {
		case EnemyState.IDLE:
			if ( !animation.IsPlaying ( "idle"))
				animation.CrossFade ( "idle");
			
			//-- from outside always changeable to fight
			if ( Smashball.The && Smashball.The.IsVulnerable () && 
			    Mathf.Abs ( toRing.y) < EnemyBase.mAttackYLimit &&
			    toRing.magnitude < mRange) {
				mLookAtPoint = Smashball.mRingPos;
				mState = EnemyState.MOVE;
			}
			break;
			
		case EnemyState.MOVE:
			if ( Smashball.The && !Smashball.The.IsVulnerable ()) {
				mState = EnemyState.IDLE;
				break;
			}
			
			if ( !animation.IsPlaying ( "move"))
				animation.CrossFade ( "move");
			mMove = GetMove ();

			if ( Random.value < 0.05f && mRenderer && mRenderer.isVisible)
				Audio.PlayVolumePitch ( mAudioSource, "spiderbaby", 1.0f, 0.8f + Random.value * 0.4f, false);

			// When IsDangerAhead reports danger, the spider applies no force, skips the burst
			// check and does not call Watch this frame.
			if ( IsDangerAhead ())
				return;
			
			//-- movement
			if ( mLookingAtTarget)
				rigidbody.AddForce ( mMove * mSpeed * rigidbody.mass * Time.deltaTime);
			else {
				// Until it faces its target (mLookingAtTarget false), the spider walks along its
				// own forward instead of the mMove direction.
				Vector3 dir = gameObject.transform.forward;
				dir.Normalize ();
				rigidbody.AddForce ( dir * mSpeed * rigidbody.mass * Time.deltaTime);
			}
			
			//-- state change
			if ( Smashball.The && Smashball.The.IsVulnerable ()) {
				if ( toRing.magnitude < mSpecFightRange)
					BlowUp ( true);
			}

			//-- look
			Watch ( false);
			break;
		}
	}
	
	//---------
	private void BlowUp ( bool aDangerous) {
		if ( mState == EnemyState.DIE)
			return;
		mState = EnemyState.DIE;
		
		//-- enemy behaves to the outside like it would die
		Hibernate ();
		GameObject go = (GameObject) Resources.Load ( "miniSpiderExplosion");
		GameObject h = (GameObject) Instantiate ( go);
		h.AddComponent ( typeof(SelfPurge));
		h.transform.position = this.transform.position;
		
		//-- shoot ball at distance
		if ( aDangerous && Smashball.The.IsVulnerable ()) {
			Vector3 vec = new Vector3();
			int hitForce = 0;
			CameraMove.The.Shake ( 0.5f, 0.05f);
			
			vec = Smashball.mRingPos - this.transform.position;
			// The push shrinks linearly from mHitForce at the spider to half at mSpecFightRange
			// and stays at half beyond it. With 140 and a range of 5, distance 2.5 gives 105, and
			// distance 5 or more gives 70.
			hitForce = (int) Mathf.Lerp ( mHitForce, 0.5f*mHitForce, vec.magnitude / mSpecFightRange);
			if ( hitForce != 0) {
				Smashball.The.Blow ( hitForce);
				Smashball.The.mFingerRb.AddExplosionForce ( 4000f*1000f, this.transform.position, mSpecFightRange, 0.4f);
			}
		}
	}
	
	//---------
	public override void OnCollisionEnter ( Collision collision) {
		base.OnCollisionEnter ( collision);
		if ( collision.gameObject.layer == Layer.Ball) {
			// Ball contact hurts the spider by the ball's current damage; other layers get only
			// the base handling.
			int damage = (int)Smashball.The.GetDamage ();
			int res = Hurt ( damage, HurtType.BALL);
		}
		//-- for now ignore other collisions
	}

	//---------
	public override IEnumerator Suicide () {
		yield return new WaitForSeconds ( 0.1f);
		BlowUp ( false);//-- kills enemy but is not dangerous anymore for the player
	}

	public virtual void Main () {}
}
