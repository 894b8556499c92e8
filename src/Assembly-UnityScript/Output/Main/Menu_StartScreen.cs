/*
 * Runs the title screen, reachable as the static The. Awake creates fonts, and on first launch it
 * starts the config loads and creates a persistent store listener object. Start seeds default
 * preferences and, if gStarted is false, builds the progress dots, background and Enter button. It
 * then asks two web services for a bonus flag and the day of year. LateUpdate reveals the Enter
 * button, mirrors each config's load state onto three dots and loads mSceneToGo once audio is
 * silent. onStartButton sets the static gStarted, so later visits skip both the setup and
 * LateUpdate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Menu_StartScreen : MonoBehaviour
{
	[NonSerialized]
	public static Menu_StartScreen The;
	[NonSerialized]
	public static int gLastLevelIndex = 255;
	
	/// <summary>
	/// mDayOfYear -1 means the day is unknown. It stays so if the time request fails and is passed
	/// as-is to the daily frame.
	/// </summary>
	public Menu_StartScreen()
	{
		mDots = new List<UISprite>();
		mDayOfYear = -1;
	}
	
	public virtual void Awake()
	{
		The = this;
	
		Time.timeScale = 1;
		Application.targetFrameRate = 60;
		
		mFont = new UIText(mToolkit, "main_font", "main_font.png");
		mButtonFont = new UIText(mToolkit, "buttoncap", "buttoncap.png");
		mNumberFont = new UIText(mAfter2Toolkit, "numbers_font", "figures.png");
		mFrameFont = new UIText(mAfter3Toolkit, "main_font", "main_font.png");
		mFrameButtonFont = new UIText(mAfter3Toolkit, "buttoncap", "buttoncap.png");
		mPopFont = new UIText(mPopTextToolkit, "main_font", "main_font.png");
		
		if (!gStarted)
		{			
			GameCenterBinding.authenticateLocalPlayer();
			GameCenterBinding.showCompletionBannerForAchievements();
			
			mGameConfig = new GameConfig();
			mGameConfig.StartLoad(this, "gameConfig", false);
			mGamePriceConfig = new GamePriceConfig();
			mGamePriceConfig.StartLoad(this, "gamePriceConfig", false);
		}
		

		// The object survives scene loads, so it is created once per app run even when this screen
		// is loaded again.
		if (!gStoreKitListenerGO)
		{
			gStoreKitListenerGO = new GameObject("SSB_IABEventListener");
			gStoreKitListenerGO.AddComponent(typeof(SSB_IABEventListener));
			GameObject.DontDestroyOnLoad(gStoreKitListenerGO);
		}
		
		gSaveScreenTimeOut = Screen.sleepTimeout;
		
		// Consumed once by LateUpdate to unhide the Enter button after level loading ends.
		mLoading = true;
		
	}
	
	public virtual IEnumerator Start()
	{
		Debug.Log("startscreen start");
		
		ShowCoins(false);
	
		GameAnalytics.StartSession();
	
		Game.The = null;
		Game.SetLevel(string.Empty);
	
			// A default of -1 marks a missing key, so coins and skill points are seeded only on
			// first run. A stored 0 is kept.
			if (Prefs.GetInt("num_of_coins", -1) < 0)
			{
				Prefs.SetInt("num_of_coins", GameConfig.gStartCoinsNum);
			}
			
			if (Prefs.GetInt("original_unused_xp", -1) < 0)
			{
				Prefs.SetInt("original_unused_xp", GameConfig.gStartSkillPoints);
			}
		
		Smashball.LoadCoins();
		
		if (!gStarted)
		{
		int i = 0;
		UISprite dot = null;
		
		// Six dots in two rows of three, 8 px apart. Indices 0-2 show GameConfig progress and 3-5
		// show GamePriceConfig progress in LateUpdate.
		for (i = 0; i < 3; i++)	
		{
			dot = mToolkit.addSprite("dot.png", i * 8, 750, -1);
			dot.localScale = dot.localScale * 0.4f;
			dot.color = new Color(dot.color.r, dot.color.g, dot.color.b, 0.5f);
			mDots.Add(dot);
		}
		
		for (i = 0; i < 3; i++)	
		{
			dot = mToolkit.addSprite("dot.png", i * 8, 760, -1);
			dot.localScale = dot.localScale * 0.4f;
			dot.color = new Color(dot.color.r, dot.color.g, dot.color.b, 0.5f);
			mDots.Add(dot);
		}
		
			mBackGround = mBgToolkit.addSprite("default_fullscreen.jpg");
			mBackGround.centerize();
			mBackGround.position = new Vector3(Screen.width/2, -Screen.height/2 + UI.getH(40), mBackGround.position.z);
		
			int y = (int)(0.17f * Screen.height);
			int y2 = (int)(0.13f * Screen.height);
			
			mStartButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_ENTER), 0, 0);
			mStartButton.centerize();
			mStartButton.position = new Vector3(Screen.width/2, -0.91f * Screen.height, -1);
			mStartButton.onTouchUpInside += sender => onStartButton();
		
			Debug.Log("app-o-day check start");
			if (Prefs.GetInt("app_o_day_bonus", -1) < 0)
			{
				System.TimeZone time = System.TimeZone.CurrentTimeZone;
				System.TimeSpan difference = time.GetUtcOffset(System.DateTime.Now);
				// Only whole hours are sent; a +5:30 offset gives 5. Positive values get a
				// URL-encoded plus, so +2 becomes "%2B2.0" and -5 becomes "-5.0".
				int timeDiff = difference.Hours;
				string url = "http://timeservice.example/idio?t=";
				
				if (timeDiff >= 0)
					url += "%2B" + timeDiff + ".0";
				else
					url += timeDiff + ".0";

				mAppOChecker = new WWW(url);
				// Yielding the request suspends this coroutine until the download finishes, so the
				// screen stays responsive.
				yield return (mAppOChecker);
				
				if (mAppOChecker.isDone)
					if (mAppOChecker.error == null)
						if (!string.IsNullOrEmpty(mAppOChecker.text))
						{
							// Only the exact reply "true" grants the bonus; anything else leaves
							// mAppOBonus false.
							if (mAppOChecker.text == "true")
								mAppOBonus = true;
						}
			}
			
			Debug.Log("daily check start");
			
			mTimeChecker = new WWW("http://timeservice.example/mill?as=doy");
			yield return (mTimeChecker);
			
			if (mTimeChecker.isDone)
			{
				// Errors, empty replies and non-numeric text leave mDayOfYear at -1.
				if (mTimeChecker.error == null && !string.IsNullOrEmpty(mTimeChecker.text) && int.TryParse(mTimeChecker.text, out int day))
					mDayOfYear = day;
				else
					Debug.Log("www load error time checker url");
			}
		}

		// An empty string means no scene is pending for LateUpdate to load.
		mSceneToGo = string.Empty;
		
		yield break;
	}
	
	/// <summary>
	/// If a buy frame is open, its continue action runs; if some other frame is open, nothing
	/// happens. With no frame, the purchase frame opens only when Setup accepts the menu context.
	/// </summary>
	public virtual void onCoinButton()
	{
		if (Gui_Frame.gActiveFrame)
		{
			if (Gui_Frame.gActiveFrame == Gui_SeriousBuy.The)
				Gui_SeriousBuy.The.onContinueButton();
			if (Gui_Frame.gActiveFrame == Gui_Buy.The)
				Gui_Buy.The.onContinueButton();
		}
		else
		if (Gui_SeriousBuy.The.Setup(0, BuyContext.MENU_BUTTON))
			Gui_SeriousBuy.The.Activate();

	}
	
	public UISimpleButton mCoinButton;
	public UITextInstance mCoinText;
	
	/// <summary>
	/// The coin button and text are created on the first show. Hiding before that does nothing, and
	/// the count is refreshed only when shown.
	/// </summary>
	public virtual void ShowCoins(bool aShow)
	{
		if (aShow)
		if (mCoinButton == null)
		{
			mCoinButton = UISimpleButton.create(mToolkit, "currency_coin_small.png");
			mCoinButton.centerize();
			mCoinButton.position = new Vector3(Screen.width/2, -1 * (mCoinButton.height/2 + UI.getH(43)), -3);
			
			mCoinButton.onTouchUpInside += sender => onCoinButton();
			
			
			mCoinText = mNumberFont.addTextInstance("", Screen.width/2 + UI.getW(10), UI.getH(43) + UI.getRelative(12), 1.0f, -4);
			mCoinText.alignMode = UITextAlignMode.LEFT ;
			mCoinText.verticalAlignMode = UITextVerticalAlignMode.MIDDLE ;
		}
		if (mCoinButton != null)
		{
			mCoinButton.hidden = !aShow;
			mCoinText.hidden = !aShow;
		}
		
		if (aShow)
			RefreshCoinNum();
	}
	
	public virtual void RefreshCoinNum()
	{
		int coins = Smashball.GetCoins();
		
		if (mCoinText != null)
		{
			mCoinText.clear();
			mCoinText.text = coins.ToString();
		}
	}

	
	public UITextButton mTest0Button;
	public UITextButton mTest1Button;
	public UITextButton mTest2Button;
	
	/// <summary>
	/// Touch is disabled so no second choice can be made. The actual load happens in LateUpdate,
	/// but only while gStarted is false.
	/// </summary>
	public virtual void onIntroButton()
	{
		LostFocus();
		Audio.StopMenuMusic();
		mSceneToGo = "GameIntro";
		Gui_Loading.The.Activate(mSceneToGo);
	}
	
	public static void SetNotification()
	{
		Debug.Log("SetNotification start");
		Debug.Log("SetNotification end");
	}
	
	/// <summary>
	/// An existing info frame takes priority and leaves this screen in place. Otherwise the daily
	/// frame goes first, and the bonus frame opens only if the daily one did not.
	/// </summary>
	public virtual void onStartButton()
	{
		if (Gui_Info.The)
			Gui_Info.The.Activate();
		else
		{
			bool frameActive = false;
			frameActive = Gui_Daily.The.Activate(mDayOfYear, mAppOBonus);
			if (!frameActive && mAppOBonus)
				Gui_AppODay.The.Activate();
			
			gStarted = true;
			Show(false);	
			Menu_LevelSelect.The.Show(true);
		}
	}
	
	public virtual void onTest0Button()
	{
		mSceneToGo = "ChartBoostTestScene";
		Gui_Loading.The.Activate(mSceneToGo);
	}
	
	public virtual void onTest1Button()
	{
		mSceneToGo = "TalnoriaDemoScene";
		Gui_Loading.The.Activate(mSceneToGo);
	}
	
	/// <summary>
	/// Grants 5000 coins and 10 skill points directly.
	/// </summary>
	public virtual void onTest2Button()
	{
		Smashball.AddCoin(5000, true);
		Smashball.AddCommonSkillPoints(10);
	}
	
	
	public virtual void onOptionsButton()
	{
		Show(false);
		Menu_Options.The.Show(true);
	}
	
	public virtual void LateUpdate()
	{
		if (gStarted)
			return;
		
		if (!Application.isLoadingLevel && mLoading)
		{
			if (mStartButton != null)
				mStartButton.hidden = false;
			
			mLoading = false;
			
			if (mTest1Button != null)
				mTest1Button.hidden = false;
		}
		
		//displaying config states
		int i = 0;
		if (mDots.Count != 0)
		{
			if (mGameConfig != null)
			{
				// A dot is shown when its index is below the config's mState. For example, state 2
				// shows the first two dots of that row and hides the third.
				int state = mGameConfig.mState;
				for (i = 0; i < 3; i++)
				{
					if (i >= state)
						mDots[i].hidden = true;
					else
						mDots[i].hidden = false;
				}
			}
			else
				for (i = 0; i < 3; i++)
				{
					if (!mDots[i].hidden)
						mDots[i].hidden = true;
				}
			if (mGamePriceConfig != null)
			{
				int state = mGamePriceConfig.mState;
				for (i = 0; i < 3; i++)
				{
					if (i >= state)
						mDots[i+3].hidden = true;
					else
						mDots[i+3].hidden = false;
				}
			}
			else
				for (i = 0; i < 3; i++)
				{
					if (!mDots[i+3].hidden)
						mDots[i+3].hidden = true;
				}
		}
		
		// Waits for menu audio to fall silent so the level switch does not cut off a playing
		// sound.
		if (mSceneToGo != string.Empty
			&& !Application.isLoadingLevel
			&& UI.instance.isAudioSilent())
			Application.LoadLevel(mSceneToGo);
	}
	
	public virtual void Show(bool aShow)
	{
		if (aShow)
		Debug.Log("enterstage : startscreen");
		if (mBackGround != null)
			mBackGround.hidden = !aShow;

		if (mStartButton != null)
			mStartButton.hidden = !aShow;

		if (mTest0Button != null)
			mTest0Button.hidden = !aShow;

		if (mTest1Button != null)
			mTest1Button.hidden = !aShow;

		if (mTest2Button != null)
			mTest2Button.hidden = !aShow;
		
		// Dots are hidden whether showing or hiding the screen; LateUpdate unhides them again only
		// while gStarted is false.
		for (int i = 0; i < mDots.Count; i++)
		{
			mDots[i].hidden = true;
		}
	}
	
	public virtual void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Only the main toolkit stops taking touches; the other toolkits keep their input state.
	/// </summary>
	public virtual void LostFocus()
	{
		mToolkit.checkTouchInput = false;
	}
	
	public virtual void GainFocus()
	{
		mToolkit.checkTouchInput = true;
	}
	
	/// <summary>
	/// Closes the analytics session that Start opened.
	/// </summary>
	public virtual void OnApplicationQuit()
	{
		GameAnalytics.EndSession();
	}
	
	public virtual void Main()
	{
		// none - compiler hint
	}

	public GameConfig mGameConfig;
	public GamePriceConfig mGamePriceConfig;
	
	public UISprite mBackGround;
	public UIToolkit mBgToolkit;
	public UIToolkit mToolkit;
	public UIToolkit mAfter2Toolkit;
	public UIToolkit mAfter3Toolkit;
	public UIToolkit mPopToolkit;
	public UIToolkit mPopTextToolkit;
	
	public UIText mFont;
	public UIText mNumberFont;
	public UIText mButtonFont;
	public UIText mFrameFont;
	public UIText mFrameButtonFont;
	public UIText mPopFont;
	
	public string mSceneToGo = "";
	public List<UISprite> mDots;
	
	public UITextButton mStartButton;
	
	public bool mLoading;
	[NonSerialized]
	public static int gSaveScreenTimeOut = 0;
	[NonSerialized]
	public static bool gStarted = false;
	[NonSerialized]
	public static GameObject gStoreKitManagerGO;
	[NonSerialized]
	public static GameObject gStoreKitListenerGO;
	
	public WWW mTimeChecker;
	/// <summary>
	/// Day-of-year from the time service, or -1, passed to the daily frame.
	/// </summary>
	public int mDayOfYear;
	
	public WWW mAppOChecker;
	public bool mAppOBonus;
}
