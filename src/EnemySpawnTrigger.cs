/*
 * Passes trigger-stay contacts to the EnemySpawn that claimed it in Start. Without one, it
 * disables its collider and itself.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemySpawnTrigger : MonoBehaviour
{
	public EnemySpawn mSpawn;

	public virtual void OnTriggerStay(Collider aObject)
	{
		if (mSpawn)
		{
			mSpawn.OnTriggerStay(aObject);
			return;
		}
		Collider collider = (Collider)gameObject.GetComponent(typeof(Collider));
		if (collider)
		{
			collider.enabled = false;
		}
		enabled = false;
	}

	public virtual void Main()
	{
	}
}
