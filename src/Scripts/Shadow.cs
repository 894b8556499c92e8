/*
 * Places a textured quad under its owner as a fake shadow, on the ground found by downward
 * raycasts, and fades it as the owner rises. Init builds the quad from a prefab, parents it to one
 * shared collector object and picks its texture. Update keeps the quad on the ground and drives
 * its alpha through mState: 0 follows height, 1 fades to a limit, 2 and 4 fade out and then
 * destroy the quad (4 also grows it), and 3 fades back to the height-based alpha and returns to 0.
 * Visibility callbacks let the script disable itself while off screen, and OnEnable forces a fresh
 * raycast.
 */
using UnityEngine;

[System.Serializable]
public class Shadow : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance and created lazily in Init as the parent of all shadow quads.
	/// </summary>
	[System.NonSerialized]
	public static GameObject gShadows;
	
	/// <summary>
	/// Class for fake shadows
	/// </summary>
	public GameObject mShadow;
	public Transform mShadowTr;
	
	public Transform mOwnerTr;
	
	public Material mShadowMaterial;
	public Renderer mShadowRenderer;
	public float mTime;
	public float mFadeHelper;
	public float mLimitAlpha;
	public float mFadeTime;
	public float mProjHeight;
	public float mAlpha;
	public float mScale;
	public int mState;
	
	float mLastAlpha;
	float mLastCastY;
	Vector3 mLastSetPosition;
	
	int mToGroundOptimizer;
	
	public float mFadeOutY;
	
	public bool mSimple;
	public bool mOwnerFalling;
	
	public bool mDefault;
	
	public bool mForceUpdate;
	public bool mRendererVisible;
	
	public bool mSmoothFade;
	
	public float mMaxScaleMul;
	
	public virtual void Start () 
	{
		// Init sets the fade-out height to 16, but the SetFadeOutY(8) that follows it here
		// overrides that value.
		if (mDefault)
		{
			if (mScale == 0)
				mScale = 600;
				
			if (mAlpha == 0)
				mAlpha = 0.8f;
				
			Init("spot", mScale, mAlpha);
			SetFadeOutY(8);
		}
	}
	
	public virtual void Init (string aType, float aScale, float aAlpha)
	{
		if (!gShadows)
			gShadows = new GameObject("ShadowCollector");
			
		GameObject aPrefab = (GameObject) Resources.Load("Shadow/fakeShadowPrefab", typeof(GameObject));
		mShadow = (GameObject) Instantiate(aPrefab);
		
		mShadow.name = gameObject.name + "_shadow";
		// Any other aType keeps the prefab's own material.
		switch (aType)
		{
			case "spot":
				mShadow.renderer.material = (Material)Instantiate(Resources.Load("Shadow/Meterials/fakeShadow"));
				mShadow.renderer.material.mainTexture = (Texture)Resources.Load("Shadow/fakeShadow");
				break;
			case "ball_ring":
				mShadow.renderer.material = (Material)Instantiate(Resources.Load("Shadow/Meterials/fakeShadow"));
				mShadow.renderer.material.mainTexture = (Texture)Resources.Load("Shadow/RingShadowSharp");
				break;
			case "chain":
				mShadow.renderer.material = (Material)Instantiate(Resources.Load("Shadow/Meterials/fakeShadow"));
				mShadow.renderer.material.mainTexture = (Texture)Resources.Load("Shadow/LineShadow");
				break;
			case "ball_spot":
				mShadow.renderer.material = (Material)Instantiate(Resources.Load("Shadow/Meterials/fakeShadow"));
				mShadow.renderer.material.mainTexture = (Texture)Resources.Load("Shadow/BallShadowSharp");
				break;
			case "ball_link":
				mShadow.renderer.material = (Material)Instantiate(Resources.Load("Shadow/Meterials/fakeShadow"));
				mShadow.renderer.material.mainTexture = (Texture)Resources.Load("Shadow/LinkShadowSharp");
				break;
			case "additive":
				mShadow.renderer.material = (Material)Instantiate(Resources.Load("Shadow/Meterials/AdditiveFakeShadow"));
				mShadow.renderer.material.mainTexture = (Texture)Resources.Load("Mine/MineFlash");
				break;
		}
		
		mShadowRenderer = mShadow.renderer;
		mShadowMaterial = mShadow.renderer.material;
		
		// On NORTHPOLE levels every shadow gets 80% of the requested alpha.
		if (Game.The && Game.mLevelType == LevelType.NORTHPOLE)
			mAlpha = aAlpha * 0.8f;
		else
			mAlpha = aAlpha;
		
		Common.ObjectAttach(gShadows, mShadow, 1);
		
		mShadowTr = mShadow.transform;
			
		mScale = aScale;
		mShadowTr.Rotate( 270, 0, 0 );
		mShadowTr.localScale = new Vector3(mScale, mScale, mScale);
		
		SetProjHeight( 0.0f );		
		
		mState = 0;
		mFadeOutY = 0;
		mLimitAlpha = 0;
		
		// An owner without a renderer never receives visibility callbacks, so it counts as always
		// visible and Update never disables itself for that reason.
		if (!gameObject.renderer)
			mRendererVisible = true;
		
		mOwnerTr = gameObject.transform;
			
		SetFadeOutY(16);
		
		// A simple shadow is placed once here, from a ray cast 5 units above the owner down 20
		// units onto LandMask. Update returns at once for simple shadows, so they never move
		// afterwards.
		if (mSimple)
		{
			float aShadowAlpha = mAlpha;
			Color aMatAlpha = mShadowRenderer.material.color;
			
			aMatAlpha.a = aShadowAlpha;
			mShadowRenderer.material.color = aMatAlpha;
			
			Vector3 pos = mOwnerTr.position;
	
			pos.y = pos.y + 5;
			RaycastHit	hit = new RaycastHit();
			
			if (Physics.Raycast(pos, Vector3.down, out hit, 20, Layer.LandMask))
				pos.y = hit.point.y + mProjHeight;
			else
				Debug.Log( "shadow error! object : " + gameObject.name);
	
			mShadowTr.position = pos;
		}
		else
		{
			// Other shadows start transparent and hidden. Update shows them once a raycast hits.
			float aShadowAlpha = 0;
			Color aMatAlpha = mShadowRenderer.material.color;
			
			aMatAlpha.a = aShadowAlpha;
			mShadowRenderer.material.color = aMatAlpha;
			mShadowRenderer.enabled = false;
		}
		
		// Together with mForceUpdate, this makes the first Update cast at once.
		mToGroundOptimizer = 1;
		
		mForceUpdate = true;
	}	
	
	public virtual void SetProjHeight( float aOffset )
	{
		mProjHeight = 0.15f + aOffset;
	}
	
	public virtual void SetFadeOutY( float aMaxY )
	{
		mFadeOutY = aMaxY;
		// The reciprocal is stored so Update can multiply instead of divide. For example, 16 gives
		// 0.0625.
		mFadeOutY = 1 / mFadeOutY;
	}
	
    public virtual void FadeOut( float aFade )
	{
		int aDiv = 0;
		FadeOut( aFade, aDiv);
	}
	
	
    /// <summary>
    /// The limit is the current alpha divided by aDiv. For example, alpha 0.8 with aDiv 4 fades to
    /// 0.2, and aDiv 0 fades to 0.
    /// </summary>
    public virtual void FadeOut( float aFade, int aDiv )
	{
		mState = 1;
		mTime = 0;
		mFadeHelper = mShadowMaterial.color.a;
		if (aDiv > 0)
			mLimitAlpha = mFadeHelper / (float)aDiv;
		else
			mLimitAlpha = 0;
		mFadeTime = aFade;
	}

	public virtual void FadeOutFinal( float aFade )
	{
		mState = 2;
		mTime = 0;
		mFadeHelper = mShadowMaterial.color.a;
		mLimitAlpha = 0;
		mFadeTime = aFade;
	}
	
	public virtual void FadeOutFinalBlow( float aFade, float aMaxScaleMul )
	{
		mState = 4;
		mTime = 0;
		mFadeHelper = mShadowMaterial.color.a;
		mLimitAlpha = 0;
		mFadeTime = aFade;
		mMaxScaleMul = aMaxScaleMul;
	}
	
	public virtual void FadeIn( float aFade )
	{
		mState = 3;
		mTime = 0;
		mFadeTime = aFade;
		mFadeHelper = mShadowMaterial.color.a;
	}

	public virtual void Update ()	
	{	
		if (mSimple || !mShadow)
			return;
			
		// An idle shadow whose owner is off screen switches the script off. OnBecameVisible
		// switches it back on.
		if (mState == 0 && !mRendererVisible)
		{
			enabled = false;
			return;
		}
			
	
		Vector3 pos = mOwnerTr.position;

		float aGroundY = pos.y;
		
		// The ray starts 2 units above the owner and reaches 10 units down, or 20 with smooth
		// fade.
		pos.y = pos.y + 2;
		
		float aDist = 10;
		
		if (mSmoothFade)
			aDist = 20;
		
		// mToGroundOptimizer throttles the casts. After a hit where the ground moved less than
		// 0.05, the next cast is every 30th tick (every 10th with smooth fade); after a larger
		// move it is every 2nd tick (every tick with smooth fade); after a miss it is every 5th
		// tick. Between casts the last ground height is reused.
		if (Game.gOptimizer % mToGroundOptimizer == 0 || mForceUpdate)
		{
			RaycastHit	hit = new RaycastHit();
			if (Physics.Raycast(pos, Vector3.down, out hit, aDist, Layer.ShadowMask))			
			{
				
				float aDY = Mathf.Abs(mLastCastY - hit.point.y);
				
				if (mSmoothFade)
				{
					if (aDY < 0.05f)
						mToGroundOptimizer = 10;
					else
						mToGroundOptimizer = 1;
				}
				else
				{
					if (aDY < 0.05f)
						mToGroundOptimizer = 30;
					else
						mToGroundOptimizer = 2;
				}
				
				mLastCastY = hit.point.y;
				pos.y = mLastCastY;
	
				if (mOwnerFalling)
					mOwnerFalling = false;
					
				if (!mShadowRenderer.enabled)
					mShadowRenderer.enabled = true;
			}
			else
			{
				// With no ground within reach, the quad is hidden and the owner is marked as
				// falling until a later hit.
				if (mShadowRenderer.enabled)
					mShadowRenderer.enabled = false;
				mToGroundOptimizer = 5;
				mOwnerFalling = true;
			}
			pos.y = pos.y + mProjHeight;
		}
		else
		{
			pos.y = mLastCastY + mProjHeight;
		}

		// A shadow that would sit above the owner's own height is hidden instead of being drawn.
		if (pos.y > (aGroundY + mProjHeight) && mShadowRenderer.enabled)
		{
			mShadowRenderer.enabled = false;
		}
		else
		{
			// The transform is written only when the position actually changed.
			if (pos.x != mLastSetPosition.x || pos.y != mLastSetPosition.y || pos.z != mLastSetPosition.z)
			{
				mShadowTr.position = pos;
				mLastSetPosition = pos;
			}
			
			if (mState == 0)
			{
				// Alpha falls off linearly with height. For example, mAlpha 0.8 with mFadeOutY
				// 1/16 and the owner 4 units above the shadow gives t 0.25, so the alpha is 0.6.
				float aAlpha = Mathf.Lerp( mAlpha, 0.0f, (aGroundY - pos.y) * mFadeOutY);
				
				if( aAlpha < 0 )
					aAlpha = 0;
				
				if( aAlpha > 1.0f )
					aAlpha = 1.0f;
	
				// The material is touched only when alpha changes by more than 0.05.
				if (Mathf.Abs(mLastAlpha - aAlpha) > 0.05f)
				{
					Color aColor = mShadowMaterial.color;
					aColor.a = aAlpha;
					mShadowMaterial.color = aColor;
					mLastAlpha = aAlpha;
				}
	
			}
			else if (mState > 0)
			{
				float aAlpha = 0;
				mTime = mTime + Time.deltaTime;
	
				if (mState == 1 || mState == 2 || mState == 4)
				{
					// Mathf.Lerp clamps percent at 1, so alpha settles at mLimitAlpha once mTime
					// passes mFadeTime, and the else branch below takes over.
					float percent = mTime / mFadeTime;
					aAlpha = Mathf.Lerp( mFadeHelper, mLimitAlpha, percent );
					
					if (mState == 4)
					{
						float aMaxScaleMul = mMaxScaleMul;
						
						float aScaleY = Mathf.Lerp( mScale, aMaxScaleMul * mScale, percent);
						mShadowTr.localScale = new Vector3(aScaleY, aScaleY, aScaleY);
					}
					
					if( aAlpha > mLimitAlpha )
					{
						if (Mathf.Abs(mLastAlpha - aAlpha) > 0.05f)
						{
							Color aColor = mShadowMaterial.color;
							aColor.a = aAlpha;
							mShadowMaterial.color = aColor;
						}
						mLastAlpha = 0;
					}
					else
					{
						Color aColor = mShadowMaterial.color;
						aColor.a = mLimitAlpha;
						mShadowMaterial.color = aColor;
						
						if (mState == 2 || mState == 4)
						{
							// After the quad is gone, the !mShadow check at the top of Update
							// stops all further work.
							GameObject.Destroy(mShadow, 0.1f);
						}
					}
				}
				
				if (mState == 3)
				{
					// The target is the height-based alpha. Once it is reached, the shadow returns
					// to state 0 and follows height again.
					float endAlpha = Mathf.Lerp( mAlpha, 0.0f, (aGroundY - pos.y) * mFadeOutY);
					aAlpha = Mathf.Lerp( mFadeHelper, endAlpha, mTime / mFadeTime );
					if( aAlpha >= endAlpha )
					{
						Color aColor = mShadowMaterial.color;
						aColor.a = endAlpha;
						mShadowMaterial.color = aColor;
	
						mLastAlpha = 0;
	
						mState = 0;
					}
					else
					{
						if (Mathf.Abs(mLastAlpha - aAlpha) > 0.05f)
						{
							Color aColor = mShadowMaterial.color;
							aColor.a = aAlpha;
							mShadowMaterial.color = aColor;
						}
						mLastAlpha = 0;
					}
				}
	
			}
			
			// This re-activates the quad that OnDisable deactivated, on the first Update after
			// Init or OnEnable.
			if (mForceUpdate)
			{
				mShadow.active = true;
				mForceUpdate = false;
			}
		}
	}
	
    public virtual void OnEnable()
	{
		if (mShadow)
			mForceUpdate = true;
	}
	
    public virtual void OnDisable()
	{
		if (mShadow)
			mShadow.active = false;
	}
	
    public virtual void OnDestroy()
	{
		// The material was instanced in Init, so it is destroyed here along with the quad.
		GameObject.Destroy(mShadow, 0.1f);
		Destroy(mShadowMaterial, 0.1f);
	}
	
    public virtual void OnBecameVisible ()
    {
        if (!enabled)
			enabled = true;
    		
		mRendererVisible = true;
    }

    public virtual void OnBecameInvisible ()
    {
		mRendererVisible = false;
	}
}
