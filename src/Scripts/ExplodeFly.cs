/*
 * Flings an object along a spinning arc after an explosion and then hides or destroys it. An
 * Explode overload picks the launch velocity, spin, optional random scale and floor height, and
 * sets mState to 1. Update then applies gravity, moves and rotates the object, and handles up to
 * three ground bounces. After 2.2 seconds it either destroys the object or, for shrapnel, hides
 * and disables it so a later Explode can show it again. mTr is set in Awake, so Explode needs
 * Awake to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ExplodeFly : MonoBehaviour
{
	public bool mBouncing;

	public bool mShrapnel;

	public float mShrapnelAddScale;

	public bool mShrapnelScaleChange;

	public Vector3 mJumpVec;

	public int mState;

	public float mTimer;

	public float mGroundY;

	public Vector3 mRot;

	public int mBounceNum;

	public Transform mTr;

	public int mSound;

	public ExplodeFly()
	{
		mShrapnelScaleChange = true;
	}

	public virtual void Awake()
	{
		mTr = gameObject.transform;
	}

	public virtual System.Collections.IEnumerator Start()
	{
		// A shrapnel piece hides itself and stops updating 0.2 s after starting. It stays that way
		// until Explode turns the renderer and the component back on.
		if (mShrapnel)
		{
			yield return new WaitForSeconds(0.2f);
			
			enabled = false;
			gameObject.renderer.enabled = false;
		}
	}

	public virtual void Explode(float aMagnitude)
	{
		// Values of 0.8 or more send the piece toward the camera, so about one random call in five
		// does this.
		Explode(aMagnitude, UnityEngine.Random.value);
	}

	public virtual void Explode(float aMagnitude, float aToCameraRandom)
	{
		Vector2 circle = default(Vector2);
		Vector3 jumpDir = default(Vector3);
		
		// The piece is aimed at the camera with a speed of 2.5 plus 0.8 of lift, and both are
		// scaled by aMagnitude.
		if (aToCameraRandom >= 0.8f)
		{
			
			jumpDir = CameraMove.gMain.transform.position - gameObject.transform.position;
			
			jumpDir = CameraMove.The.mCameraTr.position - gameObject.transform.position;
			
			jumpDir = jumpDir.normalized * 2.5f;
			jumpDir.y += 0.8f;
		}
		else
		{
			// The horizontal direction comes from the unit disk and the upward part is fixed. For
			// example, circle (0.5, 0) with magnitude 10 gives mJumpVec (5, 12, 0).
			circle = UnityEngine.Random.insideUnitCircle;
			jumpDir.x = circle.x;
			jumpDir.y = 1.2f;
			jumpDir.z = circle.y;
		}
		mJumpVec = jumpDir * aMagnitude;
		mTimer = 0;
		mState = 1;
		// Spin is in degrees per second after the ×60 below: x is 480–1080, y is 480–1200 and z is
		// 300.
		mRot.x = 8f + UnityEngine.Random.value * 10f;
		mRot.y = 8f + UnityEngine.Random.value * 12f;
		mRot.z = 5f;
		mRot *= 60f;
		// Each axis gets its own random scale between 0.5 and 1.5, replacing the previous scale.
		if (mShrapnel && mShrapnelScaleChange)
		{
			Vector3 scale = mTr.localScale;
			scale.x = UnityEngine.Random.value + 0.5f;
			mTr.localScale = scale;
			Vector3 scale2 = mTr.localScale;
			scale2.y = UnityEngine.Random.value + 0.5f;
			mTr.localScale = scale2;
			Vector3 scale3 = mTr.localScale;
			scale3.z = UnityEngine.Random.value + 0.5f;
			mTr.localScale = scale3;
		}
		// A fixed amount is added to every axis, on top of any random scale chosen above.
		if (mShrapnelAddScale != 0)
		{
			Vector3 scale4 = mTr.localScale;
			scale4.x = mTr.localScale.x + mShrapnelAddScale;
			mTr.localScale = scale4;
			Vector3 scale5 = mTr.localScale;
			scale5.y = mTr.localScale.y + mShrapnelAddScale;
			mTr.localScale = scale5;
			Vector3 scale6 = mTr.localScale;
			scale6.z = mTr.localScale.z + mShrapnelAddScale;
			mTr.localScale = scale6;
		}
		mBounceNum = 0;
		if (mShrapnel)
		{
			gameObject.renderer.enabled = true;
			enabled = true;
		}
		if (mBouncing)
		{
			RaycastHit raycastHit = default(RaycastHit);
			// The floor sits 1 unit above ground found within 10 units below. If no ground is
			// found, the current height becomes the floor, so the first descent at once counts as
			// a landing.
			if (Physics.Raycast(mTr.position, Vector3.down, out raycastHit, 10f, Layer.GroundMask))
			{
				mGroundY = raycastHit.point.y + 1f;
			}
			else
			{
				mGroundY = mTr.position.y;
			}
		}
	}

	public virtual void Explode(Vector3 aDir, float aMagnitude)
	{
		Vector3 jumpDir = aDir;
		// This overload uses a strict > 0.8 test.
		if (UnityEngine.Random.value > 0.8f)
		{
			jumpDir = CameraMove.gMain.transform.position - gameObject.transform.position;
			
			jumpDir = CameraMove.The.mCameraTr.position - gameObject.transform.position;
			
			jumpDir = jumpDir.normalized * 2.5f;
			jumpDir.y += 0.8f;
		}
		else
		{
			// aDir keeps its horizontal part and gets 0.8 lift before normalising. For example,
			// (1, 0, 0) becomes about (0.78, 0.62, 0) before scaling.
			jumpDir.y = 0.8f;
			jumpDir.Normalize();
		}
		mJumpVec = jumpDir * aMagnitude;
		mTimer = 0;
		mState = 1;
		// No x spin here, so the piece only tumbles around y and z.
		mRot.x = 0;
		mRot.y = 8f + UnityEngine.Random.value * 12f;
		mRot.z = 5f;
		mRot *= 60f;
		if (mShrapnel && mShrapnelScaleChange)
		{
			Vector3 scale = mTr.localScale;
			scale.x = UnityEngine.Random.value + 0.5f;
			mTr.localScale = scale;
			Vector3 scale2 = mTr.localScale;
			scale2.y = UnityEngine.Random.value + 0.5f;
			mTr.localScale = scale2;
			Vector3 scale3 = mTr.localScale;
			scale3.z = UnityEngine.Random.value + 0.5f;
			mTr.localScale = scale3;
		}
		if (mShrapnelAddScale != 0)
		{
			Vector3 scale4 = mTr.localScale;
			scale4.x = mTr.localScale.x + mShrapnelAddScale;
			mTr.localScale = scale4;
			Vector3 scale5 = mTr.localScale;
			scale5.y = mTr.localScale.y + mShrapnelAddScale;
			mTr.localScale = scale5;
			Vector3 scale6 = mTr.localScale;
			scale6.z = mTr.localScale.z + mShrapnelAddScale;
			mTr.localScale = scale6;
		}
		mBounceNum = 0;
		if (mShrapnel)
		{
			gameObject.renderer.enabled = true;
			enabled = true;
		}
		if (mBouncing)
		{
			RaycastHit raycastHit = default(RaycastHit);
			if (Physics.Raycast(mTr.position, Vector3.down, out raycastHit, 10f, Layer.GroundMask))
			{
				mGroundY = raycastHit.point.y + 1f;
			}
			else
			{
				mGroundY = mTr.position.y;
			}
		}
	}

	public virtual void Update()
	{
		// While paused, motion and the 2.2 s timer both stop.
		if (Time.timeScale == 0)
		{
			return;
		}
		if (mState == 1)
		{
			// Gravity of 70 units/s² is applied to the velocity before the position moves.
			mJumpVec.y -= 70f * Time.deltaTime;
			mTr.position += mJumpVec * Time.deltaTime;
			mTr.Rotate(mRot * Time.deltaTime);
			// A bounce needs ground within 6 units below a point 2 units above the piece. If none
			// is found, mBounceNum becomes 3 and the piece falls freely from then on.
			if (mBouncing && mBounceNum < 3)
			{
				if (mTr.position.y < mGroundY)
				{
					Vector3 position = mTr.position;
					position.y += 2f;
					if (Physics.Raycast(position, Vector3.down, 6f, Layer.GroundMask))
					{
						float volume = default(float);
						// Sound plays only on the first two bounces and only while visible, and
						// the second bounce is at half volume. mSound 1 uses a sword clip; 2 and 3
						// use the same helmet clip at different volume and pitch.
						if (mSound == 1 && mBounceNum < 2 && gameObject.renderer.isVisible)
						{
							volume = 0.5f;
							if (mBounceNum == 1)
							{
								volume *= 0.5f;
							}
							Audio.PlayVolumePitch("sword_fall_" + UnityEngine.Random.Range(0, 2), volume, 0.8f + UnityEngine.Random.value * 0.25f);
						}
						if (mSound == 2 && mBounceNum < 2 && gameObject.renderer.isVisible)
						{
							volume = 0.4f;
							if (mBounceNum == 1)
							{
								volume *= 0.5f;
							}
							Audio.PlayVolumePitch("helmet_fall", volume, 1.2f + UnityEngine.Random.value * 0.25f);
						}
						if (mSound == 3 && mBounceNum < 2 && gameObject.renderer.isVisible)
						{
							volume = 0.45f;
							if (mBounceNum == 1)
							{
								volume *= 0.5f;
							}
							Audio.PlayVolumePitch("helmet_fall", volume, 0.8f + UnityEngine.Random.value * 0.25f);
						}
						// Each bounce keeps 80% of the spin and speed and flips the vertical
						// velocity. For example, y = −20 becomes 16.
						mRot *= 0.8f;
						mJumpVec *= 0.8f;
						mJumpVec.y *= -1;
						mBounceNum++;
					}
					else
					{
						mBounceNum = 3;
					}
				}
			}
			mTimer += Time.deltaTime;
			// Shrapnel is reset and hidden for reuse; any other object is destroyed.
			if (mTimer > 2.2f)
			{
				if (mShrapnel)
				{
					mTimer = 0;
					mState = 0;
					gameObject.renderer.enabled = false;
					enabled = false;
				}
				else
				{
					UnityEngine.Object.Destroy(gameObject);
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
