/*
 * Deals mDamage to Smashball.The when an object on the Soul layer enters this collider, then waits
 * mHitAvatarTime seconds before it can hit again, and switches itself and its collider off once
 * mOwner is gone or at zero health.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Collider))]
public class SmashballHitTrigger : MonoBehaviour
{
	public float mDamage = 25f;

	public float mHitAvatarTime = 0.5f;

	public EnemyBase mOwner;

	/// <summary>
	/// Seconds left before the next hit can land; Update counts it down and each hit sets it back
	/// to mHitAvatarTime.
	/// </summary>
	private float mTimer;

	public SmashballHitTrigger()
	{
		mDamage = 25f;
		mHitAvatarTime = 0.5f;
	}

	public virtual void Update()
	{
		// Neither the script nor the collider is switched back on here, so the trigger stays dead
		// after its owner dies.
		if (!mOwner || mOwner.mHealth <= 0)
		{
			enabled = false;
			collider.enabled = false;
		}
		else if (mTimer > 0)
		{
			mTimer -= Time.deltaTime;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (mTimer <= 0 && other.gameObject.layer == Layer.Soul)
		{
			mTimer = mHitAvatarTime;
			// The float damage is truncated, so an mDamage of 25.9 deals 25.
			Smashball.The.Hit((int)mDamage);
		}
	}

	public virtual void Main()
	{
	}
}
