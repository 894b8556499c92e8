/*
 * An energy barrier; Complete removes its wall objects, stops its particles, plays a break sound,
 * drops its collider and adds SelfPurge.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EnergyWall : AttackWaveBond
{
	public List<GameObject> mWallObjects;
	public List<ParticleEmitter> mEffects;
	
	[NonSerialized]
	public static AudioSource mSound;	
	
	public EnergyWall()
	{
		mWallObjects = new List<GameObject>();
		mEffects = new List<ParticleEmitter>();
	}
	
	public override void Start ()
	{
		base.Start();
	}
	
	public override void Complete ()
	{
		base.Complete ();
		
		int i=0;
		for(i=0;i<mWallObjects.Count;i++) Destroy(mWallObjects[i]);
		for(i=0;i<mEffects.Count;i++) mEffects[i].emit = false;
		// Static, so the break sound plays only while no shared source is stored.
		if(mSound == null) mSound = Audio.Play("laser gate destroy 02");
		gameObject.collider.enabled = false;				
		gameObject.AddComponent(typeof(SelfPurge)); 
	}
	
}
