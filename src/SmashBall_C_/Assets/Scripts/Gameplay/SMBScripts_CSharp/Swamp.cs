/*
 * Fixes the draw order of the swamp's materials and consumes what falls into it. A mini spider
 * hitting the swamp starts its Suicide coroutine, run on this behaviour. A Destructable-layer
 * object loses its collider, gets heavy drag and is destroyed after three seconds. Before that, a
 * rune keeper that is not an enemy drops its rune, and a Destruct plays a splash sound, notifies
 * its attack wave and is counted once in LevelStatistics.gDestructNum.
 */
using System;
using UnityEngine;

[Serializable]
public class Swamp : MonoBehaviour
{
	public GameObject mRoot;

	public GameObject mAdditive;

	public virtual void Awake()
	{
		if (mRoot && mRoot.renderer && mRoot.renderer.materials[0])
		{
			// Queue 2500 for the root and 3000 for the additive layer make the additive material
			// draw after the root.
			mRoot.renderer.materials[0].renderQueue = 2500;
		}
		if (mAdditive && mAdditive.renderer && mAdditive.renderer.materials[0])
		{
			mAdditive.renderer.materials[0].renderQueue = 3000;
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == Layer.LittleEnemy)
		{
			EnemyMiniSpider enemyMiniSpider = (EnemyMiniSpider)collision.gameObject.GetComponent(typeof(EnemyMiniSpider));
			if (enemyMiniSpider)
			{
				StartCoroutine(enemyMiniSpider.Suicide());
			}
		}
		// Everything below applies only to the Destructable layer; a mini spider on LittleEnemy
		// never reaches it.
		if (collision.gameObject.layer != Layer.Destructable)
		{
			return;
		}
		if (collision.gameObject && collision.gameObject.GetComponent(typeof(RuneKeeper)) && !collision.gameObject.GetComponent(typeof(EnemyBase)))
		{
			RuneKeeper runeKeeper = (RuneKeeper)collision.gameObject.GetComponent(typeof(RuneKeeper));
			if (runeKeeper && runeKeeper.IsRealRuneKeeper())
			{
				runeKeeper.LostRune();
			}
		}
		// Disabling the collider stops further contacts with the object, and the drag of 10 slows
		// its body during the three seconds before it is destroyed.
		collision.collider.enabled = false;
		if (collision.rigidbody)
		{
			collision.rigidbody.drag = 10f;
			collision.rigidbody.angularDrag = 10f;
		}
		if (!collision.gameObject)
		{
			return;
		}
		Destruct destruct = (Destruct)collision.gameObject.GetComponent(typeof(Destruct));
		if (destruct)
		{
			// The two splash sounds are picked with equal chance; the second plays at 0.6 volume,
			// and both get a random pitch from 1 to 1.3.
			if (UnityEngine.Random.value < 0.5f)
			{
				Audio.PlayVolumePitch("placs-0", 1f, 1f + UnityEngine.Random.value * 0.3f);
			}
			else
			{
				Audio.PlayVolumePitch("placs-1", 0.6f, 1f + UnityEngine.Random.value * 0.3f);
			}
			if (destruct.mAttackWave)
			{
				destruct.mAttackWave.ObjectDestructed(destruct);
			}
			// The mDestructed flag makes the statistic count each object once, even if it touches
			// the swamp again.
			if (!destruct.mDestructed)
			{
				destruct.mDestructed = true;
				LevelStatistics.gDestructNum++;
			}
		}
		UnityEngine.Object.Destroy(collision.gameObject, 3f);
	}

	public virtual void Main()
	{
	}
}
