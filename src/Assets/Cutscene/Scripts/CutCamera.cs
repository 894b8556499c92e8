/*
 * Drives a cutscene camera's rotation once its Camera component is enabled; Awake switches it off,
 * and Update returns at once while it stays off. Each enabled frame keeps the "deathCam" clip
 * playing. It then applies one of three modes, in priority order: a decaying random shake started
 * by Shake, a per-axis sine sway around the start rotation, or LookAt toward mTarget or straight
 * ahead. Start sets mRoot and the sway's base angles.
 */
using UnityEngine;

public class CutCamera : MonoBehaviour {	
	public bool mDummySinMove = false;
	
	public GameObject mRoot;	
	
	private Vector3 mRotDefault;	
	/// <summary>
	/// Per-axis sway settings: amplitude in degrees and sine phase speed in radians per second; an
	/// axis with either value at zero is left alone.
	/// </summary>
	public Vector3 mRotSinAmp;	
	public Vector3 mRotSpeed;
	private Vector3 mRotSinTime;
	
	private bool mShake;
	private bool mSinShake;
	private int mShakeNum;
	private int mShakeNumLimit = 0;
	private float mShakeTime;
	private float mSinShakeAmp;	
	private float mShakeForce; 
	private Vector3 mShakeVector;	
	private Quaternion mSaveRot;
		
	private Vector3 mCamRotVec;
	private Camera mCamera;
	
  public float mGoBackTime = 1.5f;
  public GameObject mTarget;
  public Animation mAnimation;
  
	public void Awake() {    	
    	mCamera = (Camera)gameObject.GetComponent(typeof(Camera));
    	mCamera.enabled = false;
  }
	
	public void Start() {
		mRoot = gameObject;		
			
		mRotDefault = mRoot.transform.rotation.eulerAngles;

	}	
  
	public void Update() {
	   
	  if(!mCamera.enabled) return;
	  
    // Replaying the clip whenever it stops makes "deathCam" loop for as long as the camera stays
    // enabled.
    if(mAnimation && mAnimation["deathCam"] && !mAnimation["deathCam"].enabled) mAnimation.Play("deathCam");    
    
    
		if(mShake) {
			mShakeTime += Time.deltaTime;
			float fadeInOut = Mathf.Lerp(0, 1.0f, mShakeTime/0.08f);
			
			if(mShakeTime > 0.08f) {
				mShakeTime = 0;
				mShakeNum++;				
				
				if(mShakeNum >= mShakeNumLimit) {
					mShakeNum = 0;
					mShake = false;
					mShakeVector = Vector3.zero;
				} else { 
					float mShakeAmp1 = mShakeForce;
					float x = Random.Range(-mShakeAmp1, mShakeAmp1);
					float y = Random.Range(-mShakeAmp1, mShakeAmp1);
					float z = Random.Range(-mShakeAmp1, mShakeAmp1);
	
					mShakeVector.x = x;
					mShakeVector.y = y;
					mShakeVector.z = z;
				
									
					float i = mShakeNum;
					float ii = i/mShakeNumLimit;				
					// Shrinks the offsets as steps pass: with a limit of 10, step 1 gives Lerp(1,
					// 0.1, 0.1) = 0.91, so offsets reach at most 0.273 times the force.
					float iii = Mathf.Lerp(1.0f, 0.1f, ii);
					mShakeVector = mShakeVector * (iii * 0.3f);
					
				}
			}
			Vector3 shake = mShakeVector * fadeInOut;


			// Adds the offset to the raw quaternion x, y, z of the rotation saved by Shake and
			// keeps the current w; on the last step the vector is zero, which puts back the saved
			// components.
			float xx = mSaveRot.x+shake.x;
			Quaternion rotquat = mRoot.transform.rotation;
			rotquat.x = xx;
			mRoot.transform.rotation =  rotquat;
			
			float y2 = mSaveRot.y+shake.y;
			Quaternion rotquat2 = mRoot.transform.rotation;
			rotquat2.y = y2;
			mRoot.transform.rotation =  rotquat2;
			
			float z2 = mSaveRot.z+shake.z;
			Quaternion rotquat3 = mRoot.transform.rotation;
			rotquat3.z = z2;
			mRoot.transform.rotation =  rotquat3;
			
			
		} else if(mDummySinMove) {
			
			if(mRotSpeed.x != 0 && mRotSinAmp.x != 0) {
				mRotSinTime.x = mRotSinTime.x+mRotSpeed.x*Time.deltaTime;
				
				float value = Mathf.Sin(mRotSinTime.x);		
				
				float v1 = mRotDefault.x + (value*mRotSinAmp.x);
				
				Quaternion rotquat = mRoot.transform.rotation;
				Vector3 euler = rotquat.eulerAngles;
				euler.x = v1;
				rotquat.eulerAngles = euler;
				mRoot.transform.rotation =  rotquat;
			}
			
			if(mRotSpeed.y != 0 && mRotSinAmp.y != 0) {
				mRotSinTime.y = mRotSinTime.y+mRotSpeed.y*Time.deltaTime;

				float value = Mathf.Sin(mRotSinTime.y);		
				
				float v2 = mRotDefault.y + (value*mRotSinAmp.y);	
					
				Quaternion rotquat2 = mRoot.transform.rotation;
				Vector3 euler2 = rotquat2.eulerAngles;
				euler2.y = v2;
				rotquat2.eulerAngles = euler2;
				mRoot.transform.rotation =  rotquat2;
			}			
			
			if(mRotSpeed.z != 0 && mRotSinAmp.z != 0) {
				mRotSinTime.z = mRotSinTime.z+mRotSpeed.z*Time.deltaTime;
				
				float value = Mathf.Sin(mRotSinTime.z);		
				
				float v3 = mRotDefault.z + (value*mRotSinAmp.z);
				
				
				Quaternion rotquat3 = mRoot.transform.rotation;
				Vector3 euler3 = rotquat3.eulerAngles;
				euler3.z = v3;
				rotquat3.eulerAngles = euler3;
				mRoot.transform.rotation =  rotquat3;				
			}
	
		} else if(mTarget) transform.LookAt(mTarget.transform.position);
    else transform.LookAt(transform.position + transform.forward);
	}
	
	//--------------------------------
   public void Shake(float aTime, float aForce) {
   		if(mSinShake) return;
   		
   		mSaveRot = mRoot.transform.rotation;		
		// Counts 0.08 s steps, e.g. 0.5 s gives 6; below 0.08 s the limit is 0 and the first
		// Update ends the shake.
		mShakeNumLimit = (int)(aTime/0.08f);
		mShakeNum = 0;
		// Starting above 0.08 makes the next Update pick the first random offset at once. mRoot
		// must already be set, as Start does.
		mShakeTime = 1.0f;
		mShake = true;
		mShakeForce = aForce;    
   }
}
