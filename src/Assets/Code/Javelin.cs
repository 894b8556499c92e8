/*
 * Moves a thrown projectile straight along a fixed direction and lets it stick in walls or hit the
 * Smashball. Fly sets the direction and starts motion, Update moves it and casts a ray ahead,
 * OnCollisionEnter deals damage and calls Impact, and a 5 second timer destroys it in all cases.
 */
using UnityEngine;

[System.Serializable]
public class Javelin : MonoBehaviour
{	
	/// <summary>
	/// States 1 and 2 move the object; only state 1 casts the ray, and 3 stops motion.
	/// </summary>
	public int mState = 0;
	public Vector3 mDir = Vector3.zero;
	public float mTimer = 0;
	public GameObject mEffect = null;
	public TrailRenderer mTrail = null;
	public GameObject mModel = null;
	public bool mAxe = false;
	// Use this for initialization
	public virtual void  Awake ()
	{
		mTimer = 0;
	}
	
	public virtual void  Update ()
	{
		mTimer += Time.deltaTime;
		if( mTimer > 5)
		{	
			Destroy(this.gameObject);
			
		}
		
		if(mState == 1  || mState == 2)
		{	
			
			// At 50 units per second and a 0.02 second frame, it moves 1 unit, inside the 2 unit
			// ray.
			transform.position += mDir*50*Time.deltaTime;
			
			if(mState == 1)
			{
				//ray has world but not destructable here.
				int wallMask = 0;
				// Layers 0, 15 and 17 are the only ones the ray can hit.
				wallMask |= (1 << 0);
				wallMask |= (1 << 15);
				wallMask |= (1 << 17);
				
				//but here we need all walls a floors together				
				RaycastHit hit = new RaycastHit();
				// The ray is cast only while Game.gOptimizer is even.
				if (Game.gOptimizer%2 == 0)
				if(Physics.Raycast(transform.position,mDir,out hit,2.0f,wallMask))
				{
					// Hits with these tags are ignored, so the projectile flies on.
					if(hit.collider.gameObject.tag != "destructable") 
					if(hit.collider.gameObject.tag != "push_energy") 
					if(hit.collider.gameObject.tag != "no_rupture") 				   
					{
						float vol = 0.4f;
						// Off screen the base volume is 0.32 rather than 0.4; up to 0.2 more is
						// added at random.
						if(mModel && mModel.renderer && !mModel.renderer.isVisible) vol *= 0.8f;
						Audio.PlayVolumePitch ("wall_hit", vol + Random.value*0.2f, 0.8f + Random.value*0.4f);
						Vector3 adjust = new Vector3();
						if(mAxe)
						{
							mModel.animation.Play("falba");
							// Pulls the axe back half a unit along the wall normal.
							adjust = hit.normal * 0.5f;
						}
						mState = 3;
						transform.position = (hit.point) + adjust;
														
						CameraMove.The.Shake(0.3f);
						// Turning the collider off means a stuck projectile raises no more
						// collisions.
						this.collider.enabled = false;
						if(mEffect) mEffect.particleEmitter.emit = false;
						if(mTrail) mTrail.enabled = false;
					}
				}
			}
		}
	}
	
	public virtual void  Fly ()
	{
		mState = 1;
		
		if(mAxe) mDir = this.transform.forward;
		else mDir = -this.transform.forward;
		// mDir is not normalized after y is cleared, so a tilted forward vector gives a lower
		// speed.
		mDir.y = 0;
		
		if(Smashball.The)
		{
			if(!Smashball.The.mPickedUp) mDir.y -= 0.2f;
		}
		// Turns the object so that its forward points against mDir.
		this.transform.LookAt(this.transform.position + (-1) * mDir);
	}
	
	public virtual void  OnCollisionEnter ( Collision collision )
	{
		if(collision.gameObject.layer == Layer.Soul)
		if(!Smashball.The.mThrow)
		{
			mState = 3;
			if(mAxe)Smashball.The.Hit(40);
			else Smashball.The.Hit(50);
			// The effect is placed 4 direction lengths ahead.
			Vector3 pos = this.transform.position + 4*mDir;
			Impact(pos);
			
		}
	}
	
	public virtual void  Impact ( Vector3 aPos )
	{
		GameObject add = (GameObject)Instantiate(Resources.Load("JavelinImpactEffect"));
		add.transform.position = aPos;
		// For mDir (0,0,1) the angle is 0 and the effect turns 270 degrees; for (1,0,0) it turns
		// 360.
		float rot = Mathf.Atan2(mDir.x,mDir.z) * 180.0f / Mathf.PI;
		add.transform.Rotate(0,rot+90+180,0);
		add.AddComponent(typeof(SelfPurge));
		if(mEffect) mEffect.particleEmitter.emit = false;
		if(mTrail) mTrail.enabled = false;
		Destroy(this.mModel);
		this.collider.enabled = false;
		this.gameObject.AddComponent(typeof(SelfPurge));
	}
	
	virtual public void Main()
	{
	}
	
}
