/*
 * Once mLifeTime seconds pass, stops the particles on each direct child, then destroys the object
 * when no children remain.
 */
using System;
using UnityEngine;

[Serializable]
public class TimerSelfPurge : MonoBehaviour
{
	public float mLifeTime;

	public float mTime;

	public bool mActive;

	public TimerSelfPurge()
	{
		mLifeTime = 1f;
		mActive = true;
	}

	public virtual void Update()
	{
		mTime += Time.deltaTime;
		if (mActive && mTime > mLifeTime)
		{
			foreach (Transform child in gameObject.transform)
			{
				GameObject childObject = child.gameObject;
				// Legacy emitters stop emitting and autodestruct once their particles die.
				if (childObject.particleEmitter)
				{
					childObject.particleEmitter.emit = false;
					((ParticleAnimator)childObject.GetComponent(typeof(ParticleAnimator))).autodestruct = true;
					continue;
				}
				ParticleSystem particleSystem = (ParticleSystem)childObject.GetComponent(typeof(ParticleSystem));
				if (particleSystem)
				{
					particleSystem.enableEmission = false;
					particleSystem.loop = false;
					particleSystem.Stop();
					((SelfPurge)this.gameObject.AddComponent(typeof(SelfPurge))).mEverything = true;
					this.enabled = false;
				}
			}
			// Clearing mActive makes the stop pass run once; later frames only wait for childCount
			// to reach zero.
			mActive = false;
		}
		if (!mActive && this.transform.childCount == 0)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
