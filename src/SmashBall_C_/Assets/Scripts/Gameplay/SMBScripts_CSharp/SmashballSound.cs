/*
 * Calls PlayRotSound on the Smashball singleton each time a Ball-layer object enters this trigger,
 * and does nothing when no Smashball exists.
 */
using System;
using UnityEngine;

[Serializable]
public class SmashballSound : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider aObject)
	{
		if (aObject.gameObject.layer == Layer.Ball)
		{
			Smashball smashball = Smashball.The;
			if (smashball)
			{
				smashball.PlayRotSound();
			}
		}
	}

	public virtual void Main()
	{
	}
}
