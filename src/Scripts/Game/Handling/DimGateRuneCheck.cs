/*
 * Opens the DimGate when the Soul-layer player stands in this trigger with enough collected runes.
 */
using System;
using UnityEngine;

[Serializable]
public class DimGateRuneCheck : MonoBehaviour
{
	public GameObject mGate;
	DimGate mDimGate;

	public void Start()
	{
		mDimGate = (DimGate)mGate.GetComponent(typeof(DimGate));
	}
	
	public virtual void OnTriggerStay(Collider collision)
	{
		if (Game.gOptimizer%10 != 0)
			return;
		
		if (collision.gameObject.layer == Layer.Soul) // Player
		if (Smashball.The)
		if (Game.The.GetCollectedRunesNum() >= mDimGate.mRunesNum)
		{
			mDimGate.mOpen = true;
			// 1.5 beats the 0.5 carve delay, so carving starts at once; disabling makes this run
			// once.
			mDimGate.mTimer = 1.5f;

			enabled = false;
			GetComponent<Collider>().enabled = false;
		}
	}
}
