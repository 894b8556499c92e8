/*
 * Deals contact damage from the knight's sword: while the owner lives, touching the Soul layer
 * hits the ball for mDamage, at most once per mHitAvatarTime, and not during the wind-up, idle or
 * walk clips.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Collider))]
public class EnemyKnightSword : MonoBehaviour
{
	public float mDamage;

	public float mHitAvatarTime;

	public EnemyBase mOwner;

	private float mTimer;

	public EnemyKnightSword()
	{
		mDamage = 25f;
		mHitAvatarTime = 0.5f;
	}

	public virtual void Update()
	{
		if (!mOwner || mOwner.mHealth <= 0)
		{
			// Once the owner is gone or dead, the sword switches itself and its collider off.
			base.enabled = false;
			collider.enabled = false;
		}
		else if (mTimer > 0f)
		{
			mTimer -= Time.deltaTime;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (!mOwner.animation.IsPlaying("attackStart") && !mOwner.animation.IsPlaying("attackStuck") && !mOwner.animation.IsPlaying("attackEnd") && !mOwner.animation.IsPlaying("walk") && !mOwner.animation.IsPlaying("idle") && mTimer <= 0f && other.gameObject.layer == Layer.Soul)
		{
			mTimer = mHitAvatarTime;
			Smashball.The.Hit((int)mDamage);
		}
	}
}
