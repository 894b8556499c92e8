// Wanted enemy hide-out: on quest accept, picks one of its candidate spawns to issue the wanted enemy.
using System;
using UnityEngine;

[Serializable]
public class WantedEnemyHideOut : MonoBehaviour
{
	public static WantedEnemyHideOut The;

	public EnemySpawn[] mHideOuts;

	public virtual void Awake()
	{
		The = this;
	}

	public virtual void OnDestroy()
	{
		// A newer instance may already own The, so clear it only if it is still this one.
		if (The == this)
			The = null;
	}

	public virtual void SelectHideOut()
	{
		if (mHideOuts == null || mHideOuts.Length == 0)
			return;
		// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
		// be picked.
		EnemySpawn hideOut = mHideOuts[UnityEngine.Random.Range(0, mHideOuts.Length)];
		if (!hideOut)
			return;
		hideOut.SetWanted();
		hideOut.gameObject.active = true;
		hideOut.enabled = true;
	}
}
