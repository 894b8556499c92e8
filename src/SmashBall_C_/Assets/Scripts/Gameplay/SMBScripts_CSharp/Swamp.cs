using System;
using UnityEngine;

[Serializable]
public class Swamp : MonoBehaviour
{
	public GameObject mRoot;

	public GameObject mAdditive;

	public virtual void Awake()
	{
		if ((bool)(UnityEngine.Object)mRoot && (bool)(UnityEngine.Object)mRoot.renderer && (bool)(UnityEngine.Object)mRoot.renderer.materials[0])
		{
			mRoot.renderer.materials[0].renderQueue = 2500;
		}
		if ((bool)(UnityEngine.Object)mAdditive && (bool)(UnityEngine.Object)mAdditive.renderer && (bool)(UnityEngine.Object)mAdditive.renderer.materials[0])
		{
			mAdditive.renderer.materials[0].renderQueue = 3000;
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == Layer.LittleEnemy)
		{
			EnemyMiniSpider enemyMiniSpider = (EnemyMiniSpider)collision.gameObject.GetComponent(typeof(EnemyMiniSpider));
			if ((bool)(UnityEngine.Object)enemyMiniSpider)
			{
				StartCoroutine(enemyMiniSpider.Suicide());
			}
		}
		if (collision.gameObject.layer != Layer.Destructable)
		{
			return;
		}
		if ((bool)(UnityEngine.Object)collision.gameObject && (bool)(UnityEngine.Object)(RuneKeeper)collision.gameObject.GetComponent(typeof(RuneKeeper)) && !(bool)(UnityEngine.Object)(EnemyBase)collision.gameObject.GetComponent(typeof(EnemyBase)))
		{
			RuneKeeper runeKeeper = (RuneKeeper)collision.gameObject.GetComponent(typeof(RuneKeeper));
			if ((bool)(UnityEngine.Object)runeKeeper && runeKeeper.IsRealRuneKeeper())
			{
				runeKeeper.LostRune();
			}
		}
		collision.collider.enabled = false;
		if ((bool)(UnityEngine.Object)collision.rigidbody)
		{
			collision.rigidbody.drag = 10f;
			collision.rigidbody.angularDrag = 10f;
		}
		if (!collision.gameObject)
		{
			return;
		}
		Destruct destruct = (Destruct)collision.gameObject.GetComponent(typeof(Destruct));
		if ((bool)(UnityEngine.Object)destruct)
		{
			if (UnityEngine.Random.value < 0.5f)
			{
				Audio.PlayVolumePitch("placs-0", 1f, 1f + UnityEngine.Random.value * 0.3f);
			}
			else
			{
				Audio.PlayVolumePitch("placs-1", 0.6f, 1f + UnityEngine.Random.value * 0.3f);
			}
			if ((bool)(UnityEngine.Object)destruct.mAttackWave)
			{
				destruct.mAttackWave.ObjectDestructed(destruct);
			}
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
