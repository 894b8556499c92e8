/*
 * A thrown physics rock that starts at a random orientation with rotation frozen, is launched by
 * ThrowRelease and explodes through BlowUp on hard enough impacts. mTime counts seconds since
 * spawn or the last new contact. After six idle seconds the shadow fades and the object goes away
 * a second later. mDangerous is set by ThrowRelease and cleared by a slow ground or wall landing,
 * so only a rock still in flight after a throw can deal area damage or hit the Soul.
 */
using System;
using UnityEngine;

[Serializable]
public class ThrowRock : MonoBehaviour
{
	public float mTime;

	public bool mDangerous;

	public Shadow mShadow;

	public virtual void Start()
	{
		mTime = 0;
		mDangerous = false;
		transform.Rotate(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360));
		// Rotation stays frozen until ThrowRelease clears all constraints.
		this.rigidbody.constraints = this.rigidbody.constraints | RigidbodyConstraints.FreezeRotation;
		mShadow = ((Shadow)gameObject.AddComponent(typeof(Shadow)));
		mShadow.Init("spot", 450, 1f);
		mShadow.SetFadeOutY(9f);
	}

	public virtual void Update()
	{
		mTime += Time.deltaTime;
		if (mTime > 6f)
		{
			mShadow.FadeOutFinal(0.5f);
			UnityEngine.Object.Destroy(gameObject, 1f);
			// Disabling stops Update, so the fade and delayed Destroy are not reissued every frame
			// during the final second.
			this.enabled = false;
		}
	}

	public virtual void ThrowRelease(Vector3 aForce)
	{
		mDangerous = true;
		// Zeroing prior motion first makes the launch depend only on aForce.
		this.rigidbody.velocity = Vector3.zero;
		this.rigidbody.angularVelocity = Vector3.zero;
		this.rigidbody.constraints = RigidbodyConstraints.None;
		this.rigidbody.AddForce(aForce, ForceMode.Impulse);
		this.rigidbody.AddTorque(UnityEngine.Random.insideUnitSphere * 250, ForceMode.Impulse);
	}

	public virtual void BlowUp(bool aSinShake)
	{
		GameObject original = (GameObject)Resources.Load("BoomExplosion", typeof(GameObject));
		GameObject explosion = (GameObject)UnityEngine.Object.Instantiate(original, transform.position, Quaternion.identity);
		explosion.AddComponent(typeof(SelfPurge));
		mShadow.FadeOutFinal(0.5f);
		if (aSinShake)
		{
			CameraMove.The.SinShake(0.5f);
		}
		else
		{
			CameraMove.The.Shake(0.8f);
		}
		Audio.PlayPitch("blow_throwrock", 1f + UnityEngine.Random.value * 0.25f);
		// Each second argument is 10 plus an int Range whose max is exclusive, so 10–29 here and
		// 10–39 for the Range(0, 30) calls.
		Game.The.GetRuin(transform.position, 10 + UnityEngine.Random.Range(0, 20), true, 0f);
		Game.The.GetRuin(transform.position, 10 + UnityEngine.Random.Range(0, 30), true, 0f);
		Game.The.GetRuin(transform.position, 10 + UnityEngine.Random.Range(0, 20), true, 0f);
		Game.The.GetRuin(transform.position, 10 + UnityEngine.Random.Range(0, 30), true, 0f);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		float rotPercent;
		// Each new contact restarts the six-second idle countdown.
		mTime = 0;
		if (mDangerous)
		{
			if (collision.gameObject.layer == Layer.Ground || collision.gameObject.layer == Layer.Wall)
			{
				// Above speed 9 the rock deals area damage and explodes; a slower landing disarms
				// it for later contacts.
				if (this.rigidbody.velocity.magnitude > 9f)
				{
					Smashball.The.HitRange(transform.position, 7f, 100);
					BlowUp(true);
				}
				else
				{
					if (Game.mLevelType == LevelType.NORTHPOLE)
					{
						Audio.Play("snowland-" + UnityEngine.Random.Range(0, 2));
					}
					mDangerous = false;
				}
			}
		}
		if (collision.gameObject.layer == Layer.Ball)
		{
			rotPercent = Smashball.The.GetRotPercent();
			// Above 0.8 the rock explodes, from just over 0.1 to 0.8 it only plays a hit sound,
			// and at 0.1 or less nothing happens.
			if (rotPercent > 0.8f)
			{
				BlowUp(false);
			}
			else if (rotPercent > 0.1f)
			{
				Audio.PlayVolumePitch("stonehit" + UnityEngine.Random.Range(0, 3), 0.4f, 1f + UnityEngine.Random.value * 0.3f);
			}
		}
		if (collision.gameObject.layer == Layer.FastBall)
		{
			Smashball.The.ChangeGearBack();
			BlowUp(false);
		}
		if (collision.gameObject.layer == Layer.Soul)
		{
			if (mDangerous)
			{
				// A thrown rock above 25 hits and returns; otherwise speed above 10 still explodes
				// it without Hit, e.g. a thrown rock at 15.
				if (this.rigidbody.velocity.magnitude > 25f)
				{
					Smashball.The.Hit(100);
					BlowUp(false);
					return;
				}
			}
			if (this.rigidbody.velocity.magnitude > 10f)
			{
				BlowUp(false);
			}
		}
	}
}
