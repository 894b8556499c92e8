/*
 * Runs a spider egg through three states: it grows from zero to full scale in one second (0),
 * waits mTimeLimit (1), then hatches a MINISPIDER and explodes (2). A still egg skips growing,
 * waits only 0.2 seconds and spawns through EnemyBase.MakeEnemy. Other eggs spawn through
 * mCreator, explode at once when hit by a ball, and explode when mCreator is missing or dying.
 * Explode detaches the explosion effect and destroys the egg after a delay.
 */
using System;
using UnityEngine;

[Serializable]
public class SpiderEgg : MonoBehaviour
{
	private float mScale;

	private float mTimer;

	private int mState;

	public bool mStill;

	public GameObject mModel;

	public GameObject mSmoke;

	public GameObject mExplode;

	public Renderer mRenderer;

	public float mHatchTime;

	public EnemyBase mCreator;

	private float mTimeLimit;

	/// <summary>
	/// mStill is read in Awake, so it must already be set on the prefab or in the scene before the
	/// egg wakes.
	/// </summary>
	public virtual void Awake()
	{
		if (!mStill)
		{
			mScale = 0;
			transform.localScale = new Vector3(mScale, mScale, mScale);
			mExplode.SetActiveRecursively(false);
			mTimeLimit = 3f;
		}
		else
		{
			mState = 1;
			mTimeLimit = 0.2f;
		}
		// Both kinds of egg get a Shadow component.
		Shadow shadow = (Shadow)gameObject.AddComponent(typeof(Shadow));
		shadow.Init("spot", 600, 0.75f);
		shadow.SetFadeOutY(8f);
	}

	public virtual void Update()
	{
		if (mState == 0)
		{
			// The scale grows by one unit per second; it is clamped at 1, and state 1 begins in
			// the same frame.
			mScale += Time.deltaTime;
			if (mScale >= 1f)
			{
				mScale = 1f;
				mState = 1;
			}
			transform.localScale = new Vector3(mScale, mScale, mScale);
		}
		if (mState == 1)
		{
			mTimer += Time.deltaTime;
			if (mTimer > mTimeLimit)
			{
				mModel.animation.CrossFade("explode");
				if (mRenderer && mRenderer.isVisible)
				{
					// The pitch is random in the range 0.7 to 1.3; the sound plays only while the
					// egg's renderer is visible.
					Audio.PlayVolumePitch("spiderhatch", 1f, 0.7f + UnityEngine.Random.value * 0.6f);
				}
				// Explode sets mState to 2, so the hatch and spawn happen once even though the egg
				// lives on for mHatchTime.
				Explode(mHatchTime);
				if (mStill)
				{
					EnemyBase.MakeEnemy(EnemyType.MINISPIDER, transform.position);
				}
				else if (mCreator && mCreator.mHealth > 0)
				{
					mCreator.CreateEnemy(EnemyType.MINISPIDER, transform.position);
				}
			}
		}
		// The mState != 2 check stops this from firing again every frame while a destroy is
		// pending.
		if (!mStill && mState != 2 && (mCreator == null || (mCreator && mCreator.mState == EnemyState.DIE)))
		{
			Explode(0);
		}
	}

	public virtual void Explode(float aTime)
	{
		if (mRenderer && mRenderer.isVisible)
		{
			Audio.PlayVolumePitch("spideregg blow", 1f, 0.7f + UnityEngine.Random.value * 0.6f);
		}
		mExplode.SetActiveRecursively(true);
		// Unparenting lets the explosion effect outlive the egg, which is destroyed after aTime
		// seconds.
		mExplode.transform.parent = null;
		mExplode.AddComponent(typeof(SelfPurge));
		UnityEngine.Object.Destroy(gameObject, aTime);
		mState = 2;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (Smashball.The && (other.gameObject.layer == Layer.Ball || other.gameObject.layer == Layer.FastBall))
		{
			if (!mStill)
			{
				Explode(0);
			}
			else
			{
				// A still egg hit by a ball is only re-enabled, not exploded.
				enabled = true;
			}
		}
	}

	public virtual void Main()
	{
	}
}
