// Worm: the swamp worm; Smashball enables it and calls Devour when the ball sinks far from ground and enemies.
using System;
using UnityEngine;

[Serializable]
public class Worm : MonoBehaviour
{
	public static Worm The;

	/// <summary>
	/// A negative value means no devour is pending.
	/// </summary>
	private float mDevourTime = -1f;

	public virtual void Awake()
	{
		The = this;
	}

	public virtual void OnDestroy()
	{
		if (The == this)
			The = null;
	}

	public virtual void Devour(float aDelay)
	{
		// A negative delay is ignored. A delay of 0 fires on the next Update.
		mDevourTime = aDelay;
	}

	public virtual void Update()
	{
		if (mDevourTime < 0)
			return;
		mDevourTime -= Time.deltaTime;
		if (mDevourTime >= 0)
			return;
		if (Smashball.The)
		{
			Vector3 pos = Smashball.The.GetBallPosition();
			// The worm keeps its own height and moves under the ball on X and Z only.
			pos.y = transform.position.y;
			transform.position = pos;
		}
		if (animation)
			animation.Play();
		// The worm fires once, then disables itself until it is enabled again.
		enabled = false;
	}
}
