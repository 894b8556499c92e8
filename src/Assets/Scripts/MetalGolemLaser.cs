/*
 * A golem's laser beam, cast along transform.up, that burns the ground and damages the Soul layer.
 * Update keeps the beam on while the ball is within 40 units and ground lies within 30. It turns
 * the beam off when the ball or the owner is dead, or while the owner is in FIGHT. Trigger
 * contacts call Hurt, which is limited by a cooldown.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
[RequireComponent(typeof(Collider))]
public class MetalGolemLaser : MonoBehaviour 
{
	public float mDamage = 25;
	public float mHitAvatarTime = 0.5f; 
	public EnemyBase mOwner;
	public Transform mEndPoint;
	public ParticleActivate mStartEffect;
	public ParticleActivate mEndEffect;
	public LineRenderer mLine;
	/// <summary>
	/// After each switch, non-forced Laser calls are ignored for 2.5 s.
	/// </summary>
	float mOnOffTime;
	/// <summary>
	/// Hit cooldown, set to mHitAvatarTime after each hit.
	/// </summary>
	float mTimer;
	/// <summary>
	/// Spacing between burn marks on the ground.
	/// </summary>
	float mStayTimer;
	public GameObject mStayEffectPrefab;
	public virtual void Start () 
	{
		mLine = (LineRenderer)gameObject.GetComponent(typeof(LineRenderer));	
		// Forced off at start so the line, effects and collider begin in step.
		Laser(false,true);
		mStayTimer = 0;
	}
	
	public virtual void Laser(bool aOn)
	{
		Laser(aOn,false);
	}
	
	public virtual void Laser(bool aOn, bool aForce)
	{
		if(mOnOffTime > 0 && !aForce) return;
		bool wason = mLine.enabled;
		mLine.enabled = aOn;
		mEndEffect.Activate(aOn);
		collider.enabled = aOn;
		mStartEffect.Activate(aOn);		
		mOnOffTime = 2.5f;
		
		// Sounds play only on a real change: on when it was off, off when it was on.
		if(aOn == true && wason == false)
			Audio.PlayVolumePitch("mg_laser_on",0.7f,0.7f+Random.value*0.4f);	
		if(aOn == false)
			if(wason == true)
				Audio.PlayVolumePitch("mg_laser_off",0.7f,0.7f+Random.value*0.4f);					
				
	}
	
	public virtual void Update () 
	{
		if(mOnOffTime > 0)
			mOnOffTime -= Time.deltaTime;
		if(mTimer > 0)
			mTimer -= Time.deltaTime;
		
		if(Smashball.The == null || Smashball.mHealth <= 0) { 
			if(mLine.enabled == true) Laser(false,true);
			return;
		}
		
		if(mOwner && mOwner.mState == EnemyState.FIGHT)
		{
			if(mLine.enabled == true) Laser(false);
			return;
		}
	
		// A missing or dead owner turns the beam off for good by disabling this component.
		if(!mOwner || mOwner.mHealth <= 0) {
			Laser(false,true);
			enabled = false;
			return;
		}
		if((Smashball.mRingPos - transform.position).magnitude > 40.0f)
		{  
			if(mLine.enabled == true) Laser(false,true);
		}
		else 
		{
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(transform.position,transform.up,out hit,30.0f,Layer.GroundMask))
			{
				// A new beam is not lit while the owner's rigidbody is kinematic; the end point is
				// lifted 0.2 above the ground.
				if(!mLine.enabled && !mOwner.rigidbody.isKinematic) Laser(true);
				Vector3 pos = hit.point;								
				pos.y += 0.2f;				
				mEndPoint.position = pos;
				mStayTimer -= Time.deltaTime;
				// While lit, a burn mark is left at most every 0.6 s.
				if(mStayTimer < 0 && mLine.enabled == true)
				{
					BurnStay(hit.point);
					mStayTimer = 0.6f;
				}
			}
			else 
				if(mLine.enabled == true) Laser(false);
		}
	}
	
	public virtual void Hurt(Collider other) {
		// Each Soul hit deals mDamage to the ball, then blocks further hits for mHitAvatarTime,
		// default 0.5 s.
		if(mTimer > 0) return;
	
		if(other.gameObject.layer == Layer.Soul)
		{
			mTimer = mHitAvatarTime;
			Smashball.The.Hit((int)mDamage);	
			Audio.PlayVolumePitch("mg_laserhurt",5+Random.value*0.5f,0.9f+Random.value*0.5f);
		}		
	}
	
	public virtual void OnTriggerEnter(Collider other) 
	{
		Hurt(other);
	}
	
	public virtual void OnTriggerStay(Collider other) 
	{
		Hurt(other);
	}
	
	public virtual void BurnStay(Vector3 aPos)
	{
		aPos.y+= 0.2f;		
		GameObject stay = (GameObject)Instantiate(mStayEffectPrefab);
		stay.transform.position = aPos;
		GolemLaserStay s = 	(GolemLaserStay)stay.GetComponent(typeof(GolemLaserStay));
		
		if(s) s.mOwner = mOwner;
	}	
}
