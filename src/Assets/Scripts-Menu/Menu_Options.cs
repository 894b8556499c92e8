/*
 * Runs the options screen. Start loads saved integer preferences into static flags, applies the
 * mute flag to the AudioListener, and builds a column of rows, each a left-aligned label with a
 * button on the right. Each on/off setting uses a pair of buttons at the same spot. The Setup
 * methods show one button of each pair and rewrite the label from the flag. Each toggle handler
 * flips its flag, stores 1 or 0 under the key Start read, and calls its Setup method. Show
 * switches the whole screen on or off and hands control to other screens' singletons. Update
 * handles Escape, the delayed return of touch input, and a deferred scene load.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu_Options : MonoBehaviour
{
	
	public UITextButton mExitButton;
	public UITextButton mIntroButton;	
	/// <summary>
	/// Every on/off pair shares one position, and each button in a pair calls the same toggle
	/// handler, so pressing either one just flips the flag.
	/// </summary>
	public UITextButton mMuteOnButton;
	public UITextButton mMuteOffButton;
	public UITextButton mFallOnButton;	
	public UITextButton mFallOffButton;	
	public UITextButton mResetButton;	
	public UITextButton mCreditsButton;	
	public UITextButton mNearButton;	
	public UITextButton mFarButton;	
	
	public UITextButton mLeftOnButton;	
	public UITextButton mLeftOffButton;	
	
	public UIToolkit mToolkit;
	public TextBase mOptionsText;
	public UISprite mSeparator;
	public TextBase mIntroText;
	public TextBase mMuteText;
	public TextBase mFallText;
	public TextBase mResetText;
	public TextBase mLeftHandText;
	public TextBase mCreditsText;
	public TextBase mCameraText;
	public UITextInstance mTestText;

	public UIText mFont;
	public UIText mButtonFont;
	
	public Vector2 mCenter;
	public float mGainFocusTime = 0.0f;
	
	/// <summary>
	/// These are static, so their values outlive this component and can be read through the type.
	/// Start overwrites each one from preferences.
	/// </summary>
	public static bool gCameraNear = false;
	public static bool gMute = false;
	public static bool gFalldownHelper = true;
	public static bool gLeftHanded = false;
	public static bool gRichManAchievement = false;
	
	public bool mEnsureLoadingScreen;
	public string mSceneToGo = "";	
	
	/// <summary>
	/// Set in Awake; if several instances exist, the last one to wake wins.
	/// </summary>
	public static Menu_Options The;
	
	
	public void Awake()
	{
		The = this;			
	}
	
	
	public void Start()
	{
		// The original offset is saved so the halved phone value is in effect only while this
		// method creates its buttons. It is restored just before Show(false).
		int orgTouchOffset = UI.instance.textButtonTouchOffset;
		if (NativeCodeConnection.IsPhone()) UI.instance.textButtonTouchOffset = (int)(UI.instance.textButtonTouchOffset * 0.5f);
		
		// A camera default of -1 marks a value that was never saved; every other key has a fixed
		// default. For all keys, any stored value other than 1 counts as off.
		int near = Prefs.GetInt("camera_near", -1);
		int fall = Prefs.GetInt("option_edge", 1);
		int mute = Prefs.GetInt("option_mute", 0);
		int left_hand = Prefs.GetInt("left_handed", 0);
		int rich = Prefs.GetInt("rich_ach", 0);
		
		if (rich == 1) gRichManAchievement = true;
		else gRichManAchievement = false;
		
		if (fall == 1) gFalldownHelper = true;
		else gFalldownHelper = false;
		
		if (mute == 1)
		{
			AudioListener.volume = 0;
			gMute = true;
		}
		else 
		{
			AudioListener.volume = 1;
			gMute = false;
		}
		
		// For example, on a first run on a phone with nothing stored, near goes from -1 to 1, so
		// gCameraNear is true; on other devices it is false. The chosen default is not written
		// back here; only onCameraButton stores it.
		if (near < 0)
		{
			if (NativeCodeConnection.IsPhone()) near = 1;
			else near = 0;
		}
		
		if (near == 1)		
		{
			gCameraNear = true;
		}	
		else
		{
			gCameraNear = false;
		}

		if (left_hand == 1)		
		{
			gLeftHanded = true;
		}	
		else
		{
			gLeftHanded = false;
		}
				
		// Menu_StartScreen.The must already be assigned when this Start runs, or these reads fail.
		mFont = Menu_StartScreen.The.mFont;		
		mButtonFont = Menu_StartScreen.The.mButtonFont;
		
		// Integer division, so a width of 1023 gives the same 511 as 1022.
		mCenter.x = Screen.width/2;
		mCenter.y = Screen.height/2;

		// Position is replaced as a whole Vector3, so each of the three assignments sets one axis
		// (x, then y, then z) and copies the other two from the current value.
		mSeparator = mToolkit.addSprite("separator.png", 0, 0);
		mSeparator.centerize();
		mSeparator.position = new Vector3(mCenter.x, mSeparator.position.y, mSeparator.position.z);
		mSeparator.position = new Vector3(mSeparator.position.x, UI.getH(-120), mSeparator.position.z);
		mSeparator.position = new Vector3(mSeparator.position.x, mSeparator.position.y, -2);
		mSeparator.hidden = false;
		
		mOptionsText = UI.CreateText ( true, mFont, UI.gFontColor, "", mCenter.x, UI.getH(90), 1, -3 );
		mOptionsText.setAlignMode ( UITextAlignMode.Middle,UITextVerticalAlignMode.Middle );		
		mOptionsText.clear();
		mOptionsText.text = Txt.Get(TextID.OPTIONS);
	
		mExitButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_BACK), 0, 0 );
		mExitButton.centerize();
		mExitButton.position = new Vector3(mCenter.x, mExitButton.position.y, mExitButton.position.z);
		mExitButton.position = new Vector3(mExitButton.position.x, -Screen.height+UI.getH(80), mExitButton.position.z);
		mExitButton.position = new Vector3(mExitButton.position.x, mExitButton.position.y, -3);
		mExitButton.onTouchUpInside += sender => onExitButton();
				
		// Rows stack from curY in steps of incY. The optional intro and reset rows advance curY
		// only when they are created. With both present, the row heights are intro 170, camera
		// 245, mute 320, reset 395, fall 470, left 545 and credits 620. Without them, camera is at
		// 170, mute 245, fall 320, left 395 and credits 470.
		float incY = UI.getH(75);
		float curY = UI.getH(170);
		float textScale = 1;
		if (Gui_Frame.IsNarrow()) textScale = 0.8f;
		int intro_played = Prefs.GetInt("intro_played", 0);
		
		// The intro row exists only once the stored intro_played value is above 0. Otherwise
		// mIntroButton and mIntroText stay null, which is why Show null-checks them.
		if (intro_played > 0)
		{
			mIntroButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_INTRO), 0, 0 );
			mIntroButton.centerize();	
			mIntroButton.position = new Vector3(mCenter.x+UI.getW(300), mIntroButton.position.y, mIntroButton.position.z);
			mIntroButton.position = new Vector3(mIntroButton.position.x, -curY, mIntroButton.position.z);	
			mIntroButton.position = new Vector3(mIntroButton.position.x, mIntroButton.position.y, -3);		
			mIntroButton.onTouchUpInside += sender => onIntroButton();
			
			mIntroText = UI.CreateText(mFont, UI.gFontColor, "", mCenter.x - UI.getW(400), curY, textScale, -2 );
			mIntroText.setAlignMode ( UITextAlignMode.Left,UITextVerticalAlignMode.Middle);			
			mIntroText.clear();
			mIntroText.text = Txt.Get(TextID.WATCH_INTRO);
			curY += incY;
		}
		
		// Far and Near share a spot. SetupCameraButtons shows Far while the camera is near and
		// Near while it is far, so the visible button names the other distance.
		mFarButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_FAR), 0, 0 );
		mFarButton.centerize();
		mFarButton.position = new Vector3(mCenter.x+UI.getW(300), mFarButton.position.y, mFarButton.position.z);
		mFarButton.position = new Vector3(mFarButton.position.x, -curY, mFarButton.position.z);
		mFarButton.position = new Vector3(mFarButton.position.x, mFarButton.position.y, -3);
		mFarButton.onTouchUpInside += sender => onCameraButton();		
		
		mNearButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_NEAR), 0, 0 );
		mNearButton.centerize();
		mNearButton.position = new Vector3(mCenter.x+UI.getW(300), mNearButton.position.y, mNearButton.position.z);
		mNearButton.position = new Vector3(mNearButton.position.x, -curY, mNearButton.position.z);
		mNearButton.position = new Vector3(mNearButton.position.x, mNearButton.position.y, -3);		
		mNearButton.onTouchUpInside += sender => onCameraButton();
		
						
		// The camera, mute, fall and left-handed labels are left empty here. Their text is written
		// by the Setup methods each time Show(true) runs.
		mCameraText = UI.CreateText(mFont, UI.gFontColor, "", mCenter.x - UI.getW(400), curY, textScale, -2 );
		mCameraText.setAlignMode ( UITextAlignMode.Left,UITextVerticalAlignMode.Middle);	
		
		curY += incY;		
		
		mMuteOnButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_ENABLE), 0, 0 );
		mMuteOnButton.centerize();
		mMuteOnButton.position = new Vector3(mCenter.x+UI.getW(300), mMuteOnButton.position.y, mMuteOnButton.position.z);
		mMuteOnButton.position = new Vector3(mMuteOnButton.position.x, -curY, mMuteOnButton.position.z);
		mMuteOnButton.position = new Vector3(mMuteOnButton.position.x, mMuteOnButton.position.y, -3);
		mMuteOnButton.onTouchUpInside += sender => onMuteButton();	
		
		mMuteOffButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_DISABLE), 0, 0 );
		mMuteOffButton.centerize();
		mMuteOffButton.position = new Vector3(mCenter.x+UI.getW(300), mMuteOffButton.position.y, mMuteOffButton.position.z);
		mMuteOffButton.position = new Vector3(mMuteOffButton.position.x, -curY, mMuteOffButton.position.z);
		mMuteOffButton.position = new Vector3(mMuteOffButton.position.x, mMuteOffButton.position.y, -3);
		mMuteOffButton.onTouchUpInside += sender => onMuteButton();			

		mMuteText = UI.CreateText(mFont, UI.gFontColor, "", mCenter.x - UI.getW(400), curY, textScale, -2 );
		mMuteText.setAlignMode ( UITextAlignMode.Left,UITextVerticalAlignMode.Middle);			
		
		curY += incY;
		// The reset row is built only in development builds; elsewhere mResetButton and mResetText
		// stay null.
		if (Debug.isDebugBuild)
		{
			mResetButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_RESET), 0, 0 );
			mResetButton.centerize();
			mResetButton.position = new Vector3(mCenter.x+UI.getW(300), mResetButton.position.y, mResetButton.position.z);
			mResetButton.position = new Vector3(mResetButton.position.x, -curY, mResetButton.position.z);
			mResetButton.position = new Vector3(mResetButton.position.x, mResetButton.position.y, -3);
			mResetButton.onTouchUpInside += sender => onResetButton();		
			
			mResetText = UI.CreateText(mFont, UI.gFontColor, "", mCenter.x - UI.getW(400), curY, textScale, -2 );
			mResetText.setAlignMode ( UITextAlignMode.Left,UITextVerticalAlignMode.Middle);			
			mResetText.clear();
			mResetText.text = Txt.Get(TextID.RESET_GAME);
			curY += incY;
		}
		
		mFallOnButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_ENABLE), 0, 0 );
		mFallOnButton.centerize();
		mFallOnButton.position = new Vector3(mCenter.x+UI.getW(300), mFallOnButton.position.y, mFallOnButton.position.z);
		mFallOnButton.position = new Vector3(mFallOnButton.position.x, -curY, mFallOnButton.position.z);
		mFallOnButton.position = new Vector3(mFallOnButton.position.x, mFallOnButton.position.y, -3);
		mFallOnButton.onTouchUpInside += sender => onFalldownButton();	
		
		mFallOffButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_DISABLE), 0, 0 );
		mFallOffButton.centerize();
		mFallOffButton.position = new Vector3(mCenter.x+UI.getW(300), mFallOffButton.position.y, mFallOffButton.position.z);
		mFallOffButton.position = new Vector3(mFallOffButton.position.x, -curY, mFallOffButton.position.z);
		mFallOffButton.position = new Vector3(mFallOffButton.position.x, mFallOffButton.position.y, -3);
		mFallOffButton.onTouchUpInside += sender => onFalldownButton();			

		mFallText = UI.CreateText(mFont, UI.gFontColor, "", mCenter.x - UI.getW(400), curY, textScale, -2 );
		mFallText.setAlignMode ( UITextAlignMode.Left,UITextVerticalAlignMode.Middle);	
		
		curY += incY;		

		mLeftOnButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_ENABLE), 0, 0 );
		mLeftOnButton.centerize();
		mLeftOnButton.position = new Vector3(mCenter.x+UI.getW(300), mLeftOnButton.position.y, mLeftOnButton.position.z);
		mLeftOnButton.position = new Vector3(mLeftOnButton.position.x, -curY, mLeftOnButton.position.z);
		mLeftOnButton.position = new Vector3(mLeftOnButton.position.x, mLeftOnButton.position.y, -3);
		mLeftOnButton.onTouchUpInside += sender => onLeftHanded();	
		
		mLeftOffButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_DISABLE), 0, 0 );
		mLeftOffButton.centerize();
		mLeftOffButton.position = new Vector3(mCenter.x+UI.getW(300), mLeftOffButton.position.y, mLeftOffButton.position.z);
		mLeftOffButton.position = new Vector3(mLeftOffButton.position.x, -curY, mLeftOffButton.position.z);
		mLeftOffButton.position = new Vector3(mLeftOffButton.position.x, mLeftOffButton.position.y, -3);
		mLeftOffButton.onTouchUpInside += sender => onLeftHanded();			

		mLeftHandText = UI.CreateText(mFont, UI.gFontColor, "", mCenter.x - UI.getW(400), curY, textScale, -2 );
		mLeftHandText.setAlignMode ( UITextAlignMode.Left,UITextVerticalAlignMode.Middle);	
		
		curY += incY;		

		
		
		mCreditsButton = UITextButton.create ( mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_SHOW), 0, 0 );
		mCreditsButton.centerize();
		mCreditsButton.position = new Vector3(mCenter.x+UI.getW(300), mCreditsButton.position.y, mCreditsButton.position.z);
		mCreditsButton.position = new Vector3(mCreditsButton.position.x, -curY, mCreditsButton.position.z);
		mCreditsButton.position = new Vector3(mCreditsButton.position.x, mCreditsButton.position.y, -3);
		mCreditsButton.onTouchUpInside += sender => onCreditsButton();		
		
		mCreditsText = UI.CreateText(mFont, UI.gFontColor,"", mCenter.x - UI.getW(400), curY, textScale, -2 );
		mCreditsText.setAlignMode ( UITextAlignMode.Left,UITextVerticalAlignMode.Middle);			
		mCreditsText.clear();
		mCreditsText.text = Txt.Get(TextID.CREDITS);
		
		curY += incY;
		
		mGainFocusTime = 0.0f;
		
		mSceneToGo = "";
		
		// Restores the shared offset so later screens get the unhalved value.
		UI.instance.textButtonTouchOffset = orgTouchOffset;
		
		// Starts hidden. Show(false) also disables this component, so Update does not run until
		// Show(true).
		Show(false);		
	}
	
	
	/// <summary>
	/// While muted, only the Disable button shows and the label reads as enabled; otherwise only
	/// the Enable button shows. The other three Setup methods follow the same pattern for their own
	/// flags.
	/// </summary>
	public void SetupMuteButtons()
	{
		if (gMute)
		{
			mMuteOnButton.hidden = true;
			mMuteOffButton.hidden = false;
			
			mMuteText.clear();
			mMuteText.text = Txt.Get(TextID.MUTE) + " : " + Txt.Get(TextID.ENABLED);
		}
		else
		{
			mMuteOnButton.hidden = false;
			mMuteOffButton.hidden = true;

			mMuteText.clear();
			mMuteText.text = Txt.Get(TextID.MUTE) + " : " + Txt.Get(TextID.DISABLED);
		}
	}
	
	
	public void SetupFallButtons()
	{
		if (gFalldownHelper)
		{
			mFallOnButton.hidden = true;
			mFallOffButton.hidden = false;
			
			mFallText.clear();
			mFallText.text = Txt.Get(TextID.HELP_AT_EDGES) + " : " + Txt.Get(TextID.ENABLED);
		}
		else
		{
			mFallOnButton.hidden = false;
			mFallOffButton.hidden = true;
			
			mFallText.clear();
			mFallText.text = Txt.Get(TextID.HELP_AT_EDGES) + " : " + Txt.Get(TextID.DISABLED);
		}
	}	
	
	
	public void SetupCameraButtons()
	{
		if (gCameraNear)
		{
			mNearButton.hidden = true;
			mFarButton.hidden = false;
			
			mCameraText.clear();
			mCameraText.text = Txt.Get(TextID.CAMERA_DISTANCE) + " : " + Txt.Get(TextID.NEAR);
		}
		else
		{
			mNearButton.hidden = false;
			mFarButton.hidden = true;
			
			mCameraText.clear();
			mCameraText.text = Txt.Get(TextID.CAMERA_DISTANCE) + " : " + Txt.Get(TextID.FAR);			
		}
	}	
	
	
	public void SetupLeftHandedButtons()
	{
		if (gLeftHanded)
		{
			mLeftOnButton.hidden = true;
			mLeftOffButton.hidden = false;
			
			mLeftHandText.clear();
			mLeftHandText.text = Txt.Get(TextID.LEFT_HANDED) + " : " + Txt.Get(TextID.ENABLED);
		}
		else
		{
			mLeftOnButton.hidden = false;
			mLeftOffButton.hidden = true;
			
			mLeftHandText.clear();
			mLeftHandText.text = Txt.Get(TextID.LEFT_HANDED) + " : " + Txt.Get(TextID.DISABLED);
		}
	}	
	
	
	/// <summary>
	/// Volume changes at once to the value Start and RefreshVolume use for the same flag. Only the
	/// stored value waits for Prefs.Save in Show(false).
	/// </summary>
	public void onMuteButton()
	{
		gMute = !gMute;
		if (gMute) 
		{
			AudioListener.volume = 0;
			Prefs.SetInt("option_mute", 1);
		}
		else 
		{
			AudioListener.volume = 1;
			Prefs.SetInt("option_mute", 0);
		}
		SetupMuteButtons();
	}
	
	/// <summary>
	/// Only the flag and the stored key change here. Whatever reads gCameraNear picks up the new
	/// value.
	/// </summary>
	public void onCameraButton()
	{
		gCameraNear = !gCameraNear;
		if (gCameraNear) Prefs.SetInt("camera_near", 1);
		else Prefs.SetInt("camera_near", 0);		
		SetupCameraButtons();
	}

	/// <summary>
	/// Enabling or disabling the component decides whether Update runs, so Escape handling, the
	/// focus countdown and deferred scene loading all work only while the screen is shown.
	/// Preferences are saved only on hide. The toggle pairs are left out of the shared visibility
	/// list: on show, the Setup calls reveal one button of each pair; on hide, both are hidden.
	/// </summary>
	public void Show(bool aShow)
	{
		if (aShow) enabled = true;
		else 
		{
			enabled = false;
			Prefs.Save();
		}
		mCameraText.hidden = !aShow;
		mExitButton.hidden = !aShow;
		mOptionsText.hidden = !aShow;
		mSeparator.hidden = !aShow;
		mMuteText.hidden = !aShow;
		mFallText.hidden = !aShow;
		if (mResetButton != null) mResetButton.hidden = !aShow;
		if (mResetText != null) mResetText.hidden = !aShow;
		mLeftHandText.hidden = !aShow;
		if (mTestText != null) mTestText.hidden = !aShow;
		mCreditsButton.hidden = !aShow;
		mCreditsText.hidden = !aShow;
		if (mIntroButton != null) mIntroButton.hidden = !aShow;
		if (mIntroText != null) mIntroText.hidden = !aShow;
		if (aShow)
		{			
			Gui_MenuBG.The.Activate();
			SetupMuteButtons();
			SetupFallButtons();
			SetupCameraButtons();
			SetupLeftHandedButtons();
		}
		else
		{
			mMuteOffButton.hidden = true;
			mMuteOnButton.hidden = true;
			mFallOnButton.hidden = true;
			mFallOffButton.hidden = true;
			mNearButton.hidden = true;
			mFarButton.hidden = true;
			mLeftOnButton.hidden = true;
			mLeftOffButton.hidden = true;			
			Gui_MenuBG.The.Deactivate();
		}
	}
	
	
	public void Update()
	{		
		// Escape acts as Back only while no Gui_Frame is active.
		if ( Input.GetKeyDown(KeyCode.Escape) && Gui_Frame.gActiveFrame == null ) 
		{
			onExitButton();
		}
		
		// GainFocus starts this countdown at 0.1 seconds; at 60 frames per second, touch input
		// comes back after about six frames. The countdown advances only while the component is
		// enabled.
		if ( mGainFocusTime > 0 )
		{
			mGainFocusTime -= Time.deltaTime;
			if ( mGainFocusTime <= 0 )
			{
				mGainFocusTime = 0;
				mToolkit.checkTouchInput = true;
			}	
		}			
		
		// A scene load waits until a scene name is set, no level is loading, and UI reports silent
		// audio. On the first such frame with mEnsureLoadingScreen false, it only sets the flag;
		// the load happens on a later qualifying frame. Touch input is turned off before loading.
		if ( mSceneToGo != "" && !Application.isLoadingLevel && UI.instance.isAudioSilent() )
		{
			if ( mEnsureLoadingScreen )
			{
				LostFocus();
				Application.LoadLevel(mSceneToGo);
			}
			else mEnsureLoadingScreen = true;
		}		
	}
	
	
	/// <summary>
	/// Hiding first saves preferences and deactivates the menu background. Level select's Show then
	/// runs afterwards.
	/// </summary>
	public void onExitButton()
	{
		Show(false);				
		Menu_LevelSelect.The.Show(true);
		
	}
	
	
	/// <summary>
	/// A reset goes only through the Gui_AreYouSure prompt; nothing is changed here.
	/// </summary>
	public void onResetButton()
	{
		Gui_AreYouSure.The.Activate();
	}
	
	
	/// <summary>
	/// Sets the scene that Update will load and opens the loading overlay with the same name.
	/// </summary>
	public void onTestButton()
	{
		mSceneToGo = "StoreKitTestScene";
		Gui_Loading.The.Activate(mSceneToGo, "");					
	}
	
	
	/// <summary>
	/// Touch input and menu music stop at once. The load itself happens in Update once audio
	/// reports silent.
	/// </summary>
	public void onIntroButton()
	{
		LostFocus();
		Audio.StopMenuMusic();
		mSceneToGo = "GameIntro";
		Gui_Loading.The.Activate(mSceneToGo, "");
	}
	
	
	/// <summary>
	/// Same toggle pattern as mute, using the option_edge key that Start reads.
	/// </summary>
	public void onFalldownButton()
	{
		gFalldownHelper = !gFalldownHelper;
		if (gFalldownHelper) Prefs.SetInt("option_edge", 1);
		else Prefs.SetInt("option_edge", 0);
		SetupFallButtons();
	}
	
	
	/// <summary>
	/// Same toggle pattern, using the left_handed key that Start reads.
	/// </summary>
	public void onLeftHanded()
	{
		gLeftHanded = !gLeftHanded;
		if (gLeftHanded) Prefs.SetInt("left_handed", 1);
		else Prefs.SetInt("left_handed", 0);
		SetupLeftHandedButtons();
	}
	
	
	public void OnDestroy()
	{
		
	}
	
	
	/// <summary>
	/// Takes effect at once, unlike GainFocus, which restores touch input only after Update's
	/// delay.
	/// </summary>
	public void LostFocus()
	{
		mToolkit.checkTouchInput = false;
	}
	
	
	public void GainFocus()
	{
		mGainFocusTime = 0.1f;
	}
	
	
	public void onAchievementsButton()
	{		
if(typeof(GameCenterBinding) != null)
		GameCenterBinding.showAchievements();	
	}
	
	
	/// <summary>
	/// Hides and saves this screen before showing the credits screen.
	/// </summary>
	public void onCreditsButton()
	{		
		Show(false);
		Menu_Credits.The.Show(true);
	}
	
	
	/// <summary>
	/// Reapplies the mute flag without an instance and without touching stored preferences.
	/// </summary>
	public static void RefreshVolume()
	{
		if (gMute) AudioListener.volume = 0;
		else AudioListener.volume = 1;
	}
}
