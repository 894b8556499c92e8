/*
 * Runs a catapult that arms when the ball comes near, charges its price and launches the ball. The
 * first trigger contact enables it, plays the prepare animation and widens the trigger from 16 to
 * the resting radius. When the animation ends, Update activates the price tag. Staying in range
 * with enough coins then pays it, and the OnPaid coroutine seats the ball, waits 0.2 seconds,
 * shoots along the catapult's up axis and resets.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Catapult : AttackWaveBond {

	public int mIndex;
	
	private bool mIsNear;

	private Transform mAffectPositionTr;
	
	public int mShootForce;

	public GameObject mAffectPosition;
	public GameObject mAnimGO;
	
	public bool mPrepared;
	
	public float mYMod;
	
	public PriceTag mPrice;
	
	public SphereCollider mCollider;
	
	/// <summary>
	/// A trigger radius of 16 marks the unarmed state, which OnTriggerExit and OnPaid also rely on.
	/// </summary>
	public override void Start()
	{
		base.Start();
		
		mCollider = gameObject.collider as SphereCollider;
		mCollider.radius = 16;
		
		mAffectPositionTr = mAffectPosition.transform;
		mIsNear = false;

		enabled = false;
		mCollider.enabled = false;
	}

	public override void Prepare()
	{
		if (mPrepared)
			return;
			
		Audio.Play("catapult-armed");
		mAnimGO.animation.Play("prepare");
		mCollider.radius = CheckPoint.gRestingRadius;
		mPrepared = true;
	}

	public override void Update()
	{
		if (!Smashball.The || Smashball.mHealth <= 0)
		{
			mIsNear = false;
			mCollider.radius = 16;
			mPrepared = false;
		}
		else
		{
			// The price tag is shown only after the prepare animation has finished.
			if (mIsNear && !mAnimGO.animation.IsPlaying("prepare") && !mPrice.mActive)
			{
				mPrice.mActive = true;
			}
		}
	}
	
	public override void	OnTriggerStay(Collider collision)
	{
		if (Smashball.The.mThrow || Smashball.The.mShoot)
			return;
				
		// While armed with an active price, the contact pays if the coins cover the price.
		// Otherwise the first contact arms the catapult.
		if (collision.gameObject.layer == 17)
		{
					bool	payable = Smashball.GetCoins() >= mPrice.mPrice;
			
			if (mPrepared && mPrice.mActive && (payable != false))
			{
				mPrepared = false;
				mPrice.Pay(true);
				return;
			}
			
			if (!mIsNear)
			{
				enabled = true;
				mIsNear = true;
				Prepare();
			}						
		}
	}
	
	public override void	OnTriggerExit(Collider collision)
	{
		// Leaving resets the near flag only while the radius is 16, so leaving the wider armed
		// radius has no effect.
		if ((collision.gameObject.layer == Layer.Soul) && (mCollider.radius == 16))
			{
			mIsNear = false;
		}
	}

	public override void	OnBecameVisible()
	{
		// While the catapult is bound, visibility changes leave its state alone.
		if (mBound)
			return;
			
		enabled = true;
		mCollider.enabled = true;
	}
	
	public override void	OnBecameInvisible()
	{
		if (mBound)
			return;
		
		enabled = false;
		mCollider.enabled = false;
	}
	
	public override void	Complete()
	{
		base.Complete();
		
		enabled = true;
		mCollider.enabled = true;
	}
	
	public override IEnumerator		OnPaid()
	{	
		//putting the smashball onto the catapult
		if (Smashball.The.mGear == 0)
			Smashball.The.mChainLinks[0].rigidbody.constraints = RigidbodyConstraints.None;						

		Smashball.The.mBallRb.transform.rotation = mAffectPosition.transform.rotation;
		Smashball.The.mBallRb.transform.position = mAffectPosition.transform.position;
		Smashball.The.mBallRb.transform.position = Smashball.The.mBallRb.transform.position - Smashball.The.mBallRb.transform.right / 3;
		
		Smashball.The.CatchedPhy();
				
		Smashball.The.mController = gameObject;
						
		if (mPrepared)
			mPrepared = false;

		if (mPrice && (mPrice.mPrice != 0))
			LevelStatistics.gCatapultSpentCntr += mPrice.mPrice;
						
		//release, shoot
		yield return new WaitForSeconds(0.2f);
		
		mAnimGO.animation.Play("shoot");
		Shoot(transform.up);
						
		//release the ball
		Smashball.The.mController = null;		

		mPrice.Reprice();

		// Returns to the unarmed radius and inactive price, and disables Update until the next
		// contact.
		mCollider.radius = 16;		
		mPrice.mActive = false;
		enabled = false;
	}
	
	public override void	Shoot(Vector3 aDir)
	{
		Audio.PlayVolume("shoot", 0.3f);

		Smashball.The.mAimVec = aDir.normalized * mShootForce;
		Smashball.The.mAimVec.y += mYMod * Smashball.The.mAimVec.magnitude;
		Smashball.The.Shoot();
		
		// The launch is reported to analytics only in level index 0.
		if (Game.The && (Game.The.mLevelIndex == 0))
			GameAnalytics.ReportT("jumped_catapult");
	}
}
