/*
 * Switches up to four optional effect objects on and off together. They start off, turn on when
 * this object's renderer becomes visible, and turn off again when it is no longer visible.
 */
using System;
using UnityEngine;

[Serializable]
public class SwitcherGO4 : MonoBehaviour
{
	public bool mRecursively;

	public GameObject mEffect0;

	public GameObject mEffect1;

	public GameObject mEffect2;

	public GameObject mEffect3;

	public SwitcherGO4()
	{
		mRecursively = true;
	}

	public virtual void SwitchOn(bool aOn)
	{
		// mRecursively (true by default) sets all children too; otherwise only each object's own
		// active flag changes.
		if (mRecursively)
		{
			if (mEffect0)
			{
				mEffect0.SetActiveRecursively(aOn);
			}
			if (mEffect1)
			{
				mEffect1.SetActiveRecursively(aOn);
			}
			if (mEffect2)
			{
				mEffect2.SetActiveRecursively(aOn);
			}
			if (mEffect3)
			{
				mEffect3.SetActiveRecursively(aOn);
			}
		}
		else
		{
			if (mEffect0)
			{
				mEffect0.active = aOn;
			}
			if (mEffect1)
			{
				mEffect1.active = aOn;
			}
			if (mEffect2)
			{
				mEffect2.active = aOn;
			}
			if (mEffect3)
			{
				mEffect3.active = aOn;
			}
		}
	}

	public virtual void Start()
	{
		SwitchOn(false);
	}

	public virtual void OnBecameVisible()
	{
		SwitchOn(true);
	}

	public virtual void OnBecameInvisible()
	{
		SwitchOn(false);
	}

	public virtual void Main()
	{
	}
}
