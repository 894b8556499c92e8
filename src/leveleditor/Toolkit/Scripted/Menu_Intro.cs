using UnityEngine;

[System.Serializable]
public class Menu_Intro : SlideShowBase {
	// share this toolkit in all the slides for optimization
	public UIText mFont;
	
	public override void Awake() {
		Audio.StopMenuMusic();
		
		base.Awake();
	}
	

	public override void Start() {
		// call parent Start() at first !!! parent prepares mTextToolkit !!! textmeshes must be done after it !!!
		base.Start();
		
		
		// level which is started after the story
		mExitLevel = "StartScreen";
		
		// allow to skip the story
		mSkippable = true;
		
		
		mFont = new UIText( mTextToolkit, "story_font" , "story_font.png" );
		
		
		// story timeline  -------------------------------------------------

		// constant of fade time between slides
		float fade = 1.2f;
		
		Slide slide = null;
		
		
		// 0 time length
		float xIntro = 8.2f;
		
		// 1 time length
		float xStory0 = 7.38f;

		// 2 time length
		float xStory1 = 7.38f;
		
		// 3 time length
		float xStory2 = 12.3f;
		
		// 4 time length
		float xStory3 = 7f;
		
		// 5 time length
		float xSwampOut = 6f;
		
		// 6 time length
		float xSwampEnter = 10.66f;

		// empty slide
		float xSwampFadeOut = 1f;
		
		// 7 time length
		float xDungeon = 11.3f;
		
		// 8 time length
		float xCatapult = 12.3f;

		// retry slide time length
		float xRetry = 16.7f;
		
		
		// xIntro is 11 s from here on. The first slide and the first text advance both use this
		// total, so change it here only.
		xIntro += 2.8f;
		

		// intro -------------------------------------------------
		
		// story01_forest
		slide = new Slide( 0 );
		slide.mForceCenter = false;
		slide.mZoom = 2;
		slide.mZoomChange = 0.02f;
		
		// Screen.width * 0 is 0, so this slide sits at x 0 and y 400 px, unlike the centered story
		// slides.
		slide.mPos.x = Screen.width * 0;
		slide.mPos.y = Screen.height * 0 + 400;
		
		slide.mMove.x = 0;
		slide.mMove.y = -0.08f;
		
		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xIntro;
		slide.Setup( this );
		
		mSlideShow.Add( slide );
		
		
		
		// story intro -------------------------------------------------
		
		// story02_intro
		slide = new Slide( 1 );
		slide.mZoom = 1.4f;
		
		slide.mPos.x = Screen.width * 0.5f;
		slide.mPos.y = Screen.height * 0.5f;
		
		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xStory0;
		slide.Setup( this );
		
		mSlideShow.Add( slide );
		
		
		// story03_dopas
		slide = new Slide( 2 );
		slide.mZoom = 1.4f;
		
		slide.mPos.x = Screen.width * 0.5f;
		slide.mPos.y = Screen.height * 0.5f;
		
		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xStory1;
		slide.Setup( this );
		
		mSlideShow.Add( slide );
		
		
		// story04_forum
		slide = new Slide( 3 );
		slide.mForceCenter = false;
		slide.mZoom = 1;
		
		slide.mZoomChange = 0.02f;
		
		slide.mPos.x = Screen.width * 0.5f;
		slide.mPos.y = Screen.height * 0.5f;
		
		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xStory2;
		slide.mMove.x = 0.1f;
		slide.mMove.y = -0.1f;
		slide.Setup( this );
		
		mSlideShow.Add( slide );
		
		
		
		// story05_jardin
		slide = new Slide( 4 );
		slide.mZoom = 1.3f;
		
		slide.mPos.x = Screen.width * 0.5f;
		slide.mPos.y = Screen.height * 0.5f;
		
		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xStory3;
		slide.Setup( this );
		
		mSlideShow.Add( slide );
		
		
		
		// story out -------------------------------------------------
		
		
		// story06_swamp_out
		slide = new Slide( 5 );
		
		slide.mZoom = 1.2f;
		
		slide.mPos.x = Screen.width * 0.5f;
		slide.mPos.y = Screen.height * 0.5f;
		
		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xSwampOut;
		slide.Setup( this );
		
		mSlideShow.Add( slide );
		
		
		
		// Slide -1 is the 1 s empty slide between the two swamp slides. Its length is also added
		// to slideTime before the swamp_in texts.
		slide = new Slide( -1 );
		slide.mTimeLength = xSwampFadeOut;
		slide.Setup( this );
		
		mSlideShow.Add( slide );
		
		
		
		// story07_swamp_in
		slide = new Slide( 6 );
		
		slide.mZoom = 1.2f;
		
		slide.mPos.x = Screen.width * 0.5f;
		slide.mPos.y = Screen.height * 0.5f;

		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xSwampEnter;
		slide.Setup( this );
		
		mSlideShow.Add( slide );

		
		
		// story08_catapult
		slide = new Slide( 7 );
		
		slide.mZoom = 1.2f;
		
		slide.mPos.x = Screen.width * 0.5f;
		slide.mPos.y = Screen.height * 0.5f;

		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xDungeon;
		slide.Setup( this );
		
		mSlideShow.Add( slide );

		
		
		// story09_arena
		slide = new Slide( 8 );
		
		slide.mZoom = 1.2f;
		
		slide.mPos.x = Screen.width * 0.5f;
		slide.mPos.y = Screen.height * 0.5f;

		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xCatapult;
		slide.Setup( this );
		
		mSlideShow.Add( slide );

		
		
		// story outro -------------------------------------------------
		

		// story12_school
		slide = new Slide( 0 );
		
		// Reuses image 0 with the first slide's zoom and position, and gets no text of its own.
		slide.mZoom = 2;
		
		slide.mPos.x = Screen.width * 0;
		slide.mPos.y = Screen.height * 0 + 400;
		
		slide.mFadeInTime = fade;
		slide.mFadeOutTime = fade;
		
		slide.mTimeLength = xRetry;
		slide.Setup( this );
		
		mSlideShow.Add( slide );
		
		
		
		// texts -------------------------------------------------
		

		// intro start time
		float slideTime = 0;
		
		// First argument to every GetStoryText call below; the second argument runs 0 to 15 in
		// slide order.
		int intro = 11;
		
		
		
		// story quest -------------------------------------------------
		
		
		// story01_forest
		SlideText slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 0 ), slideTime + 1f, slideTime + 7f );
		mSlideTexts.Add( slideText );
		
		
		// advanced like the slides, because each of them adds its time
		slideTime += xIntro;
		
		
		
		// story02_intro
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 1 ), slideTime + 1.4f, slideTime + 3.4f );
		// Text times are absolute: with slideTime at 11, these two show at 12.4–14.4 s and
		// 15.5–17.3 s.
		mSlideTexts.Add( slideText );
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 2 ), slideTime + 4.5f, slideTime + 6.3f );
		mSlideTexts.Add( slideText );
		
		
		// Each advance must add the same durations, in the same order, as the slides above, or
		// every later text drifts. Running total after this: 11 + 7.38 = 18.38 s.
		slideTime += xStory0;
		
		
		
		// story03_dopas
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 3 ), slideTime + 1.4f, slideTime + 6.6f );
		mSlideTexts.Add( slideText );
		
		
		slideTime += xStory1;
		

		
		// story04_forum
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 4 ), slideTime + 1.1f, slideTime + 11f );
		mSlideTexts.Add( slideText );
		
		
		slideTime += xStory2;
		
		
		
		// story05_jardin
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 5 ), slideTime + 1f, slideTime + 4.2f );
		mSlideTexts.Add( slideText );
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 6 ), slideTime + 4.3f, slideTime + 6f );
		mSlideTexts.Add( slideText );
		
		
		slideTime += xStory3;
		
		
		
		// story quest out -------------------------------------------------
		

		// story06_swamp_out
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 7 ), slideTime + 1f, slideTime + 5f );
		mSlideTexts.Add( slideText );
		
		slideTime += xSwampOut;
		// Covers the empty slide; without it the swamp_in texts would start 1 s early.
		slideTime += xSwampFadeOut;

		
		
		// story07_swamp_in
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 8 ), slideTime + 1f, slideTime + 4f );
		mSlideTexts.Add( slideText );
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 9 ), slideTime + 4.2f, slideTime + 6.6f );
		mSlideTexts.Add( slideText );
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 10 ), slideTime + 7f, slideTime + 9.2f );
		mSlideTexts.Add( slideText );
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 11 ), slideTime + 9.8f, slideTime + 12.3f );
		mSlideTexts.Add( slideText );
		
		
		slideTime += xSwampEnter;
		
		
		
		// story intro out -------------------------------------------------
		 
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 12 ), slideTime + 2f, slideTime + 6f );
		mSlideTexts.Add( slideText );
		
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 13 ), slideTime + 6.1f, slideTime + 11f );
		mSlideTexts.Add( slideText );
		
		// The last two texts fall in the catapult slide. It starts at 74.02 s, the texts show at
		// 76.02–80.02 s and 80.12–85.02 s, and the slide ends at 86.32 s.
		slideTime += xDungeon;
		
		
		
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 14 ), slideTime + 2f, slideTime + 6f );
		mSlideTexts.Add( slideText );
		
		slideText = new SlideText( this, mFont, Txt.GetStoryText( intro, 15 ), slideTime + 6.1f, slideTime + 11f );
		mSlideTexts.Add( slideText );
	}
	
	
	
	public override void OnOver() {
		Debug.Log( "intro over" );

		// when the intro is played firstly, then additional introductory quests must be performed
		int intro = Prefs.GetInt( "intro_played", 0 );
		
		// Only the first finish marks the intro as played and exits to the learning level; later
		// runs exit to StartScreen.
		if ( intro == 0 ) {
			
			Prefs.SetInt( "intro_played", 1 );
			
			// Must be set before base.OnOver, which moves on to the next gui.
			mExitLevel = "TileDungeonLearningStart";
		}
		
		
		
		// perform existing animations and transform into the next gui
		base.OnOver();
		
		// eat updates of this gui + stop it, so nothing happens after
		enabled = false;
	}
	
	
	

	public override void OnSkip() {
		Debug.Log( "intro skipped" );
		
		int intro = Prefs.GetInt( "intro_played", 0 );
		
		// Skipping also marks the intro as played, so the learning level follows the first run
		// either way.
		if ( intro == 0 ) {
			
			Prefs.SetInt( "intro_played", 1 );
			
			mExitLevel = "TileDungeonLearningStart";
		}
		
		
		
		// perform existing animations and transform into the next gui
		base.OnSkip();
		
		// eat updates of this gui + stop it, so nothing happens after
		enabled = false;
	}
}
