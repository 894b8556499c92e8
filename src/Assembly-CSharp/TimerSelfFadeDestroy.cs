/*
 * Waits mLifeTime seconds, then fades the material's alpha out over one second and destroys the
 * object.
 */
using System;
using UnityEngine;

[Serializable]
public class TimerSelfFadeDestroy : MonoBehaviour
{
	public float mLifeTime;

	public float mTime;

	public int mState;

	public TimerSelfFadeDestroy()
	{
		mLifeTime = 6f;
	}

	public virtual void Update()
	{
		mTime += Time.deltaTime;
		if (mState == 0 && mTime > mLifeTime)
		{
			mState = 1;
			mTime = 0;
		}
		if (mState == 1)
		{
			if (mTime >= 1f)
			{
				UnityEngine.Object.Destroy(gameObject);
				return;
			}
			Color color = renderer.material.color;
			// At 0.25 s into the fade, alpha is 0.75.
			color.a = 1f - mTime;
			renderer.material.color = color;
		}
	}
}
