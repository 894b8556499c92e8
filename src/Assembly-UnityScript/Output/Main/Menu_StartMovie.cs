/*
 * Plays the intro movie, then shows a timed splash before loading the StartScreen level. Start
 * lays out five sprites on their own toolkits: a logo, a highlight, a front logo copy, a loading
 * label and a full-screen black fade. Update waits 0.3 s, then runs a timeline on mTime. The fade
 * clears over 1.5 s, the logo grows until 4 s, the highlight slides right after 0.8 s and the
 * loading label fades in after 4.4 s. At 4.8 s the next level loads.
 */
using UnityEngine;
using System;

[Serializable]
public class Menu_StartMovie : MonoBehaviour
{
	public virtual void Awake()
	{
		Application.targetFrameRate = 60;
	}

	public virtual void  Start()
	{
		MoviePlayer.PlayMovie("talnoria_intro.mp4", Color.black);
	
		// Lower queues draw first, so the logo is at the back and the black fade draws over every
		// other sprite.
		mLogoToolkit.material.renderQueue = 0;
		mLightToolkit.material.renderQueue = 1;
		mLogoFrontToolkit.material.renderQueue = 2;
		mLoadingToolkit.material.renderQueue = 3;
		mFadeToolkit.material.renderQueue = 4;
		
		// Both logos start at 92% size and grow back toward 1 in Update.
		float scale = 0.92f;
		mLogo = mLogoToolkit.addSprite("default_fullscreen.jpg");
		mLogo.centerize();
		mLogo.position = new Vector3(Screen.width/2, -0.5f * Screen.height + UI.getH(40), 5);
		mLogo.localScale = new Vector3(scale, scale, mLogo.localScale.z);

		mLight = mLightToolkit.addSprite("highlight.png");
		mLight.centerize();
		mLight.position = new Vector3(Screen.width/2 - UI.getRelative(330), -0.5f * Screen.height + UI.getH(40), 0);
		mLight.eulerAngles = new Vector3(mLight.eulerAngles.x, mLight.eulerAngles.y, 20.0f);
		
		mLogoFront = mLogoFrontToolkit.addSprite("default_fullscreen.jpg");
		mLogoFront.centerize();
		mLogoFront.position = new Vector3(Screen.width/2, -0.5f * Screen.height + UI.getH(40), -5);
		mLogoFront.localScale = new Vector3(1.0f * scale, 1.0f * scale, mLogoFront.localScale.z);
		// The front logo starts fully transparent and no shown code changes its alpha.
		mLogoFront.color = new Color(mLogoFront.color.r, mLogoFront.color.g, mLogoFront.color.b, 0);
		
		mLoading = mLoadingToolkit.addSprite("loading.png");
		mLoading.centerize();
		mLoading.position = new Vector3(Screen.width/2, -0.91f * Screen.height, -6);
		mLoading.color = new Color(mLoading.color.r, mLoading.color.g, mLoading.color.b, 0);
		
		// The -32 offset and +64 size make the black sprite overhang each screen edge by 32 px.
		mFadeScreen = mFadeToolkit.addSprite("black_pixel.png", -32, -32);
		mFadeScreen.position = new Vector3(mFadeScreen.position.x, mFadeScreen.position.y, -8);
		mFadeScreen.setSize(Screen.width + 64, Screen.height + 64);
		// Alpha 1 means the screen starts fully black and Update fades it out.
		mFadeScreen.color = new Color(mFadeScreen.color.r, mFadeScreen.color.g, mFadeScreen.color.b, 1);

		mStartDelay = 0;
		Time.timeScale = 1;
	}

	private FadeMode mFadeMode;
	private float mFadeTimeLimit;
	private float mFadeTimeNow;
	public virtual void  Update()
	{
		if (Application.isLoadingLevel)
			return;
		
		// The timeline holds for 0.3 s after the level appears, so frame-time spikes in that
		// window do not count.
		if (mStartDelay < 0.3f)
		{
			mStartDelay += Time.deltaTime;
			return;
		}
	
		mTime += Time.deltaTime;
		
		// The last frame before 4.8 s does all the fading work; the scene switch happens on the
		// first frame at or past it.
		if (mTime >= 4.8f)	
			Application.LoadLevel("StartScreen");
		else
		{
			// mSound stays true afterwards, so the sound plays once per scene.
			if (!mSound)
			{
				mSound = true;
				Audio.Play("bootoutro");
			}
				
			if (mTime > 4.4f)
			{
				// Alpha rises 5 per second, so it reaches 1 about 0.2 s into the 0.4 s window. The
				// last step can overshoot slightly past 1.
				if (mLoading.color.a <= 1.0f)
				{
					float alpha = mLoading.color.a + Time.deltaTime * 5.0f;
					mLoading.color = new Color(mLoading.color.r, mLoading.color.g, mLoading.color.b, alpha);
				}
			}
			else if (mTime < 4)
			{
				float scale = 0.025f;
				mLogo.localScale = new Vector3(mLogo.localScale.x + Time.deltaTime * scale, mLogo.localScale.y + Time.deltaTime * scale, mLogo.localScale.z);
				mLogoFront.localScale = new Vector3(mLogoFront.localScale.x + Time.deltaTime * scale, mLogoFront.localScale.y + Time.deltaTime * scale, mLogoFront.localScale.z);
				
				// Growing at 0.025 per second from 0.92 reaches 1 after (1 - 0.92) / 0.025 = 3.2
				// s, so the clamp holds the final 0.8 s.
				if (mLogo.localScale.x >= 1.0f)
				{
					mLogo.localScale = new Vector3(1, 1, mLogo.localScale.z);
					mLogoFront.localScale = new Vector3(1, 1, mLogoFront.localScale.z);
				}
			}
			
			if (mTime > 0.8f)
			{
				float lightEndX = Screen.width/2 + UI.getRelative(380);
				lightEndX = Screen.width/2 + 350;
				if (UI.isHD())
					lightEndX = Screen.width/2 + UI.getRelative(380.0f);

				// The highlight moves 265 px/s, or twice that on HD, and stops at lightEndX. The
				// last step can overshoot it by up to one frame's movement.
				if (mLight.position.x < lightEndX)
				{
					if (UI.isHD())
						mLight.position = new Vector3(mLight.position.x + Time.deltaTime * 265 * 2, mLight.position.y, mLight.position.z);
					else
						mLight.position = new Vector3(mLight.position.x + Time.deltaTime * 265, mLight.position.y, mLight.position.z);
				}
			}
			
			if (mTime < 1.5f)	
			{
				// Alpha falls linearly from 1. For example, mTime 0.75 gives 1 - 0.5 = 0.5; after
				// 1.5 s the sprite is left at its last value.
				float a = (mTime / 1.5f);
				float alpha = 1 - a;
				mFadeScreen.color = new Color(mFadeScreen.color.r, mFadeScreen.color.g, mFadeScreen.color.b, alpha);
			}
		}
	}

	public virtual void Main()
	{
		// none - compiler hint
	}

	public UIToolkit mLogoToolkit;
	public UIToolkit mLogoFrontToolkit;
	public UIToolkit mLoadingToolkit;
	public UIToolkit mLightToolkit;
	public UIToolkit mFadeToolkit;
	
	public UISprite mLogo;
	public UISprite mLoading;
	public UISprite mLogoFront;
	public UISprite mLight;
	
	public float mLength;
	public bool mSound;
	
	/// <summary>
	/// Time spent in the startup hold before the timeline starts.
	/// </summary>
	public float mStartDelay;
	/// <summary>
	/// Seconds of timeline elapsed; it drives every stage in Update.
	/// </summary>
	public float mTime;
	
	private UISprite mFadeScreen;
}
