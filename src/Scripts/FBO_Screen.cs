/*
 * Renders the main camera into an off-screen texture shown on this object's material, and drives
 * that material's ripple and _BW shader values. Awake publishes the instance in The, builds a
 * screen-sized render texture and assigns it, resets the shader values, and widens the object to
 * the screen aspect. Each frame, Update keeps a steady ripple on the Smashball helper while its
 * gear is at maximum. Otherwise it lets the amplitude left by Explode decay and fades the value
 * set by SetHurtModifyer.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FBO_Screen : MonoBehaviour
{
	public RenderTexture mFBO;

	public float mTime;

	public float mAmp;

	public GameObject BA;

	public GameObject JF;

	public Camera mCamera;

	[System.NonSerialized]
	public static FBO_Screen The;
	
	public float mHurtModifyer;

	[System.NonSerialized]
	public static Vector2 gResolution;

	public FBO_Screen()
	{
	}

	public virtual void Awake()
	{
		The = this;
		gResolution.x = Screen.width;
		gResolution.y = Screen.height;
		// This is a 32-bit colour texture with a 16-bit depth buffer, sized from the screen when
		// Awake runs.
		mFBO = new RenderTexture((int)gResolution.x, (int)gResolution.y, 16, RenderTextureFormat.ARGB32);
		if (CameraMove.gMain)
		{
			Debug.Log("set render texture");
			CameraMove.gMain.targetTexture = mFBO;
			renderer.material.mainTexture = CameraMove.gMain.targetTexture;
		}
		mAmp = 0;
		mTime = 0;
		// The centre starts at (−2, −2), outside the −1..1 range the Explode methods produce.
		renderer.material.SetVector("_RippleCenter", new Vector4((float)(-2), (float)(-2), (float)0, (float)0));
		renderer.material.SetFloat("_RippleTime", (float)0);
		renderer.material.SetFloat("_Amp", (float)0);
		// Width is depth × screen aspect. For example, z = 10 on 1920×1080 gives x ≈ 17.78.
		float lScaleX = transform.localScale.z / (float)Screen.height * (float)Screen.width;
		Vector3 localScale = transform.localScale;
		localScale.x = lScaleX;
		transform.localScale = localScale;
	}

	public virtual void OnDestroy()
	{
		Destroy(mFBO);
	}

	public virtual void Update()
	{
		// The camera is switched back on once no level is loading.
		if (!Application.isLoadingLevel && mCamera.enabled != true)
		{
			mCamera.enabled = true;
		}
		if (Smashball.The && Smashball.The.mGear == Smashball.The.mMaxGear)
		{
			mAmp = 0.008f;
			mTime += Time.deltaTime;
			renderer.material.SetFloat("_RippleTime", mTime * 8f);
			renderer.material.SetFloat("_Amp", mAmp);
			Vector3 lCenter = GetRippleCenter(Smashball.The.mObjectHelperTr.position);
			renderer.material.SetVector("_RippleCenter", new Vector4(lCenter.x, lCenter.y, (float)0, (float)0));
		}
		else
		{
			if (mAmp > 0)
			{
				// Amplitude drops by 0.1 per second. Explode(Vector3)'s 0.05 lasts 0.5 s and the
				// 0.06 from Explode(float, float) lasts 0.6 s.
				mAmp -= Time.deltaTime * 0.1f;
				mTime += Time.deltaTime;
				renderer.material.SetFloat("_RippleTime", mTime * 5f);
				renderer.material.SetFloat("_Amp", mAmp);
			}
			else
			{
				mAmp = 0;
				mTime = 0;
			}
			if (mHurtModifyer != 0)
			{
				// The hurt value falls by 1 per second, never below 0, and only outside maximum
				// gear.
				mHurtModifyer -= Time.deltaTime * 1f;
				if (mHurtModifyer < 0)
				{
					mHurtModifyer = 0;
				}
				renderer.material.SetFloat("_BW", mHurtModifyer);
			}
		}
	}


	public virtual void Explode(float aX, float aY)
	{
		Debug.Log(aX + " --- " + aY);
		// Each coordinate is mapped to 0..1 between the BA and JF positions, then to −1..1. A
		// point midway between them gives 0.
		float lX = (aX - BA.transform.position.x) / (JF.transform.position.x - BA.transform.position.x);
		float lY = (aY - BA.transform.position.y) / (JF.transform.position.y - BA.transform.position.y);
		lX = 2 * lX - 1f;
		lY = 2 * lY - 1f;
		Debug.Log("x : " + lX + "   y : " + lY);
		renderer.material.SetVector("_RippleCenter", new Vector4(lX, lY, (float)0, (float)0));
		mAmp = 0.06f;
	}


	public virtual Vector2 GetRippleCenter(Vector3 aPos)
	{
		Vector3 lCenter = CameraMove.WorldToScreenPoint(aPos);
		lCenter.x /= Screen.width;
		lCenter.y /= Screen.height;
		// The screen position is normalised, mapped to −1..1 and negated. The screen centre gives
		// (0, 0) and the bottom-left corner gives (1, 1).
		lCenter.x = -1 * (2 * lCenter.x - 1f);
		lCenter.y = -1 * (2 * lCenter.y - 1f);
		return lCenter;
	}

	public virtual void Explode(Vector3 aPos)
	{
		Vector3 lCenter = GetRippleCenter(aPos);
		renderer.material.SetVector("_RippleCenter", new Vector4(lCenter.x, lCenter.y, (float)0, (float)0));
		mAmp = 0.05f;
	}


	public virtual void SetHurtModifyer(float aHurt)
	{
		mHurtModifyer = aHurt;
	}

	public virtual void Main()
	{
	}
}
