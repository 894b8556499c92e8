/*
 * Holds one timed slide of a slide show: a full-screen UISprite on a UIToolkit object whose zoom
 * and position are animated in a 1024x768 reference space and scaled to the screen. Setup links
 * the slide to its SlideShowBase. Start records the start time and asks the show to fade in.
 * Update, called with the show's clock, requests the fade-out near the end and returns false once
 * the slide's time has run out.
 */
using UnityEngine;

[System.Serializable]
public class Slide
{
	public Vector2 mPos;
	public Vector2 mMove;
	public float mZoom;
	public float mZoomChange;
	
	public float mTimeLength;
	
	public bool mForceCenter;
	
	
	public float mFadeInTime;
	public float mFadeOutTime;	
	
	
	
	
	float mZoomStart;
	Vector2 mPosStart;
	
	UISprite mTexture;
	
	float mStartTime;
	float mTime;
	
	int mIndex;
	
	bool mFadingOut;
	
	SlideShowBase mSlideShow;
	
	GameObject mGO;
	
	public Slide (GameObject aGO, bool aNoSclaleCenter)
	{
		mIndex = -1;
		
		mGO = aGO;
		
		Init(aNoSclaleCenter);
	}
	
	public Slide (int aIndex)
	{
		mIndex = aIndex;
		SetGO();

		Init(false);
	}

	public Slide (int aIndex, bool aNoSclaleCenter)
	{
		mIndex = aIndex;
		SetGO();

		Init(aNoSclaleCenter);
	}
	
	void SetGO()
	{
		mGO = null;
		
		if (mIndex >= 0)
		{
			// Names are tried in the order IntroSlide, StorySlide, Slide. A negative index leaves
			// mGO null, so the slide shows nothing and only times out.
			mGO = GameObject.Find("IntroSlide" + mIndex);
			if (mGO == null)
				mGO = GameObject.Find("StorySlide" + mIndex);
			if (mGO == null)
				mGO = GameObject.Find("Slide" + mIndex);
				
		}
	}
	
	void Init(bool aNoSclaleCenter)
	{
		mForceCenter = true;
		
		mTime = 0;
		mZoom = 1;
		mZoomChange = 0;
		
		mPos.x = 512;
		mPos.y = 384;
		
		mMove.x = 0;
		mMove.y = 0;
		
		if (mGO)
		{
			mTexture = ((UIToolkit)mGO.GetComponent(typeof(UIToolkit))).addSprite("default_fullscreen.jpg", 0, 0);
			if (aNoSclaleCenter)
			{
				Vector3 aPosition = mTexture.position;
				// Without scaling, the sprite keeps its own size and is placed at the screen
				// centre.
				aPosition.x = Screen.width / 2;
				mTexture.position = aPosition;
				aPosition = mTexture.position;
				aPosition.y = -Screen.height / 2;
				mTexture.position = aPosition;
			}
			else
				mTexture.setSize(Screen.width, Screen.height);
			mTexture.centerize();
			mTexture.hidden = true;
		}
	}
	
	
	

	public virtual void Setup( SlideShowBase aBase )
	{
		// This warns when the fades leave no time at full visibility.
		if (mFadeInTime + mFadeOutTime >= mTimeLength)
			Debug.Log("Slide error : slide is too short...");
		mSlideShow = aBase;
		Actualize();
	}
	
	public virtual void Actualize()
	{
		if (mTexture == null)
			return;
	
		Vector3 aScale = mTexture.localScale;
		aScale.x = mZoom;
		mTexture.localScale = aScale;
		aScale = mTexture.localScale;
		aScale.y = mZoom;
		mTexture.localScale = aScale;
		
		Vector3 aPosition = mTexture.position;
		// Reference coordinates are scaled to the screen. For example, (512,384) on a 1920x1080
		// screen gives x 960 and y 540-1080 = -540.
		aPosition.x = mPos.x * (Screen.width / 1024.0f);
		mTexture.position = aPosition;
		aPosition = mTexture.position;
		aPosition.y = mPos.y * (Screen.height / 768.0f) - Screen.height;
		mTexture.position = aPosition;
		aPosition = mTexture.position;
		aPosition.z = -2;
		mTexture.position = aPosition;
	}

	public virtual void Start( float aTime )
	{
	
		mStartTime = aTime;
		
		mZoomStart = mZoom;
		mPosStart = mPos;
		
		if (mGO)
		{
			mSlideShow.FadeIn(mFadeInTime);
			mFadingOut = false;
			mTexture.hidden = false;
		}
	
		mTime = 0;
	}
	
	public virtual bool Update( float aTime )
	{
	
		mTime = aTime - mStartTime;	
	
		if (mGO)
		{
	
			// The fade-out starts mFadeOutTime before the end. For example, a length of 5 with a
			// fade of 1 starts it at 4.
			if (!mFadingOut && (mTime >= mTimeLength - mFadeOutTime))
			{
				mSlideShow.FadeOut(mFadeOutTime);
				mFadingOut = true;
			}
			
			// Forced centring eases zoom back to 1 and position back to the centre over the whole
			// slide. Otherwise mMove is applied per 1/60 s of frame time.
			if (mForceCenter)
			{
				float aLen = mTimeLength;
			
				mZoom = Mathf.Lerp( mZoomStart, 1, mTime / aLen );
				
				Vector2 aDest = new Vector2();
				
				aDest.x = 512;
				aDest.y = 384;
				
				mPos = Vector2.Lerp( mPosStart, aDest, mTime / aLen );
			}
			else
			{
				mZoom += mZoomChange * Time.deltaTime;
				
				float aCorrect = Time.deltaTime * 60;
				
				mPos += mMove * aCorrect;
			}
			
			Actualize();
		}
		
		if (mTime > mTimeLength)
		{
			// The sprite is hidden only when a fade-out covered the change.
			if (mGO && mFadeOutTime > 0)
				mTexture.hidden = true;
			return false;
		}
		
		return true;
	}

}
