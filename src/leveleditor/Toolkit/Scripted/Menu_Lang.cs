/*
 * Language picker screen. Awake registers the static instance and preselects the current language;
 * Start builds the headline, separator, accept button and one button per language name, then hides
 * them all. A language button only changes mLangIndex and the headline. Accept either returns to
 * level select when nothing changed, or stores the new language, clears texts and sets mSceneToGo
 * so Update reloads the current scene. LostFocus turns touch input off, and Update turns it back
 * on once the GainFocus timer runs out.
 */
using UnityEngine;

[System.Serializable]
public class Menu_Lang : MonoBehaviour {
	[System.NonSerialized]
	public static Menu_Lang The;
	
	public UITextButton mOKButton;
	public UITextButton mIntroButton;
	
	public UIToolkit mToolkit;
	
	public TextBase mLangText;
	public UISprite mSeparator;
	
	public UIText mFont;
	public UIText mButtonFont;
	
	public Vector2 mCenter;
	
	
	public float mGainFocusTime;
	
	
	public bool mEnsureLoadingScreen;
	public string mSceneToGo = "";
	
	
	[System.NonSerialized]
	public static bool gFalldownHelper = true;
	
	[System.NonSerialized]
	public static bool gCameraNear = false;
	[System.NonSerialized]
	public static bool gMute = false;
	
	[System.NonSerialized]
	public static bool gLeftHanded = false;
	
	[System.NonSerialized]
	public static bool gRichManAchievement;
	
	public int mLangIndex;
	public UITextButton[] mLangButtons;
	
	public virtual void Awake() {
		The = this;

		int langCur = Txt.GetLanguage();
		
		// Wraps the stored language into 0..10 so it can index the language tables, e.g. a stored
		// 13 becomes 2.
		int langsNum = 11;
		langCur %= langsNum;
		mLangIndex = langCur;
	}
	

	public virtual void Start() {
		// The phone-only halving of the touch offset stays in effect while the buttons below are
		// created, and this saved value is restored at the end of Start.
		int offsetBefore = UI.instance.textButtonTouchOffset;
		
		
		if ( NativeCodeConnection.IsPhone() ) {
			UI.instance.textButtonTouchOffset = (int) ( UI.instance.textButtonTouchOffset * 0.5f );
		}
		
		
		
		mFont = Menu_StartScreen.The.mFont;
		mButtonFont = Menu_StartScreen.The.mButtonFont;
		
		mCenter.x = Screen.width / 2;
		mCenter.y = Screen.height / 2;
		
		// simple separator
		mSeparator = mToolkit.addSprite( "separator.png", 0, 0 );
		mSeparator.centerize();
		mSeparator.position = mSeparator.position.Change( mCenter.x );
		mSeparator.position = mSeparator.position.Change( null, UI.getH(-120) );
		mSeparator.position = mSeparator.position.Change( null, null, -2 );
		// sprites are hidden by default
		mSeparator.hidden = false;
		
		
		mLangText = new SysFontTextInstance( true, mFont.manager.material, "",
			mCenter.x, UI.getH(90),
			1, -3,
			UI.gFontColor, UITextAlignMode.Center, UITextVerticalAlignMode.Middle, true );
		mLangText.setAlignMode( UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		
		RefreshHeadLine();
		
		
		mOKButton = UITextButton.create( true, true, mButtonFont, mToolkit, Txt.Get( TextID.BUTTON_ACCEPT ), 0, 0, -3 );
		mOKButton.centerize();
		mOKButton.position = mOKButton.position.Change( mCenter.x );
		mOKButton.position = mOKButton.position.Change( null, -Screen.height + UI.getH(80) );
		mOKButton.onTouchUpInside += ( aSender ) => onOKButton();
		
		
		
		int num = Txt.gLanguageName.Count;
		mLangButtons = new UITextButton[ num ];
		int rowSize = 3;
		// The buttons form a grid of rowSize columns, in the same order as Txt.gLanguageName, so a
		// button's array index is its language index.
		for ( int l = 0; l < num; ++l ) {
			mLangButtons[ l ] = UITextButton.create( false, true, mButtonFont, mToolkit, Txt.gLanguageName[l], 0, 0, -3 );
			mLangButtons[ l ].centerize();

			// spread the buttons of a row evenly across the screen width
			float posx = Screen.width / ( rowSize + 1) * ( l % rowSize + 1 );
			mLangButtons[ l ].position = mLangButtons[ l ].position.Change( posx );
			// shove rows a little further if more than single one
			int line = l / rowSize;
			float posy = - ( UI.getH(200) + line * UI.getH(110) );
			mLangButtons[ l ].position = mLangButtons[ l ].position.Change( null, posy );
			
			mLangButtons[ l ].onTouchUpInside += onLangButton;
		}
		
		
		
		// inactive at start
		Show( false );
		
		
		
		UI.instance.textButtonTouchOffset = offsetBefore;
	}
	
	
	public virtual void Show( bool aShow ) {
		if ( aShow ) {
			enabled = true;
			
			Gui_MenuBG.The.Activate();
		} else {
			enabled = false;
			
			Gui_MenuBG.The.Deactivate();
		}

		if ( mLangText != null ) mLangText.hidden = !aShow;
		mSeparator.hidden = !aShow;
		mOKButton.hidden = !aShow;
		
		int num = Txt.gLanguageName.Count;
		for ( int l = 0; l < num; ++l )
			mLangButtons[ l ].hidden = !aShow;
	}
	

	public virtual void Update() {
		if ( Input.GetKeyDown( KeyCode.Escape ) && Gui_Frame.gActiveFrame == null ) {
			Exit();
		}
		
		
		// Counts down the delay set by GainFocus; touch checking is re-enabled only when it
		// reaches zero, so it stays off until then.
		if ( mGainFocusTime > 0 ) {
			mGainFocusTime -= Time.deltaTime;
			if ( mGainFocusTime <= 0 ) {
				mGainFocusTime = 0;
				// activate touch comm again !
				mToolkit.checkTouchInput = true;
			}
		}
		
		// A pending reload waits until no level is loading and audio is silent; if
		// mEnsureLoadingScreen is still false, this frame only sets it and the load happens on a
		// later frame.
		if ( mSceneToGo != "" && !Application.isLoadingLevel && UI.instance.isAudioSilent() ) {
			if ( mEnsureLoadingScreen ) {
				LostFocus();
				
				Application.LoadLevel( mSceneToGo );
				
			} else mEnsureLoadingScreen = true;
		}
	}

	
	public virtual void onLangButton( UITextButton aSender ) {
		int num = Txt.gLanguageName.Count;
		for ( int l = 0; l < num; ++l ) {
			if ( aSender == mLangButtons[ l ] ) {
				Debug.Log( "language index : " + l );
				Debug.Log( "language own name : " + Txt.gLanguageName[ l ] );
				
				// language selected, set it as current
				mLangIndex = l;
				
				
				
				// Only the headline changes here; nothing is saved until the accept button is
				// pressed.
				RefreshHeadLine();
				
				
				
				// done
				break;
			}
		}
	}


	
	public virtual void RefreshHeadLine() {
		if ( mLangText != null ) {
			mLangText.clear();
			mLangText.text = Txt.gLanguageText[ mLangIndex ] + Txt.gLanguageName[ mLangIndex ];
		}
	}

	
	public virtual void onOKButton() {
		int currentLang = Txt.GetLanguage();
		
		// mod the same as set
		int langsNum = Txt.gLanguageName.Count;
		// Wrapped by the name count before comparing, so an unchanged selection counts as equal
		// and simply exits.
		currentLang %= langsNum;
		
		if ( mLangIndex != currentLang ) {
			Debug.Log( "set language index to : " + mLangIndex );
			// in order to restart thread !
			LostFocus();
			
			// Input is disabled first, then the language is set, saved and the cached texts
			// cleared, so the reloaded scene builds its strings in the new language.
			UI.gLanguage = (Language)mLangIndex;
			
			Prefs.SetInt( "language", mLangIndex );

			Txt.ClearAll();
			
			
			// reload level when safe
			mSceneToGo = Application.loadedLevelName;
			// Set to true so Update loads the scene on its first frame that meets the conditions,
			// without the extra frame of delay.
			mEnsureLoadingScreen = true;

			
			// load loading screen, instead of current one now
			Gui_Loading.The.Activate( mSceneToGo, "" );
			
			// have the new string in the start screen notification too
			Menu_StartScreen.SetNotification();
			// reload whole promo
			Menu_LevelSelect.gShowPromo = false;
			
		} else Exit();
	}

	
	public virtual void Exit() {
		// Also reached from Escape in Update when no frame is active.
		Show( false );
		
		Menu_LevelSelect.The.Show( true );
	}

	
	public virtual void OnDestroy() {
	}


	public virtual void LostFocus() {
		mToolkit.checkTouchInput = false;
	}
	
	public virtual void GainFocus() {
		// update input check timer with time until next cycle
		mGainFocusTime = 0.1f;
	}
	
	public virtual void Main() {
	}
}
