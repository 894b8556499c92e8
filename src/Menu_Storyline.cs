/*
 * Plays the story slide show. Start turns each child with a StorySlide into a slide with zoom,
 * move and fade settings, and adds localized timed texts when the text and time lists have equal
 * counts. The show runs at double game speed, and Update raises this to 24 times while a selection
 * is possible. OnOver shows the congratulations screen and restores normal time.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Menu_Storyline : SlideShowBase
{
	[NonSerialized]
	public static Menu_Storyline The;
	
	public UIText mFont;
  
	public override void Awake()
	{
		The = this;
		Audio.StopMenuMusic();
		
		base.Awake();
		// Without autoplay the object is deactivated until something activates it.
		if(!mAutoPlay)
			gameObject.SetActiveRecursively(false);
	}
	
	public override void Start ()
	{
		CameraMove.The.CullEverything();
		
		mSkippable = false;
		base.Start();
		
		mExitLevel = "StartScreen";
		
		mFont = new UIText(mTextToolkit, "story_font", "story_font.png");
		
		foreach (Transform child in gameObject.transform) 
		{	 		
	       	StorySlide SS = (StorySlide)child.gameObject.GetComponent(typeof(StorySlide));
			if(SS)
			{
		       	Slide S = new Slide(child.gameObject, false); 

				S.mZoom = SS.mStartZoom;
				S.mPos.x = SS.mStartPos.x;
				S.mPos.y = SS.mStartPos.y;
				
				S.mFadeInTime = SS.mFadeInTime;
				S.mFadeOutTime = SS.mFadeOutTime;
				// A slide's total length is its fade-in plus its fade-out plus its hold time.
				S.mTimeLength = SS.mFadeInTime + SS.mFadeOutTime + SS.mTime;
				if(SS.mZoomChange != 0)
				{
					S.mForceCenter = false;
					S.mZoomChange = SS.mZoomChange;
					S.mMove = SS.mMoveDir;
				}
				
				S.Setup(this);
				
				mSlideShow.Add(S);
			}
		}
	
		StorySlideShowText SST = (StorySlideShowText)gameObject.GetComponent(typeof(StorySlideShowText));
		if(SST)
		{
			// Texts and times are paired by index, so lists of different lengths add no texts at
			// all.
			if(SST.mTextTimes.Count == SST.mStoryTexts.Count)
			{
				for (int i = 0; i < SST.mTextTimes.Count; ++i)
				{
					if(SST.mStoryTexts[i].Length > 0)
					{
						SlideText SlT = new SlideText(this, mFont, Txt.GetStoryText(SST.mStoryIndex, i),
						                              SST.mTextTimes[i].x, SST.mTextTimes[i].y);	
						mSlideTexts.Add(SlT);
					}
					else
					{
						Debug.Log("error : story text is empty!");
					}
				}
			}
			else
			{
				Debug.Log("error : number of story text doesn't match with number of story times");
			}
		}	
		
		GuiHandler.The.SetInactive();
		
		mUseRealTime = false;
		// Update keeps this 2x speed except while a selection is possible.
		Time.timeScale = 2.0f;
		
	}
		
	public override void Update ()
	{
		base.Update();
		
		if(Common.IsPossibleSelection()) 
			Time.timeScale = 24.0f;
		else
		if(Time.timeScale != 2.0f)	
			Time.timeScale = 2.0f;
	}
	

	public override void OnOver()
	{
		Debug.Log("storyline over ");
		
		Gui_Congrat.The.Activate();
		
		Time.timeScale = 1.0f;
		enabled = false;
	}	
}
