/*
 * Blends the camera from its transform at the moment InitAndGo runs toward the target object's
 * transform over mLerpTime seconds, and callers read GetCamPos and GetCamRot for the blended pose.
 */
using UnityEngine;

[System.Serializable]
public class CamContoller : MonoBehaviour
{
	public float mLerpTime;
	
	public GameObject mCamera;
	
	public int mType;
	
	// Status
	// 0 : Waiting, 1 : Lerping, 2 : Waiting after lerp
	public int mState;
	
	private float mTime;
	private Quaternion mStartCamRot;
	private Vector3 mStartCamPos;
	public CamContoller ()
	{
	}
	
	public virtual void  Start ()
	{
		mState = 0;
		if (!mCamera)
			mCamera = gameObject;
	}
	
	public virtual void  InitAndGo ()
	{
		mStartCamPos = CameraMove.The.mCameraTr.position;
		mStartCamRot = CameraMove.The.mCameraTr.rotation;
		
		mState = 1;
		// GetLerpValue divides by mLerpTime, so mLerpTime must be nonzero; for example, 0.5 s into
		// a 2 s lerp gives 0.25.
		mTime = 0;
		
		CameraMove.The.SetClearWithFog ();
	}
	
	public virtual void  Update ()
	{
		if (mState == 1) {
			mTime += Time.deltaTime;
			if (mTime > mLerpTime) {
				// Clamped so the blend ends exactly at 1 and holds there in state 2.
				mTime = mLerpTime;
				mState = 2;
				if (!Smashball.gGateExit)
					CameraMove.The.ResetClearMode ();
			}
		}
	}
	
	public virtual float GetLerpValue ()
	{
		return mTime / mLerpTime;
	}
	
	public virtual Vector3 GetCamPos ()
	{
		return Vector3.Lerp (mStartCamPos, mCamera.transform.position, GetLerpValue ());
	}
	
	public virtual Quaternion GetCamRot ()
	{
		return Quaternion.Lerp (mStartCamRot, mCamera.transform.rotation, GetLerpValue ());
	}
}
