using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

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
		if (mShrapnel)
		{
			yield return new WaitForSeconds(0.2f);
			
			enabled = false;
			gameObject.renderer.enabled = false;
		}
	}

	public virtual void Explode(float aMagnitude)
	{
		Explode(aMagnitude, UnityEngine.Random.value);
	}

	public virtual void Explode(float aMagnitude, float aToCameraRandom)
	{
		Vector2 vector = default(Vector2);
		Vector3 vector2 = default(Vector3);
		
		if (aToCameraRandom >= 0.8f)
		{
			
			vector2 = CameraMove.gMain.transform.position - gameObject.transform.position;
			
			vector2 = CameraMove.The.mCameraTr.position - gameObject.transform.position;
			
			vector2 = vector2.normalized * 2.5f;
			vector2.y += 0.8f;
		}
		else
		{
			vector = UnityEngine.Random.insideUnitCircle;
			vector2.x = vector.x;
			vector2.y = 1.2f;
			vector2.z = vector.y;
		}
		mJumpVec = vector2 * aMagnitude;
		mTimer = 0;
		mState = 1;
		mRot.x = 8f + UnityEngine.Random.value * 10f;
		mRot.y = 8f + UnityEngine.Random.value * 12f;
		mRot.z = 5f;
		mRot *= 60f;
		if (mShrapnel && mShrapnelScaleChange)
		{
			float num = UnityEngine.Random.value + 0.5f;
			Vector3 scale = mTr.localScale;
			scale.x = num;
			mTr.localScale = scale;
			float num2 = UnityEngine.Random.value + 0.5f;
			Vector3 scale2 = mTr.localScale;
			scale2.y = num2;
			mTr.localScale = scale2;
			float num3 = UnityEngine.Random.value + 0.5f;
			Vector3 scale3 = mTr.localScale;
			scale3.z = num3;
			mTr.localScale = scale3;
		}
		if (mShrapnelAddScale != 0)
		{
			float num4 = mTr.localScale.x + mShrapnelAddScale;
			Vector3 scale4 = mTr.localScale;
			scale4.x = num4;
			mTr.localScale = scale4;
			float num5 = mTr.localScale.y + mShrapnelAddScale;
			Vector3 scale5 = mTr.localScale;
			scale5.y = num5;
			mTr.localScale = scale5;
			float num6 = mTr.localScale.z + mShrapnelAddScale;
			Vector3 scale6 = mTr.localScale;
			scale6.z = num6;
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

	public virtual void Explode(Vector3 aDir, float aMagnitude)
	{
		Vector3 vector = aDir;
		if (UnityEngine.Random.value > 0.8f)
		{
			vector = CameraMove.gMain.transform.position - gameObject.transform.position;
			
			vector = CameraMove.The.mCameraTr.position - gameObject.transform.position;
			
			vector = vector.normalized * 2.5f;
			vector.y += 0.8f;
		}
		else
		{
			vector.y = 0.8f;
			vector.Normalize();
		}
		mJumpVec = vector * aMagnitude;
		mTimer = 0;
		mState = 1;
		mRot.x = 0;
		mRot.y = 8f + UnityEngine.Random.value * 12f;
		mRot.z = 5f;
		mRot *= 60f;
		if (mShrapnel && mShrapnelScaleChange)
		{
			float num = UnityEngine.Random.value + 0.5f;
			Vector3 scale = mTr.localScale;
			scale.x = num;
			mTr.localScale = scale;
			float num2 = UnityEngine.Random.value + 0.5f;
			Vector3 scale2 = mTr.localScale;
			scale2.y = num2;
			mTr.localScale = scale2;
			float num3 = UnityEngine.Random.value + 0.5f;
			Vector3 scale3 = mTr.localScale;
			scale3.z = num3;
			mTr.localScale = scale3;
		}
		if (mShrapnelAddScale != 0)
		{
			float num4 = mTr.localScale.x + mShrapnelAddScale;
			Vector3 scale4 = mTr.localScale;
			scale4.x = num4;
			mTr.localScale = scale4;
			float num5 = mTr.localScale.y + mShrapnelAddScale;
			Vector3 scale5 = mTr.localScale;
			scale5.y = num5;
			mTr.localScale = scale5;
			float num6 = mTr.localScale.z + mShrapnelAddScale;
			Vector3 scale6 = mTr.localScale;
			scale6.z = num6;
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
		if (Time.timeScale == 0)
		{
			return;
		}
		if (mState == 1)
		{
			mJumpVec.y -= 70f * Time.deltaTime;
			mTr.position += mJumpVec * Time.deltaTime;
			mTr.Rotate(mRot * Time.deltaTime);
			if (mBouncing && mBounceNum < 3)
			{
				if (mTr.position.y < mGroundY)
				{
					Vector3 position = mTr.position;
					position.y += 2f;
					if (Physics.Raycast(position, Vector3.down, 6f, Layer.GroundMask))
					{
						float aVolume = default(float);
						if (mSound == 1 && mBounceNum < 2 && gameObject.renderer.isVisible)
						{
							aVolume = 0.5f;
							if (mBounceNum == 1)
							{
								aVolume *= 0.5f;
							}
							Audio.PlayVolumePitch("sword_fall_" + UnityEngine.Random.Range(0, 2), aVolume, 0.8f + UnityEngine.Random.value * 0.25f);
						}
						if (mSound == 2 && mBounceNum < 2 && gameObject.renderer.isVisible)
						{
							aVolume = 0.4f;
							if (mBounceNum == 1)
							{
								aVolume *= 0.5f;
							}
							Audio.PlayVolumePitch("helmet_fall", aVolume, 1.2f + UnityEngine.Random.value * 0.25f);
						}
						if (mSound == 3 && mBounceNum < 2 && gameObject.renderer.isVisible)
						{
							aVolume = 0.45f;
							if (mBounceNum == 1)
							{
								aVolume *= 0.5f;
							}
							Audio.PlayVolumePitch("helmet_fall", aVolume, 0.8f + UnityEngine.Random.value * 0.25f);
						}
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
