/*
 * Runs a magnet catcher that pulls the ball into a socket, holds it while touch input aims it, and
 * then fires it. Update pulls the ball until it is within one unit, then snaps it in place and
 * hands control to this object. While the ball is held, UpdateControl turns the touch distance
 * into an offset, a shot force and an aim arrow. Shoot and Drop release the ball and start a
 * two-second wait before the catcher can pull again. The catcher only counts the ball as near once
 * its price tag is paid, and it switches itself off while off screen.
 */
using UnityEngine;
using System;


[Serializable]
public class Catcher : MonoBehaviour {
	
	/// <summary>
	/// Set by the trigger callbacks and read by Update to start the magnet pull.
	/// </summary>
	private bool mIsNear;
	private bool mCatched;
	
	public int mMagnetForce;
	public int mMagnetForceStart;
	public int mMagnetForceMax;
	public int mMagnetForceStep;
	
	private Vector3 mRing0Pos;
	private Vector3 mRing1Pos;
	
	private Transform mAffectPositionTr;
	
	public int mShootForce;
	
	public GameObject mAffectPosition;
	public SphereCollider mCollider;
	
	public GameObject mArrowRoot;
	public GameObject mArrow;
	
	public GameObject mRing0;
	public GameObject mRing1;
	
	public float mMaxDeflexion;
	private float mDeflexion;
	
	public int mMinShootForce;
	public int mMaxShootForce;

	public float mYMod;
	
	public GameObject	mBannerGO;
	
	public GameObject	mEffect;
	public PriceTag mPrice;
	/// <summary>
	/// Seconds left in the wait after a release; zero means no wait is running.
	/// </summary>
	private float		mReleaseTime;
	
	/// <summary>
	/// Caches the rest positions of the rings so UpdateControl can offset from them. It also
	/// disables the script and collider until OnBecameVisible turns them on.
	/// </summary>
	public virtual void Start()
	{
		mMagnetForce = mMagnetForceStart;
		mReleaseTime = 0;

		gameObject.animation.Play("idle");

		mAffectPositionTr = mAffectPosition.transform;
						
		mRing0Pos = mRing0.transform.position;
		mRing1Pos = mRing1.transform.position;
		mArrow.renderer.enabled = false;

		enabled = false;
		collider.enabled = false;
	}

	public virtual void Update()
	{
		// With no ball or a dead ball, Drop runs every frame and resets the wait to two seconds,
		// so the wait only counts down once the ball is back.
		if (!Smashball.The || Smashball.mHealth <= 0)
		{
			if (mArrow.renderer.enabled)
				mArrow.renderer.enabled = false;
			mIsNear = false;
			Drop();
			return;
		}

		//wait after release for 2 sec
		if (mReleaseTime != 0)
		{
			mReleaseTime -= Time.deltaTime;
			// When the wait ends, the catcher goes back to idle and reprices once, then magnet
			// handling resumes on the next frame.
			if (mReleaseTime < 0)
			{
				mReleaseTime = 0;
				gameObject.animation.Play("idle");
				mPrice.Reprice();
			}
			else
				return;			
		}

		// Magnet handling needs the ball picked up and not yet thrown, and the ball must be either
		// inside the trigger or already caught.
		if ((mIsNear || mCatched) && Smashball.The.mPickedUp && !Smashball.The.mThrow)
			{
			if (Smashball.The.mPhyType != (int)Smashball.PhyType.Replication)
				Smashball.The.BallMagnetPhy();
						
					Rigidbody	sbRB = Smashball.The.mBallRb;
					Vector3	ballPos = sbRB.transform.position;
					Vector3	affectorPos = mAffectPosition.transform.position; 
	
					Vector3		dir = affectorPos - ballPos;
			
			if (!mCatched)
				{
				//pull to trigger
				if (dir.magnitude > 1)
					{
					// The pull grows by one step per frame up to the maximum. For example, a start
					// of 10 with a step of 5 gives 10, 15, 20 and so on.
					sbRB.AddForce(dir.normalized * mMagnetForce);
					mMagnetForce += mMagnetForceStep;
					if (mMagnetForce > mMagnetForceMax)
						mMagnetForce = mMagnetForceMax;
				}
				else
					{
					Debug.Log("ball catched!");
					Audio.Play("snapped");
											
					mCatched = true;

					//put it into the ball hole
					Smashball.The.mBallRb.transform.rotation = mAffectPosition.transform.rotation;
					Smashball.The.mBallRb.transform.position = mAffectPosition.transform.position;
					// Offsets the ball by a third of its own right axis from the socket.
					// UpdateControl and Catapult.OnPaid use the same offset.
					Smashball.The.mBallRb.transform.position = Smashball.The.mBallRb.transform.position - Smashball.The.mBallRb.transform.right / 3;
					
					Smashball.The.CatchedPhy();
	
					Smashball.The.mController = gameObject;
					
					mMagnetForce = mMagnetForceStart;
	
					foreach (Transform particle in mEffect.transform)
					{
						particle.gameObject.particleEmitter.emit = false;
					}
					
					gameObject.animation.Play("catch");
				}
				
				//deflect
				if (mDeflexion != 0)
					{
					mDeflexion = 0;
					mShootForce = 0;
				}
			}
			else
				{
				// Once caught, the catch animation is stopped on the first frame it is seen
				// playing.
				if (gameObject.animation.IsPlaying("catch"))
					gameObject.animation.Stop();
			}			
		}
	}

	/// <summary>
	/// Called with the touch position while the ball is held. The squared distance past 100 (ten
	/// units) is scaled against the ball's lost distance. Mathf.Lerp clamps this to the range 0 to
	/// 1, so a touch 20 units away gives 300 / mSqrLostDistance.
	/// </summary>
	public virtual void UpdateControl(Vector3 aTouch)
	{
		Vector3 directionToDefend = aTouch - transform.position;

		//deflect ball
		float distance = directionToDefend.sqrMagnitude - 100;
		if (distance < 0)
			distance = 0;
		
		float scale = distance / Smashball.The.mSqrLostDistance;
		
		mDeflexion = Mathf.Lerp(0, mMaxDeflexion, scale);
		mShootForce = (int)Mathf.Lerp(mMinShootForce, mMaxShootForce, scale);
		
		// The offset stays horizontal. The ball moves by the full offset, the outer ring by the
		// full offset and the inner ring by half of it.
		Vector3 up = directionToDefend.normalized * mDeflexion;
		up.y = 0;
		Smashball.The.mBallRb.transform.position = mAffectPositionTr.position + up;
		
		Smashball.The.mBallRb.transform.position = Smashball.The.mBallRb.transform.position - Smashball.The.mBallRb.transform.right / 3;

		mRing0.transform.position = mRing0Pos + up / 2;
		mRing1.transform.position = mRing1Pos + up;
		
		//show arrow
		if (!mArrow.renderer.enabled)
			mArrow.renderer.enabled = true;
	
		// The arrow length runs from 0.1 at the nearest touch to 1 at the lost distance.
		float scale2 = Mathf.Lerp(0.1f, 1, scale);
		Vector3 arrowScale = mArrow.transform.localScale;
		arrowScale.x = scale2;
		mArrow.transform.localScale = arrowScale;
		
		//direction
		mArrowRoot.transform.LookAt(transform.position + (Smashball.The.mBallRb.position - Smashball.The.mFingerRb.position));		
	}
	
	/// <summary>
	/// Resets the pull force and starts the two-second wait that Update checks.
	/// </summary>
	public virtual void	Drop()
	{
		mCatched = false;
		mMagnetForce = mMagnetForceStart;
		mReleaseTime = 2.0f;		
	}

	public virtual void	Shoot(Vector3 aDir)
	{
		Audio.PlayVolume("shoot", 0.3f);

		//drop it first
		Drop();
		
		Smashball.The.mAimVec = aDir.normalized * mShootForce;
		// The lift grows with the shot force. A force of 100 along x with mYMod 0.5 gives the aim
		// (100, 50, 0).
		Smashball.The.mAimVec.y += mYMod * Smashball.The.mAimVec.magnitude;
	    Smashball.The.Shoot();
	              
	    mArrow.renderer.enabled = false;
	}
	
	//signal ball near
	public virtual void	OnTriggerStay(Collider collision)
	{
		// The ball counts as near only in gear 0 and after the price tag is paid.
		if ((collision.gameObject.layer == Layer.Soul)
		&& (Smashball.The.mGear == 0)
		&& (mPrice.mPaid))
		{
			mIsNear = true;
		}
	}

	public virtual void	OnTriggerExit(Collider collision)
	{
		if (collision.gameObject.layer == Layer.Soul)
		{
			mIsNear = false;
		
			// If the ball leaves while replication physics is on and it was not caught, the ball
			// goes back to picked-up physics.
			if ((Smashball.The.mPhyType == (int)Smashball.PhyType.Replication) && !mCatched && Smashball.The.mPickedUp)
				Smashball.The.PickedupPhy();
		}
	}

	public virtual void	OnBecameVisible()
	{
		enabled = true;
		collider.enabled = true;
	}
	
	public virtual void	OnBecameInvisible()
	{
		enabled = false;
		collider.enabled = false;
	}

	
	public virtual void OnPaid()
	{
		Prepare();
	}
	
	public virtual void Prepare()
	{
		if (!mEffect)
			AddEffect();
			
		foreach (Transform particle in mEffect.transform)
		{
			particle.gameObject.particleEmitter.emit = true;
		}
	}
	
	/// <summary>
	/// The effect is loaded from resources and placed five units above the catcher.
	/// </summary>
	public virtual void	AddEffect()
	{
		mEffect = Instantiate(Resources.Load("CatapultReadyEffect")) as GameObject;
		
		Vector3 pos = gameObject.transform.position;
		pos.y += 5;
		mEffect.transform.position = pos;
	}
}
