// Arena rest place: a trigger volume; an enemy inside it has mArenaRestArea set and walks along its forward.
using UnityEngine;

[System.Serializable]
public class ArenaRestPlace : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider aOther)
	{
		// Colliders without EnemyBase are ignored.
		EnemyBase enemy = (EnemyBase)aOther.gameObject.GetComponent(typeof(EnemyBase));
		if (enemy)
			enemy.mArenaRestArea = this;
	}

	public virtual void OnTriggerExit(Collider aOther)
	{
		EnemyBase enemy = (EnemyBase)aOther.gameObject.GetComponent(typeof(EnemyBase));
		// Only the volume that set the reference clears it, so leaving one of two overlapping
		// volumes keeps the other.
		if (enemy && enemy.mArenaRestArea == this)
			enemy.mArenaRestArea = null;
	}
}
