/*
 * Runs a spider acid cloud that damages the Soul-layer avatar by 35 every 0.2 seconds while it
 * stays inside mCollider. This stops while CameraMove.gCutCamera is set. With a particle system,
 * the collider slides forward and grows in step with the particle's playback and is disabled after
 * mLifeTimeLimit. Without one, the radius grows from 1 to 6 over the first second, and at the
 * limit the object shuts itself down and is destroyed one second later.
 */
using System;
using UnityEngine;

[Serializable]
public class SpiderVomit : MonoBehaviour
{
	public ParticleSystem mParticle;

	public SphereCollider mCollider;

	public float mLifeTimeLimit;

	private float mLifeTimer;

	private float mDamageTimer;

	public virtual void Update()
	{
		// Once the collider is disabled, Update does nothing further.
		if (!mCollider.enabled)
		{
			return;
		}
		mLifeTimer += Time.deltaTime;
		if (mCollider && mParticle)
		{
			// At the midpoint of the particle's duration, progress is 0.5, which puts the collider
			// at z = 7 with radius 4.5. At the end, the values are 14 and 7.
			float progress = mParticle.time / mParticle.duration;
			Vector3 localPosition = mCollider.gameObject.transform.localPosition;
			localPosition.z = progress * 14f;
			mCollider.gameObject.transform.localPosition = localPosition;
			mCollider.radius = 2f + progress * 5f;
			if (mLifeTimer > mLifeTimeLimit)
			{
				mCollider.enabled = false;
			}
		}
		else if (mCollider)
		{
			if (mLifeTimer < 1f)
			{
				mCollider.radius = 1f + mLifeTimer * 5f;
			}
			else if (mCollider.radius != 6f)
			{
				mCollider.radius = 6f;
			}
			if (mLifeTimer > mLifeTimeLimit)
			{
				UnityEngine.Object.Destroy(gameObject, 1f);
				enabled = false;
				mCollider.enabled = false;
				((ParticleActivate)gameObject.GetComponent(typeof(ParticleActivate))).Activate(false);
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Layer.Soul)
		{
			// Starting at the 0.2 threshold makes the first stay callback deal damage at once.
			mDamageTimer = 0.2f;
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (CameraMove.gCutCamera)
		{
			return;
		}
		if (other.gameObject.layer == Layer.Soul)
		{
			mDamageTimer += Time.deltaTime;
			if (mDamageTimer >= 0.2f)
			{
				mDamageTimer = 0;
				Smashball.The.Hit(35);
				Audio.PlayVolumePitch("spider acid no loop", 1f, 0.7f + UnityEngine.Random.value * 0.6f);
			}
		}
	}

	public virtual void Main()
	{
	}
}
