/*
 * Damages Smashball every quarter second while it stays in this trigger and the owner lives, then
 * fades and destroys itself once its lifetime passes.
 */
using UnityEngine;

public class GolemLaserStay : MonoBehaviour
{
	public ParticleActivate mParticle;
	
	public float mLifeTimeLimit;
	float mLifeTimer;
	
	float mDamageTimer;
	
	public EnemyBase mOwner;
	
	void Update()
	{
		mLifeTimer += Time.deltaTime;
		
		// The active check makes this run once, because the particle is switched off right after.
		if(mLifeTimer > mLifeTimeLimit && mParticle.IsActive())
		{
			Destroy(gameObject, 1.5f);
			mParticle.Activate(false);
		}
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Primes the timer so the first stay tick hits at once.
		if(other.gameObject.layer == Layer.Soul)
			mDamageTimer = 0.25f;
	}
	
	void OnTriggerStay(Collider other)
	{
		if(!mOwner || mOwner.mHealth <= 0) return;
		
		if(other.gameObject.layer == Layer.Soul)
		{
			mDamageTimer += Time.deltaTime;
			
			if(mDamageTimer < 0.25f) return;
			else mDamageTimer = 0;
			
						
			// Deals 10 damage during the 1.5 s fade and 25 while the beam shows.
			if(!mParticle.IsActive())
				Smashball.The.Hit(10);
			else
				Smashball.The.Hit(25);
			
			Audio.PlayVolumePitch("mg_laserhurt", 0.6f + Random.value*0.5f, 0.9f + Random.value*0.5f );
		}
	}
}
