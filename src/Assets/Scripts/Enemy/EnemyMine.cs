/*
 * A floating mine drifts between waypoints, arms itself when the vulnerable player comes within
 * range, then chases the ring and explodes on contact, at close range or when a fuse runs out.
 * Start sets the mine up only when no spawn did, adding a single start waypoint, so such a mine
 * has nothing to patrol. Update drives an IDLE, ARMED and HIBERNATED state machine. BlowUp marks
 * the mine DIE and either hibernates it through the base class or, for an indestructable mine
 * without a spawn, hides it for two seconds before Update brings it back. Collisions and Hurt both
 * end in BlowUp.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EnemyMine : EnemyBase {
	public float mSpecFightRange = 0.0f;
	public float mShadowOpacity = 0.7f;
	public GameObject mObject = null;
	public float mTime = 0.0f;
	public int mHitForce = 0;
	public int mTargetIndex = 0;
	public List<GameObject> mWayPoints = new List<GameObject>();
	public bool mIndestructable = false;
	public float mRestartTime = 0.0f;
	public float mArmedSoundHelper = 0.0f;
	public float mArmedSoundTime = 0.0f;
	public GameObject mMineModel;
	/// <summary>
	/// Seconds a mine may stay ARMED before it explodes regardless of distance; the constructor
	/// sets 3.
	/// </summary>
	public float fuse;
	public Vector3 mMoveDir;

	public EnemyMine () : base () {
		fuse = 3.0f;
	}
	
	public virtual void Start () {
		//-- if we would not come here through spawn do all initalization here
		if ( mSpawn == null) {
			Init ();
			Reset ( null);
			
			//-- define a wayPoint for the mine
			GameObject wayPoint = new GameObject ( gameObject.name + "_startpoint");
			wayPoint.transform.position = gameObject.transform.position;
			mWayPoints.Add ( wayPoint);
			mTargetIndex = 0;
		}
	}
	
	//---------
	public override void Init () {
		// A range of zero means unset; 12 units then becomes the arming distance checked in IDLE.
		if ( mRange == 0)
			mRange = 12.0f;
		base.Init ();
		AddSphereCollider ( 1.3f, 2.5f);
		mIsDieAnim = false;
		mObject = Common.Find ( "mine", gameObject);
		mHitForce = 500;
		mScale = 1.0f;
		mFightRange = 4.0f;
		mSpecFightRange = 15.0f;
		mShadowOpacity = 0.7f;
		gameObject.rigidbody.mass = 80;
		gameObject.rigidbody.drag = 4.0f;
		mSpeed = 9500.0f;
		mSpecFightRange = 6.0f;
		
		transform.localScale = new Vector3 ( mScale, mScale, mScale);
		((Shadow) gameObject.AddComponent ( typeof(Shadow))).Init ( "spot", mScale*600, mShadowOpacity);
		((Shadow) gameObject.GetComponent ( typeof(Shadow))).SetFadeOutY ( 8.0f);
		if ( mState == EnemyState.IDLE && mObject)
			mObject.animation.CrossFade ( "idle");
		mCamShaker = false;
	}
	
	//---------
	public override void Reset ( EnemySpawn aSpawn) {
		base.Reset ( aSpawn);
		if ( mState == EnemyState.IDLE && mObject)
			mObject.animation.CrossFade ( "idle");
		mHealth = 50;
		// The idle clip plays at quarter speed. This line reads mObject, so Init must have found
		// the "mine" child first.
		mObject.animation [ "idle"].speed = 0.25f;
		rigidbody.useGravity = false;
		RaycastHit hit = new RaycastHit ();
		Vector3 pos = new Vector3 ( );
		
		//-- use spawn position if we can to put the enemy nicely on the ground
		if ( aSpawn)
			pos = aSpawn.gameObject.transform.position;
		else
			pos = gameObject.transform.position;
		
		//-- send a raycast down
		if ( Physics.Raycast ( pos, Vector3.down, out hit, 100, Layer.GroundMask)) {
			float groundY = hit.point.y + 1.0f;
			Vector3 v = transform.position;
			v.y = groundY;
			transform.position = v;
		} 
		else
			Debug.Log ( "mine enemy position may not correct");
		
		//-- difficulty setting
		mHealth = EnemyBase.LevelEnhance ( mHealth);
	}
	
	//---------
	public override void Update () {
		base.Update ();
		if ( Smashball.The == null || Smashball.mHealth <= 0 )
			return;
		Vector3 toRing = Smashball.mRingPos - this.transform.position;
		
		//---- movement
		EnemyState state = mState;
		switch ( state) {
		case EnemyState.IDLE:
			
			//-- movement
			//> check at waypoint: uses squared magnitude for performance reasons
			if ( mWayPoints.Count > 1) {
				// Patrol needs at least two waypoints, so a mine set up by Start stays put. The
				// direction is recomputed only on every third optimizer tick, and between those
				// frames the last mMoveDir keeps pushing. A waypoint counts as reached inside a
				// squared distance of 2 (about 1.41 units), and the index wraps, e.g. with 3
				// points index 2 goes back to 0.
				if ( Game.gOptimizer%3==0 || Game.gOptimizer==0) {
					mMoveDir = mWayPoints[mTargetIndex].transform.position - gameObject.transform.position;
					if ( mMoveDir.sqrMagnitude < 2) {
						mTargetIndex++;
						mTargetIndex %= mWayPoints.Count;
					}
					mMoveDir.Normalize ();
				}
				rigidbody.AddForce ( mMoveDir * 480000.0f * Time.deltaTime * Time.timeScale);
			}
			
			//-- change state
			if ( Smashball.The.IsVulnerable () && toRing.magnitude < mRange) {
				mObject.animation.CrossFade ( "blink");
				mObject.animation.CrossFadeQueued ( "dangeridle");
				mState = EnemyState.ARMED;
				mArmedSoundTime = 0.2f;
				mArmedSoundHelper = 0.5f;
				Audio.Play ( mAudioSource, "minearmed");
				if ( animation)
					animation.Stop ();
				mTime = 0;
			}
			break;


		case EnemyState.ARMED:
			
			//-- Show danger by switching sound morphing from armed to blink at the end
			mArmedSoundTime += Time.deltaTime;
			// The beep interval starts at 0.5 s and shrinks by 0.08 after each beep (0.5, 0.42,
			// 0.34 and so on), so the beeps speed up. Once the interval is negative, a beep plays
			// every frame.
			if ( mArmedSoundTime > mArmedSoundHelper) {
				mArmedSoundHelper -= 0.08f;
				mArmedSoundTime = 0;
				Audio.Play ( mAudioSource, "mineon");
			}
			
			//-- movement
			rigidbody.AddForce ( toRing.normalized * 800000.0f * Time.deltaTime);

			//-- change state
			if ( Smashball.The && Smashball.The.IsVulnerable ()) {
				if ( toRing.magnitude < mSpecFightRange)
					BlowUp ( true);
			}
			else {//the ball has gone
				if ( mObject)
					mObject.animation.CrossFade ( "idle");
				mState = EnemyState.IDLE;
			}

			// The fuse counts only while ARMED, and arming resets it, so the mine explodes after 3
			// armed seconds even if the ring never comes within mSpecFightRange.
			mTime += Time.deltaTime;
			if ( mTime >= fuse) 
				BlowUp ( true);

			break;

		case EnemyState.HIBERNATED:
			mRestartTime -= Time.deltaTime;
			// Revival turns back on everything BlowUp switched off and moves the mine to the last
			// waypoint; for a mine set up by Start, that is its start point.
			if ( mRestartTime < 0) {
				if ( mObject)
					mObject.animation.CrossFade ( "idle");
				mState = EnemyState.IDLE;
				mMineModel.SetActiveRecursively ( true);
				mRestartTime = 0;
				collider.enabled = true;
				rigidbody.WakeUp ();
				((Indicator) GetComponent ( typeof ( Indicator))).enabled = true;
				if ( (Shadow) gameObject.GetComponent ( typeof(Shadow)))
					((Shadow) gameObject.GetComponent ( typeof(Shadow))).enabled = true;
				transform.position = mWayPoints [ mWayPoints.Count - 1].transform.position;
				mTargetIndex = 0;
			}
			break;
		}
		
	}
	
	//--------------
	public virtual void BlowUp ( bool aNear) {
		// Setting DIE first means repeated calls from collisions, Hurt or the fuse do nothing
		// until the state changes again.
		if ( mState == EnemyState.DIE)
			return;
		mState = EnemyState.DIE;
		Explosion ( transform.position, 10.0f, mHitForce);
		
		//-- an indestructable mine without spawn comes back after a few seconds
		if ( mIndestructable == false || mSpawn != null)
			Hibernate ();
		else {
			// Reached only for an indestructable mine without a spawn. The model, collider,
			// rigidbody, indicator and shadow are switched off, and HIBERNATED counts mRestartTime
			// down from 2 s.
			mMineModel.SetActiveRecursively ( false);
			mRestartTime = 2.0f;
			mState = EnemyState.HIBERNATED;
			collider.enabled = false;
			rigidbody.Sleep ();
			((Indicator) GetComponent ( typeof ( Indicator))).enabled = false;
			if ( (Shadow) gameObject.GetComponent ( typeof(Shadow)))
				((Shadow) gameObject.GetComponent ( typeof(Shadow))).enabled = false;
		}
	}
	
	//---------
	public override void OnCollisionEnter ( Collision collision) {
		base.OnCollisionEnter ( collision);
		if ( ( collision.gameObject.layer == Layer.Ground) ||
		    ( collision.gameObject.layer == Layer.Ball) ||
		    ( collision.gameObject.layer == Layer.FastBall) ||
		    ( collision.gameObject.layer == Layer.Swamp)) {
			// Ground, ball or swamp contact ends a DESCEND by returning to IDLE and skips the
			// detonation check below, so a ball touching a descending mine does not set it off.
			if ( mState == EnemyState.DESCEND) {
				mState = EnemyState.IDLE;
				return;
			}
		}
		// Otherwise, any contact with a ball or an enemy detonates the mine.
		if ( ( collision.gameObject.layer == Layer.Ball) ||
		    ( collision.gameObject.layer == Layer.FastBall) ||
		    ( collision.gameObject.layer == Layer.Enemy)) {
			BlowUp ( true);
		}
		
	}
	
	//---------
	public override int Hurt ( int aDamage, HurtType aType) {
		// Returns 0 once health is already negative or when this hit kills, 1 when the damage is
		// below mMinDamage and is ignored, and 2 for damage taken and survived. E.g. health 50 and
		// an accepted hit of 20 leave 30 and return 2.
		if ( mHealth < 0)
			return 0;

		const int res = 2;
		if ( aDamage < mMinDamage)
			return 1;
		mHealth -= aDamage;

		//-- has enough damage taken to go to die
		if ( mHealth <= 0) {
			BlowUp ( true);
			return 0;
		}

		return res;
	}
	
	
	public virtual void Main () {}
}
