/*
 * Runs a spear trap on a timed loop and damages the Soul-layer avatar while it is inside the
 * trigger. Update moves mState from waiting (0) to stabbing (1, until the "stab" clip ends) to
 * holding "roll" (2, for mStabTime) and back to 0. mTimer is shared by the waits in states 0 and
 * 2. The trigger callbacks set mIsNear and deal an immediate hit, and while near, Update repeats
 * the hit every mHitFreqTime seconds. All of this pauses while there is no Smashball or its health
 * is zero.
 */
using System;
using UnityEngine;

[Serializable]
public class Spears : MonoBehaviour
{
	public float mWaitTime;

	public float mStabTime;

	private float mTimer;

	private int mState;

	public int mDamage;

	public float mHitFreqTime;

	/// <summary>
	/// Seconds since the last hit that landed; -1 when cleared, so the next repeat comes one second
	/// later than usual.
	/// </summary>
	private float mHitTimer;

	private bool mIsNear;

	public GameObject mMainObject;

	public AudioSource mAudioSource;

	private bool mVisible;

	public virtual void Start()
	{
		mState = 0;
		mTimer = 0;
		mMainObject.animation.Play("back");
		// Jumping to the end of "back" starts the spears in the retracted pose without playing the
		// retraction.
		mMainObject.animation["back"].time = mMainObject.animation["back"].length;
		mAudioSource = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
		mVisible = false;
	}

	public virtual void Update()
	{
		// Clearing mIsNear stops repeated hits, and the animation loop freezes in its current
		// state until play resumes.
		if (!Smashball.The || Smashball.mHealth <= 0)
		{
			mIsNear = false;
			mHitTimer = -1;
		}
		else
		{
			// The state checks are separate ifs, so a change made in one block lets the next
			// state's block run in the same frame.
			if (mState == 0)
			{
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					mState = 1;
					mTimer = 0;
					mMainObject.animation.CrossFade("stab");
				}
			}
			if (mState == 1)
			{
				if (!mMainObject.animation.IsPlaying("stab"))
				{
					mMainObject.animation.CrossFade("roll");
					mState = 2;
				}
				// The sound restarts whenever it stops, for as long as the trap is in state 1 and
				// on screen.
				if (mVisible && mAudioSource && !mAudioSource.isPlaying)
				{
					mAudioSource.Play();
				}
			}
			if (mState == 2)
			{
				mTimer += Time.deltaTime;
				if (mTimer > mStabTime)
				{
					mState = 0;
					mTimer = 0;
					mMainObject.animation.CrossFade("back");
					if (mAudioSource && mAudioSource.isPlaying)
					{
						mAudioSource.Stop();
					}
				}
			}
			if (mState == 3)
			{
				if (!animation.IsPlaying("back"))
				{
					mMainObject.animation.Stop();
				}
				mState = 0;
			}
			// Only a hit that lands resets mHitTimer. An avatar that is not vulnerable is
			// therefore retried every frame once the period has passed.
			if (mIsNear)
			{
				mHitTimer += Time.deltaTime;
				if (mHitTimer > mHitFreqTime)
				{
					HurtAvatar();
				}
			}
		}
	}

	public virtual void OnTriggerStay(Collider collision)
	{
		// The stay check repeats the enter check, so an avatar still inside after mIsNear was
		// cleared is picked up again and hit at once.
		if (collision.gameObject.layer == Layer.Soul && !mIsNear)
		{
			mIsNear = true;
			HurtAvatar();
		}
	}

	public virtual void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.layer == Layer.Soul && !mIsNear)
		{
			mIsNear = true;
			HurtAvatar();
		}
	}

	public virtual void OnTriggerExit(Collider collision)
	{
		if (collision.gameObject.layer == Layer.Soul && mIsNear)
		{
			mIsNear = false;
		}
	}

	public virtual void HurtAvatar()
	{
		if (Smashball.The && Smashball.The.IsVulnerable())
		{
			Smashball.The.Hit(mDamage);
			mHitTimer = 0;
		}
	}

	public virtual void OnBecameVisible()
	{
		mVisible = true;
	}

	public virtual void OnBecameInvisible()
	{
		mVisible = false;
	}

	public virtual void Main()
	{
	}
}
