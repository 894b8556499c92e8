/*
 * Scatters every sword in mSwords when Explode is called. Each sword is detached from its parent,
 * and its ExplodeFly component is enabled and set to bounce with sound 1 before it is launched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SwordHolder : MonoBehaviour
{
	public List<GameObject> mSwords;

	public SwordHolder()
	{
		mSwords = new List<GameObject>();
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Every entry must carry an ExplodeFly. An empty list gives an index of 0 and runs no
	/// iterations.
	/// </summary>
	public virtual void Explode()
	{
		// The integer Range excludes its maximum, so one random sword gets force 25 to 34 with the
		// extra 1f argument. The others get 10 to 19.
		int index = UnityEngine.Random.Range(0, mSwords.Count);
		for (int i = 0; i < mSwords.Count; i++)
		{
			// Detaching each sword lets it fly free of the holder's transform.
			mSwords[i].transform.parent = null;
			((ExplodeFly)mSwords[i].GetComponent(typeof(ExplodeFly))).enabled = true;
			((ExplodeFly)mSwords[i].GetComponent(typeof(ExplodeFly))).mBouncing = true;
			((ExplodeFly)mSwords[i].GetComponent(typeof(ExplodeFly))).mSound = 1;
			if (i == index)
			{
				((ExplodeFly)mSwords[i].GetComponent(typeof(ExplodeFly))).Explode(25 + UnityEngine.Random.Range(0, 10), 1f);
			}
			else
			{
				((ExplodeFly)mSwords[i].GetComponent(typeof(ExplodeFly))).Explode(UnityEngine.Random.Range(10, 20));
			}
		}
	}

	public virtual void Main()
	{
	}
}
