/*
 * Destroys its own GameObject once it has nothing left to show. Start decides the mode: with no
 * ParticleSystem among its direct children, the object goes once it has no children; otherwise it
 * goes once none of those systems is alive. Update only checks on ticks where Game.gOptimizer is a
 * multiple of mPerFrame, or of 8 in the particle mode.
 */
using UnityEngine;

[System.Serializable]
/// <summary>
/// Class for GranParticles
/// </summary>
public class SelfPurge : MonoBehaviour
{
	public bool mShuriken;
	public bool mEverything;
	public int mPerFrame = 3;

	public virtual void Start ()
	{
		if (!mShuriken)
		{
			foreach (Transform t in gameObject.transform)
			{
				if (t.gameObject.GetComponent(typeof(ParticleSystem)))
				{
					mShuriken = true;
					break;
				}
			}
		}
	}

	public virtual void Update ()
	{
		if (!mShuriken)
		{
			if (Game.gOptimizer % mPerFrame == 0 && transform.childCount == 0)
				GameObject.Destroy(gameObject);
		}
		else if (Game.gOptimizer % 8 == 0)
		{
			int aCount = 0;
			foreach (Transform t in gameObject.transform)
			{
				if (t.gameObject.GetComponent(typeof(ParticleSystem)))
				{
					if (((ParticleSystem) t.gameObject.GetComponent(typeof(ParticleSystem))).IsAlive())
						return;
					else
						aCount++;
				}
				else if (mEverything)
				{
					aCount++;
				}
				else
				{
					// A child without a particle system, when mEverything is off, stops the count
					// short, so childCount cannot match aCount and the object is kept.
					break;
				}
			}

			if (transform.childCount == aCount)
				GameObject.Destroy(gameObject);
		}
	}
}
