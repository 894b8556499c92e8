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
		mFBO = new RenderTexture((int)gResolution.x, (int)gResolution.y, 16, RenderTextureFormat.ARGB32);
		if (CameraMove.gMain)
		{
			Debug.Log("set render texture");
			CameraMove.gMain.targetTexture = mFBO;
			renderer.material.mainTexture = CameraMove.gMain.targetTexture;
		}
		mAmp = 0;
		mTime = 0;
		renderer.material.SetVector("_RippleCenter", new Vector4((float)(-2), (float)(-2), (float)0, (float)0));
		renderer.material.SetFloat("_RippleTime", (float)0);
		renderer.material.SetFloat("_Amp", (float)0);
		float num = transform.localScale.z / (float)Screen.height * (float)Screen.width;
		Vector3 localScale = transform.localScale;
		localScale.x = num;
		transform.localScale = localScale;
	}

	public virtual void OnDestroy()
	{
		Destroy(mFBO);
	}

	public virtual void Update()
	{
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
			Vector3 vector = GetRippleCenter(Smashball.The.mObjectHelperTr.position);
			renderer.material.SetVector("_RippleCenter", new Vector4(vector.x, vector.y, (float)0, (float)0));
		}
		else
		{
			if (mAmp > 0)
			{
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
		float num = (aX - BA.transform.position.x) / (JF.transform.position.x - BA.transform.position.x);
		float num2 = (aY - BA.transform.position.y) / (JF.transform.position.y - BA.transform.position.y);
		num = 2 * num - 1f;
		num2 = 2 * num2 - 1f;
		Debug.Log("x : " + num + "   y : " + num2);
		renderer.material.SetVector("_RippleCenter", new Vector4(num, num2, (float)0, (float)0));
		mAmp = 0.06f;
	}


	public virtual Vector2 GetRippleCenter(Vector3 aPos)
	{
		Vector3 vector = CameraMove.WorldToScreenPoint(aPos);
		vector.x /= Screen.width;
		vector.y /= Screen.height;
		vector.x = -1 * (2 * vector.x - 1f);
		vector.y = -1 * (2 * vector.y - 1f);
		return vector;
	}

	public virtual void Explode(Vector3 aPos)
	{
		Vector3 vector = GetRippleCenter(aPos);
		renderer.material.SetVector("_RippleCenter", new Vector4(vector.x, vector.y, (float)0, (float)0));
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
