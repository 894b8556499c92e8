// Attack wave bond: keeps its object bound (locked) until its spawns and destructibles are all done.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AttackWaveBond : MonoBehaviour
{
	public bool mBound = true;
	public bool mArenaLock;
	public EnemySpawn[] mSpawns;
	public Destruct[] mDestructs;

	/// <summary>
	/// Counts registered spawns still running; each SpawnOff lowers it by one.
	/// </summary>
	private int mSpawnsLeft;
	private List<Destruct> mDestructsLeft = new List<Destruct>();

	public virtual void Start()
	{
		// Start recounts from zero, so a second Start does not add to old counts.
		mSpawnsLeft = 0;
		mDestructsLeft.Clear();
		if (mSpawns != null)
		{
			for (int i = 0; i < mSpawns.Length; i++)
			{
				// Null entries are skipped and not counted, so they cannot hold the bond.
				if (mSpawns[i])
				{
					mSpawns[i].AddAttackWave(this);
					mSpawnsLeft++;
				}
			}
		}
		if (mDestructs != null)
		{
			for (int i = 0; i < mDestructs.Length; i++)
			{
				// Objects already destructed are not waited for; only the rest point back here
				// through mAttackWave.
				if (mDestructs[i] && !mDestructs[i].mDestructed)
				{
					mDestructs[i].mAttackWave = this;
					mDestructsLeft.Add(mDestructs[i]);
				}
			}
		}
		// With nothing to wait for the bond just opens; Complete is not called, so no AWComplete
		// reaches the spawn.
		if (mSpawnsLeft == 0 && mDestructsLeft.Count == 0)
			mBound = false;
	}

	public virtual void SpawnOff()
	{
		mSpawnsLeft--;
		CheckDone();
	}

	public virtual void ObjectDestructed(Destruct aObject)
	{
		// Remove is false for an object not in the list or reported twice, so such a report
		// triggers no check.
		if (mDestructsLeft.Remove(aObject))
			CheckDone();
	}

	private void CheckDone()
	{
		// The mBound test lets Complete run only once through CheckDone; <= 0 tolerates extra
		// SpawnOff calls.
		if (mBound && mSpawnsLeft <= 0 && mDestructsLeft.Count == 0)
			Complete();
	}

	public virtual void Complete()
	{
		mBound = false;
		// Only an EnemySpawn on this same object is told the wave is over.
		EnemySpawn spawn = (EnemySpawn)GetComponent(typeof(EnemySpawn));
		if (spawn)
			spawn.AWComplete();
	}

	public virtual void Prepare() {}
	public virtual void Update() {}
	public virtual void OnTriggerStay(Collider aObject) {}
	public virtual void OnTriggerExit(Collider aObject) {}
	public virtual void OnBecameVisible() {}
	public virtual void OnBecameInvisible() {}
	public virtual IEnumerator OnPaid() { yield break; }
	public virtual void Shoot(Vector3 aDir) {}
}
