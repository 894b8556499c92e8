/*
 * Builds and runs the in-game HUD: coin, rune, skill, pause and spin buttons, the health meter and
 * its price banner, the red damage flash and a black full-screen fade. Awake creates the fonts and
 * publishes the instance in GuiHandler.The, and Start then lays out every sprite, so Start relies
 * on Awake having run. Update is the per-frame driver; it advances the fade, the health bounce,
 * the red flash, the get-coins timer and the health banner and spin banner state. Game code calls
 * the Refresh, Show and Fade methods to push state in, and button callbacks route to the pause,
 * skill, buy and store frames. SetMenuMode, SetGameMode and SetInactive switch which toolkits take
 * touch input or are active.
 */
using UnityEngine;

/// <summary>
/// Direction of the full-screen fade that Update is running; NONE means no fade is in progress.
/// </summary>
public enum FadeMode
{
	NONE,
	OUT,
	IN
}

[System.Serializable]
public class GuiHandler : MonoBehaviour 
{
	[System.NonSerialized]
	public static GuiHandler	The = null;
	
	public	UIToolkit			mToolkit;
	public	UIToolkit			mFadeToolkit;
	public	UIToolkit			mAfterIngameToolkit;
	public	UIToolkit			mMenuToolkit;
	public	UIToolkit			mMenuTextToolkit;
	public	UIToolkit			mPopToolkit;
	public  UIToolkit			mPopTextToolkit;

	[System.NonSerialized]
	public static int			gGUIZ = 3;
	
	public	UISprite[]			mRunes;
	public	UISprite			mRedScreen;
	public	UISprite			mFadeScreen;
	public	UISimpleButton		mCoinButton;
	public	UISimpleButton		mRuneButton;
	public	UIButton			mSkillGui;
	public	UISprite			mSkillWarning;
	public	UIButton			mPauseGui;
	public	UISprite			mHealthMeterFront;
	public	UIProgressBar		mHealthMeter;
	
	public	UIText				mBannerPriceNumberFont;
	public 	UIText   			mCoinNumberFont;
	public 	UIText   			mPriceNumberFont;
	public 	UIText   			mDamageNumberFont;
	public 	UIText   			mHealthNumberFont;
	public	UIText				mMenuFont;
	public	UIText				mMenuButtonFont;
	public	UIText				mPopFont;
	
	/// <summary>
	/// Indexed by gear. SetupSpinBanners fills slots 0 to max gear, so the fixed length of 6 set in
	/// Awake allows a max gear of at most 5.
	/// </summary>
	public	UISimpleButton[]	mSpinBanners;
	UITextInstance				mSpinPriceText;
	UISimpleButton				mActiveSpinBanner;
	public	UISprite[]			mSpinThunder;
	public	float				mSpinThunderTime;
	/// <summary>
	/// Index of the visible thunder sprite, from 0 to 2. It is kept as a float and wrapped with %=
	/// 3, and then compared against the int loop counter.
	/// </summary>
	public	float				mSpinThunderIndex;
	
	UIButton					mHealthPriceBanner;
	UITextInstance				mHealthPriceText;
	public	UITextInstance		mCoinText;

	public	float				mSpinBefore;
	/// <summary>
	/// Health passed to the previous RefreshHealthBar call. Start seeds it with 10000, so the first
	/// refresh does not start the bounce unless health exceeds that.
	/// </summary>
	public	int					mHealthBefore;
	public	bool				mHealthScaleScange;
	public	float				mHealthSinAngleJump;

	/// <summary>
	/// 0 means the red flash is idle; RedScreenDamage sets it to 1 and Update clears it once
	/// mRedScreenHelper falls below zero.
	/// </summary>
	int							mRedScreenState = 0;
	float						mRedScreenHelper;
	float						mRedScreenIntensity;
	
	[System.NonSerialized]
	public static float			gDefaultRedScreenIntensity;
	
	UISprite					mGetCoin;
	float						mGetCoinTimer = 0.0f;
	float						mHealthHelper;

	public	float				mHPBannerY;
	public	float				mHPBannerSpeed;
	/// <summary>
	/// Health banner animation state: 0 hidden, 1 dropping in, 2 resting at mHPBannerY, 3 rising
	/// out. ShowHealthPriceBanner also treats 4 as an outgoing state.
	/// </summary>
	public	int					mHPBannerState;

	public	FadeMode			mFadeMode;
	public	float				mFadeTimeLimit;
	public	float				mFadeTimeNow;
	
	public	float				mSideButtonsX;
	public	float				mHalfScreenY;
	
	/// <summary>
	/// Max gear the spin banners were last built for. Awake sets it to -1 so the first
	/// SetupSpinBanners call always builds them.
	/// </summary>
	public	int					mLastSetupGears;
	
	public virtual void Awake()
	{
		// HD screens shift the price text offsets that SetupSpinBanners later adds to the spin
		// banner position.
		if(UI.isHD())
		{
			PriceTag.gXOffset = 6;
			PriceTag.gYOffset = -18;
		}

		// In the editor a scene can be started directly, with no level price data loaded yet. This
		// path loads both configs when GamePriceConfig still has no actual level.
		if(Common.IsEditor())
		{
			GamePriceConfig.RefreshActualLevel();
			if(GamePriceConfig.gActualLevel == null)
			{
				GameConfig gameConfig = new GameConfig();
				gameConfig.StartLoad(this, "gameConfig", false);

				GamePriceConfig gamePriceConfig = new GamePriceConfig();
				gamePriceConfig.StartLoad(this, "gamePriceConfig", false);
			}
		}
		
		//z-order
		mFadeToolkit.material.renderQueue = -1;

		// Fonts are created here rather than in Start because Start immediately adds text
		// instances to them.
		mBannerPriceNumberFont = new UIText(mToolkit, "small_numbers_font", "figures_small.png");
		mCoinNumberFont = new UIText (mAfterIngameToolkit, "numbers_font", "figures.png");
		mPriceNumberFont = new UIText (mAfterIngameToolkit, "small_numbers_font", "figures_small.png");
		mDamageNumberFont = new UIText (mAfterIngameToolkit, "yellow_numbers_font", "figures_dmg.png");
		mHealthNumberFont = new UIText (mAfterIngameToolkit, "yellow_numbers_font", "figures_health.png");

		mMenuButtonFont = new UIText(mMenuTextToolkit, "buttoncap", "buttoncap.png");
		mMenuFont = new UIText(mMenuTextToolkit, "main_font", "main_font.png");
		mPopFont = new UIText(mPopTextToolkit, "main_font", "main_font.png");

		GuiHandler.The = this;

		mLastSetupGears = -1;

		mSideButtonsX = UI.getW(60);
		mHalfScreenY = Screen.height/2;

		// Must be allocated before Start calls SetupSpinBanners, which indexes this array.
		mSpinBanners = new UISimpleButton[6];

		Smashball.RefreshSkinConfig();
	}
	
	public virtual void Start()
	{
		int i;

		mFadeMode = FadeMode.NONE;

		// Both the red flash and the fade screen are full-screen sprites that stay hidden until
		// Update or FadeIn/FadeOut needs them. Their alpha is animated through the sprite manager
		// material colour, not per sprite.
		mRedScreen = mFadeToolkit.addSprite("red_death.png", 0, 0);
		Vector3 vPos = mRedScreen.position;
		vPos.z = 10;
		mRedScreen.position = vPos;
		mRedScreen.setSize(Screen.width, Screen.height);
		mRedScreen.hidden = true;

		// The black pixel starts at -32,-32 and is stretched 64 pixels past the screen size, so it
		// overlaps every edge by 32 pixels.
		mFadeScreen = mFadeToolkit.addSprite("black_pixel.png", -32, -32);
		int zPos = 5;
		Vector3 scPos = mFadeScreen.position;
		scPos.z = zPos;
		mFadeScreen.position = scPos;
		mFadeScreen.setSize((Screen.width + 64), (Screen.height + 64));
		mFadeScreen.hidden = true;

		float coinButtonY = UI.getH(15);
		
		// Coin buy button
		mCoinButton = UISimpleButton.create(mAfterIngameToolkit, "currency_coin.png", 0, 0);
		mCoinButton.centerize ();
		mCoinButton.onTouchUpInside += sender => onCoinButton();
		// Sprite positions use negative y downward from the top, so the button's top edge lands
		// getH(15) below the top and its left edge getW(35) from the left.
		float posX = UI.getW(35) + (mCoinButton.width / 2);
		Vector3 coinPos = mCoinButton.position;
		coinPos.x = posX;
		mCoinButton.position = coinPos;
		float posY = -1*coinButtonY - mCoinButton.height/2;
		coinPos = mCoinButton.position;
		coinPos.y = posY;
		mCoinButton.position = coinPos;
		int posZ = gGUIZ;
		coinPos = mCoinButton.position;
		coinPos.z = posZ;
		mCoinButton.position = coinPos;

		mCoinButton.setTouchOffsets(10);
		//------------------

		// Get coins banner
		mGetCoin = mAfterIngameToolkit.addSprite("getcoins.png", 0, 0, gGUIZ-1);
		mGetCoin.centerize();
		posX = UI.getW(25) + mCoinButton.width / 2;
		Vector3 bannerPos = mGetCoin.position;
		bannerPos.x = posX;
		mGetCoin.position = bannerPos;
		posY = UI.getH(-65) - mCoinButton.height / 2;
		bannerPos = mGetCoin.position;
		bannerPos.y = posY;
		mGetCoin.position = bannerPos;
		posZ = gGUIZ;
		bannerPos = mGetCoin.position;
		bannerPos.z = posZ;
		mGetCoin.position = bannerPos;
		mGetCoin.hidden = true;
		//------------------

		mCoinText = mCoinNumberFont.addTextInstance(string.Empty, mCoinButton.position.x + UI.getW (10), coinButtonY + UI.getRelative(12), 1, gGUIZ-2);
		mCoinText.setAlignMode (UITextAlignMode.CENTER, UITextVerticalAlignMode.MIDDLE);
		mCoinText.hidden = true;
		
		// Rune button
		mRuneButton = UISimpleButton.create(mAfterIngameToolkit, "currency_rune.png", 0, 0);
		mRuneButton.centerize ();
		mRuneButton.onTouchUpInside += sender => onRuneButton();
		posX = (Screen.width/4)*3;
		Vector3 runePos = mRuneButton.position;
		runePos.x = posX;
		mRuneButton.position = runePos;
		posY = UI.getH(-13) - mRuneButton.height / 2;
		runePos = mRuneButton.position;
		runePos.y = posY;
		mRuneButton.position = runePos;
		posZ = gGUIZ;
		runePos = mRuneButton.position;
		runePos.z = posZ;
		mRuneButton.position = runePos;
		//------------------

		// Collected runes
		mRunes = new UISprite[5];

		// The five rune icons start rel(70) right of the rune button and step left by rel(45)
		// each, so rune_1 is rightmost. For example, with a button x of 600 and a relative scale
		// of 1, they sit at 670, 625, 580, 535 and 490.
		int posRuneX = (int)(mRuneButton.position.x + UI.getRelative (70));
		int posRuneY = (int)UI.getRelative (-15);

		mRunes[0] = mAfterIngameToolkit.addSprite ("rune_1.png", 0, 0, gGUIZ - 1);
		int posRX = posRuneX;
		Vector3 runePosition = mRunes[0].position;
		runePosition.x = posRX;
		mRunes[0].position = runePosition;
		int posRY = posRuneY;
		runePosition = mRunes[0].position;
		runePosition.y = posRY;
		mRunes[0].position = runePosition;

		posRuneX = (int)(posRuneX - UI.getRelative (45));
		mRunes[1] = mAfterIngameToolkit.addSprite ("rune_2.png", 0, 0, gGUIZ - 1);
		posRX = posRuneX;
		runePosition = mRunes[1].position;
		runePosition.x = posRX;
		mRunes[1].position = runePosition;
		posRY = posRuneY;
		runePosition = mRunes[1].position;
		runePosition.y = posRY;
		mRunes[1].position = runePosition;

		posRuneX = (int)(posRuneX - UI.getRelative (45));
		mRunes[2] = mAfterIngameToolkit.addSprite ("rune_3.png", 0, 0, gGUIZ - 1);
		posRX = posRuneX;
		runePosition = mRunes[2].position;
		runePosition.x = posRX;
		mRunes[2].position = runePosition;
		posRY = posRuneY;
		runePosition = mRunes[2].position;
		runePosition.y = posRY;
		mRunes[2].position = runePosition;

		posRuneX = (int)(posRuneX - UI.getRelative (45));
		mRunes[3] = mAfterIngameToolkit.addSprite ("rune_4.png", 0, 0, gGUIZ - 1);
		posRX = posRuneX;
		runePosition = mRunes[3].position;
		runePosition.x = posRX;
		mRunes[3].position = runePosition;
		posRY = posRuneY;
		runePosition = mRunes[3].position;
		runePosition.y = posRY;
		mRunes[3].position = runePosition;

		posRuneX = (int)(posRuneX - UI.getRelative (45));
		mRunes[4] = mAfterIngameToolkit.addSprite ("rune_5.png", 0, 0, gGUIZ - 1);
		posRX = posRuneX;
		runePosition = mRunes[4].position;
		runePosition.x = posRX;
		mRunes[4].position = runePosition;
		posRY = posRuneY;
		runePosition = mRunes[4].position;
		runePosition.y = posRY;
		mRunes[4].position = runePosition;

		//------------------

		for (i = 0; i < 5; i++)
			mRunes[i].hidden = true;
		
		// Health meter
		mHealthMeter = UIProgressBar.create(mAfterIngameToolkit, "health_back.png", 0, 0, 2);
		// The progress bar is centred horizontally here, but its y is left for RefreshHealthBar,
		// which slides it under the fixed front frame according to health.
		float posHX = Screen.width / 2f - mHealthMeter.width / 2;
		Vector3 hPos = mHealthMeter.position;
		hPos.x = posHX;
		mHealthMeter.position = hPos;
		int posHZ = gGUIZ;
		hPos = mHealthMeter.position;	
		hPos.z = posHZ;		
		mHealthMeter.position = hPos;
		mHealthMeter.resizeTextureOnChange = true;
		mHealthMeterFront = mAfterIngameToolkit.addSprite("health_front.png", 0, 0, gGUIZ - 1);
		mHealthMeterFront.centerize ();
		posHX = Screen.width / 2f;
		hPos = mHealthMeterFront.position;
		hPos.x = posHX;
		mHealthMeterFront.position = hPos;
		float posHY = -UI.getH(70);
		hPos = mHealthMeterFront.position;
		hPos.y = posHY;
		mHealthMeterFront.position = hPos;
		int posHFZ = gGUIZ - 1;
		hPos = mHealthMeterFront.position;
		hPos.z = posHFZ;
		mHealthMeterFront.position = hPos;

		//---------------
		mHealthBefore = 10000;
		
		// Health price banner
		mHealthPriceBanner = UIButton.create(mAfterIngameToolkit, "health_extension.png", "health_extension.png", 0, 0, gGUIZ-2);
		mHealthPriceBanner.onTouchDown += sender => onHealthPriceBanner();
		mHealthPriceBanner.centerize ();
		mHealthPriceBanner.setTouchOffsets (Common.gBannerEdgeOffsetSize);
		mHealthPriceBanner.hidden = true;
		int iPosX = Screen.width / 2;
		Vector3 vBannerPos = mHealthPriceBanner.position;
		vBannerPos.x = iPosX;
		mHealthPriceBanner.position = vBannerPos;
		float fPosY = -mHealthPriceBanner.height/2;
		vBannerPos = mHealthPriceBanner.position;
		vBannerPos.y = fPosY;
		mHealthPriceBanner.position = vBannerPos;
		mHPBannerY = -mHealthPriceBanner.height/2;
		GamePriceConfig.RefreshActualLevel();
		// The price text is built once from the current level's heal price with a trailing "~"
		// glyph. It does not change later in this class.
		string healText = GamePriceConfig.GetHealPrice().ToString() + "~";
		mHealthPriceText = GuiHandler.The.mPriceNumberFont.addTextInstance(healText, Screen.width / 2, mHealthPriceBanner.height/2 + UI.getRelative (56), 0.85f, (int)(mHealthPriceBanner.position.z - 1), Color.white, UITextAlignMode.CENTER, UITextVerticalAlignMode.MIDDLE);
		mHealthPriceText.hidden = true;
		//---------------

		// Skill button
		mSkillGui = UIButton.create(mAfterIngameToolkit, "progress.png", "progress.png", 0, gGUIZ);
		mSkillGui.centerize ();
		Vector3 guiPos;
		// Side buttons go on the left unless the left-handed option is set, in which case they
		// mirror to the right edge.
		if(Menu_Options.gLeftHanded == false)
		{
			posX = mSideButtonsX;
			guiPos = mSkillGui.position;
			guiPos.x = posX;
			mSkillGui.position = guiPos;
		}
		else
		{
			posX = Screen.width - mSideButtonsX;
			guiPos = mSkillGui.position;
			guiPos.x = posX;
			mSkillGui.position = guiPos;
		}
		// This is a quarter of the screen height down. For example, with height 800, half is 400
		// and y = -400 + 200 = -200, which places the button above the spin banners at -400.
		posY = -mHalfScreenY + mHalfScreenY/2;
		guiPos = mSkillGui.position;
		guiPos.y = posY;
		mSkillGui.position = guiPos;
		posZ = gGUIZ;
		guiPos = mSkillGui.position;
		guiPos.z = posZ;
		mSkillGui.position = guiPos;


		mSkillGui.setTouchOffsets (25);
		mSkillGui.onTouchUpInside += sender => onSkillGui();

		// Skill warning
		mSkillWarning = mAfterIngameToolkit.addSprite("progress_warning.png", 0, 0);
		mSkillWarning.centerize ();
		Vector3 warnPos;
		if(Menu_Options.gLeftHanded == false)
		{
			// The warning badge is nudged rel(20) toward the screen centre and rel(20) up from the
			// skill button, on whichever side the button sits.
			posX = mSkillGui.position.x + UI.getRelative (20);
			warnPos = mSkillWarning.position;
			warnPos.x = posX;
			mSkillWarning.position = warnPos;
		}
		else
		{
			posX = mSkillGui.position.x - UI.getRelative (20);
			warnPos = mSkillWarning.position;
			warnPos.x = posX;
			mSkillWarning.position = warnPos;
		}
		posY = mSkillGui.position.y + UI.getRelative(20);
		warnPos = mSkillWarning.position;
		warnPos.y = posY;
		mSkillWarning.position = warnPos;
		posZ = gGUIZ;
		warnPos = mSkillWarning.position;
		warnPos.z = posZ;
		mSkillWarning.position = warnPos;
		//--------------

		// Pause
		mPauseGui = UIButton.create(mAfterIngameToolkit, "pause.png", "pause.png", 0, gGUIZ);
		mPauseGui.centerize ();
		posX = Screen.width - UI.getW (50);
		Vector3 pausePos = mPauseGui.position;
		pausePos.x = posX;
		mPauseGui.position = pausePos;
		posY = -UI.getH (50);
		pausePos = mPauseGui.position;
		pausePos.y = posY;
		mPauseGui.position = pausePos;
		posZ = gGUIZ;
		pausePos = mPauseGui.position;
		pausePos.z = posZ;
		mPauseGui.position = pausePos;
		mPauseGui.setTouchOffsets (25);
		mPauseGui.onTouchUpInside += sender => onPauseMenuButton();
		//-------------
		
		SetupSpinBanners();
		mSpinThunder = new UISprite[3];
		for(i = 0; i < 3; ++i)
		{
			mSpinThunder[i] = mAfterIngameToolkit.addSprite("spin_full_" + (i + 1) + ".png", 0, 0);
			mSpinThunder[i].centerize();
			Vector3 vPosition = mSpinThunder[i].position;
			float posSTX = mSpinBanners[0].position.x;
			vPosition = mSpinThunder[i].position;
			vPosition.x = posSTX;
			mSpinThunder[i].position = vPosition;
			float posSTY = mSpinBanners[0].position.y;
			vPosition = mSpinThunder[i].position;
			vPosition.y = posSTY;
			mSpinThunder[i].position = vPosition;
			int posSTZ = gGUIZ - 2;
			vPosition = mSpinThunder[i].position;
			vPosition.z = posSTZ;
			mSpinThunder[i].position = vPosition;
			mSpinThunder[i].hidden = true;
		}
		RefreshSpinBar();

		// This is the default multiplier for the red flash alpha. Update resets
		// mRedScreenIntensity to it after every frame that draws the flash.
		gDefaultRedScreenIntensity = 0.25f;
		mRedScreenIntensity = gDefaultRedScreenIntensity;
		mGetCoinTimer = 0;
		mActiveSpinBanner = null;
		mHPBannerState = 0;

		// The HUD starts in menu mode with touch input off on the game toolkits. SetGameMode must
		// be called to make the buttons respond.
		SetMenuMode(false);
	}

	public virtual void RefreshSkillWarning()
	{
		int iUnused = Smashball.GetUnusedSkillPoints();
		// The badge is shown for any nonzero count of unused skill points.
		if(iUnused != 0)
			mSkillWarning.hidden = false;
		else
			mSkillWarning.hidden = true;
	}

	public virtual void onSkillGui()
	{
		// This toggles the skills frame. It opens only when no frame is active, closes only when
		// the skills frame is the active one, and does nothing while the ball is exiting the gate
		// or another frame is open.
		if(Gui_Skills.The && Smashball.gGateExit == false)
		{
			if(Gui_Frame.gActiveFrame == null)
				Gui_Skills.The.Activate();
			else if(Gui_Skills.The == Gui_Frame.gActiveFrame)
				Gui_Skills.The.Deactivate();
		}
	}

	public virtual void RefreshSpinBar()
	{
		if(Game.The && Smashball.The)
		{
			// At max gear there is no next gear to buy, so the price is hidden. Below max gear, a
			// price of 0 clears the text but leaves its hidden flag as it was.
			if(Smashball.The.mGear == Smashball.The.mMaxGear)
				mSpinPriceText.hidden = true;
			else
			{
				int iRealPrice = Game.The.GetNextGearPrice();
				mSpinPriceText.clear();
				if(iRealPrice != 0)
				{
					mSpinPriceText.hidden = false;
					mSpinPriceText.text = iRealPrice.ToString();
				}
			}
		}
	}
	
	public virtual void RefreshCoinNum()
	{
		int iCoin = Smashball.GetCoins();
		mCoinText.clear();
		mCoinText.text = iCoin.ToString();
		mCoinText.hidden = false;
	}
	
	public virtual void RefreshRuneState()
	{
		int iCollected = Game.The.GetCollectedRunesNum();
		
		for(int i = 0; i < 5; ++i)
		{
			// The first iCollected icons are shown; a count above 5 shows all of them, and zero or
			// a negative count hides all.
			if(i < iCollected)
				mRunes[i].hidden = false;
			else
				mRunes[i].hidden = true;
		}
	}

	public virtual void RefreshHealthBar(int aHealth)
	{
		// Only an increase in health starts the bounce, and a bounce already running is not
		// restarted.
		if(aHealth > mHealthBefore && mHealthScaleScange == false)
			mHealthScaleScange = true;

		mHealthHelper = 1.0f/Smashball.The.mMaxHealth;
		
		// This is the health fraction. For example, 30 of 120 health gives 0.25.
		float percentage = (float)aHealth * mHealthHelper;
		
		// This simplifies to frontY + rel(28) - (1 - p) * rel(56). Full health puts the bar
		// rel(28) above the front sprite's centre and zero health rel(28) below it, so it slides
		// down by up to rel(56) as health drops.
		float curPos = -(-mHealthMeterFront.position.y - UI.getRelative(28) + (1 - percentage)* UI.getRelative(56));
		
		Vector3 healthMeterPos  = mHealthMeter.position;
		healthMeterPos.y = curPos;
		mHealthMeter.position = healthMeterPos;
		
		mHealthMeter.setValue(percentage);
		
		mHealthBefore = aHealth;
	}
	
	public virtual void Update() 
	{
		// Escape only opens the pause menu, because it is ignored while any frame, including the
		// pause menu itself, is active or the game is paused.
		if(Input.GetKeyDown(KeyCode.Escape) && Gui_Frame.gActiveFrame == null && Game.The && !Game.mPaused)
		{
			onPauseMenuButton();
		}

		// Despite its name, this also advances the health price banner slide.
		RefreshSpinBannerState();
		
		if(mGetCoinTimer > 0)
		{
			mGetCoinTimer -= Time.deltaTime;
			// The banner hides on the frame the timer crosses zero. Other callers can hide it
			// early through HideGetCoin.
			if(mGetCoinTimer < 0)
			{
				HideGetCoin();
			}
		}
		
		if(mFadeMode != FadeMode.NONE)
		{
			mFadeTimeNow += Time.deltaTime;

			float fAlpha = 0.0f;
			if(mFadeMode == FadeMode.OUT)
			{
				// Mathf.Lerp clamps its t, so alpha reaches 1 once elapsed time passes the limit.
				// With a limit of 0 the division gives infinity and the fade completes on the
				// first frame.
				fAlpha = Mathf.Lerp(0.0f, 1.0f, mFadeTimeNow/mFadeTimeLimit);
				Color modulate = mFadeScreen.manager.material.color;
				modulate.a = fAlpha;
				mFadeScreen.manager.material.color = modulate;
				// A finished fade-out leaves the black screen visible at full alpha; only a
				// fade-in hides it again.
				if(fAlpha >= 1.0f)
					mFadeMode = FadeMode.NONE;
			}
			else if(mFadeMode == FadeMode.IN)
			{
				fAlpha = Mathf.Lerp(0.0f, 1.0f, mFadeTimeNow/mFadeTimeLimit);
				fAlpha = 1.0f - fAlpha;
				Color modulate = mFadeScreen.manager.material.color;
				modulate.a = fAlpha;
				mFadeScreen.manager.material.color = modulate;
				if(fAlpha <= 0.0f)
				{
					mFadeMode = FadeMode.NONE;
					mFadeScreen.hidden = true;
				}
			}
		}

		if(mHealthScaleScange)
		{
			// At 10 radians per second the sine rises and falls back below zero after about 0.31
			// s. The meter grows to at most 1 + 1/25 = 1.04 scale and is then reset to 1.
			mHealthSinAngleJump += 10 * Time.deltaTime;
			float fRes = Mathf.Sin(mHealthSinAngleJump);
			if(fRes < 0)
			{
				mHealthSinAngleJump = 0;
				mHealthScaleScange = false;
				fRes = 0;
			}
			float ratio = 1.0f + fRes/25.0f;
			Vector3 scale = mHealthMeter.localScale;
			scale.x = ratio;
			mHealthMeter.localScale = scale;
			scale.y = ratio;
			mHealthMeter.localScale = scale;
		}

		if(mRedScreenState != 0)
		{
			mRedScreen.hidden = false;
			// For example, 30 damage sets the helper to 0.6, so alpha is 0.6 * 0.25 = 0.15. It
			// decays at 1.5 per second and ends after 0.4 s. The cap of 1 is only reached above
			// 200 damage at default intensity.
			float fAlpha = mRedScreenHelper * mRedScreenIntensity;
			mRedScreenIntensity = gDefaultRedScreenIntensity;
			if(fAlpha > 1.0f)
				fAlpha = 1.0f;

			Color modulate = mRedScreen.manager.material.color;
			modulate.a = fAlpha;
			mRedScreen.manager.material.color = modulate;
			mRedScreenHelper -= 1.5f*Time.deltaTime;
			if(mRedScreenHelper < 0)
			{
				mRedScreenHelper = 0;
				mRedScreenState = 0;
			}
		}
		else if (mRedScreen != null && !mRedScreen.hidden)
		{
			mRedScreen.hidden = true;
		}
	}

	public virtual void  OnDestroy()
	{
		// The material colour persists outside this object, so its alpha is zeroed on teardown to
		// stop a leftover red tint.
		Color modulate = mRedScreen.manager.material.color;
		modulate.a = 0;
		mRedScreen.manager.material.color = modulate;
	}
	
	public virtual void onPauseMenuButton()
	{
		// Button presses are ignored while a level is loading, here and in the other handlers that
		// check it.
		if (Application.isLoadingLevel)
			return;
		
		if (Gui_Frame.gActiveFrame)
		{
			// This toggles pause. When the pause menu is the active frame it continues the game,
			// and when another frame is active the press does nothing.
			if (Gui_Frame.gActiveFrame == Gui_PauseMenu.The) 
				Gui_PauseMenu.The.onContinueButton();
		}
		else
		{
			Gui_PauseMenu.The.Activate();
		}
	}
	
	public static bool IsGameReal()
	{
		// Returns false only when a game exists and some frame is open. With no game, it returns
		// true even if a frame is open.
		return !(Game.The && Gui_Frame.gActiveFrame);
	}
	
	public virtual void onCoinButton()
	{
		PopBuyMenu(BuyContext.GAME_BUTTON);
	}
	
	public virtual void PopBuyMenu()
	{
		PopBuyMenu(BuyContext.AUTOPOP);
	}
	
	/// <summary>
	/// Any context opens the coin store. The get-coins banner is hidden first so it does not linger
	/// behind the store.
	/// </summary>
	public virtual void PopBuyMenu(BuyContext aContext)
	{
		if (Application.isLoadingLevel)
			return;
		
		HideGetCoin();
		
		if (Menu_Store.The)
			Menu_Store.The.Show(true, StoreProductType.COINS);	
	}
	
	public virtual void onQuestButton()
	{
		// The quest frame closes if it is active; otherwise it opens unless no quest is running.
		if(Gui_Quest.The == Gui_Frame.gActiveFrame)
			Gui_Quest.The.Deactivate();
		else if(Game.The.mQuestState != QuestState.INACTIVE)
			Gui_Quest.The.Activate();	
	}
	
	public virtual void onSpinButton()
	{
		if (Application.isLoadingLevel)
			return;
		
		if (Smashball.The && IsGameReal())
		{
			Smashball.The.ButtonRoll();
		}
	}
	
	public virtual void onHealthPriceBanner()
	{	
		// The banner is inert while any frame is open.
		if (Gui_Frame.gActiveFrame)
			return;
		
		int healPrice = GamePriceConfig.GetHealPrice();
		
		int coins = Smashball.GetCoins();
		
		// Without enough coins the store opens instead of healing.
		if(coins < healPrice)
		{
			PopBuyMenu();
		}
		else
		{
			Smashball.The.HealPercent(GameConfig.gBannerHealth);
			
			// Reaching full health is clamped to the maximum and pushes the ball from gear 0 to
			// gear 1. Both branches play the same Boom at the ring position.
			if(Smashball.mHealth >= Smashball.The.mMaxHealth)
			{
				Smashball.The.Boom(Smashball.mRingPos);
				
				if(Smashball.The.mGear == 0)
					Smashball.The.ChangeGear(1);
				
				Smashball.mHealth = Smashball.The.mMaxHealth;
			}
			else
				Smashball.The.Boom(Smashball.mRingPos);
			
			RefreshHealthBar(Smashball.mHealth);

			// Coins are deducted only after the heal is applied, and the heal spending statistic
			// grows by the same price.
			Smashball.AddCoin(-healPrice, true);
			LevelStatistics.gHealSpentCntr += healPrice;

			Audio.PlayVolume("heal", 1.0f);
		}
	}
	
	public virtual void onRuneButton()
	{
		if (Application.isLoadingLevel || GamePriceConfig.gActualLevel == null)
			return;
		
		// There is no unreached rune available
		if(Game.The.FindNextRuneArea() == null)
			PopBuyMenu();
		else
		{
			int actualCoinNum = Smashball.GetCoins();
			if(actualCoinNum < GamePriceConfig.gActualLevel.mRunePrice)
			{
				PopBuyMenu();
				return;
			}

			// When the buy frame is already open, the press confirms it; when some other frame is
			// open, nothing happens.
			if(Gui_Frame.gActiveFrame)
			{
				if(Gui_Frame.gActiveFrame == Gui_Buy.The)
					Gui_Buy.The.onContinueButton();
			}
			else
			{
				Gui_Buy.The.Setup(GamePriceConfig.gActualLevel.mRunePrice, Gui_Buy.ProductType.RUNE);
				Gui_Buy.The.Activate();
			}
		}
	}

	public virtual UIButton GetPickUpBanner(string aPicName)
	{
		// Pickup banners go on the main toolkit at gGUIZ+5, behind the HUD elements. They start
		// hidden and the caller owns and positions them.
		UIButton banner = UIButton.create(mToolkit, aPicName, aPicName, 0, 0, gGUIZ + 5);
		banner.centerize ();
		banner.setTouchOffsets (Common.gBannerEdgeOffsetSize);
		banner.hidden = true;
		
		return banner;
	}

	public virtual void FadeIn(float aTime)
	{
		// Fade-in assumes the black screen is already opaque, as a fade-out leaves it; it only
		// restarts the timer and unhides the sprite if needed.
		if(mFadeScreen.hidden)
			mFadeScreen.hidden = false;

		mFadeMode = FadeMode.IN;
		mFadeTimeLimit = aTime;
		mFadeTimeNow = 0;
	}

	public virtual void FadeOut(float aTime)
	{
		mFadeMode = FadeMode.OUT;
		mFadeScreen.hidden = false;
		mFadeTimeLimit = aTime;
		mFadeTimeNow = 0;
	}

	public virtual void RedScreenDamage(int aDamage)
	{
		// No flash is shown while FBO_Screen.The exists. Hits of 10 damage or less never flash,
		// and a new hit replaces the current flash rather than adding to it.
		if(FBO_Screen.The)
			return;

		if(aDamage > 10)
		{
			mRedScreenState = 1;
			mRedScreenHelper = (float)aDamage * 0.02f;
		}
	}

	public virtual void ShowHealthPriceBanner(bool aShow)
	{
		// A show request is ignored while the banner is already dropping or resting, and a hide
		// request while it is already leaving. This keeps repeated calls from restarting the
		// slide.
		if(aShow && mHPBannerState != 1 && mHPBannerState != 2)
		{
			mHPBannerState = 1;
			mHPBannerSpeed = 800;
			mHealthPriceBanner.hidden = false;
			mHealthPriceText.hidden = false;
			// The banner restarts from y = +height/2, above the top edge, and falls toward
			// mHPBannerY at an initial 800 units per second.
			float fPosY = mHealthPriceBanner.height/2;
			Vector3 vBannerPos = mHealthPriceBanner.position;
			vBannerPos.y = fPosY;
			mHealthPriceBanner.position = vBannerPos;
			float fPriceY = mHealthPriceBanner.height + mHealthPriceBanner.position.y + UI.getRelative (56);
			Vector3 vBannerPrice = mHealthPriceText.position;
			vBannerPrice.y = fPriceY;
			mHealthPriceText.position = vBannerPrice;
		}
		else if(!aShow && mHPBannerState != 3 && mHPBannerState != 4)
		{
			mHPBannerState = 3;
			// Leaving starts slower at 200 and accelerates upward. The banner stays visible until
			// it passes the top edge.
			mHPBannerSpeed = 200;
		}
	}

	public virtual void ShowGetCoin(float aTime)
	{
		// The get-coins banner appears only once the store's product list has arrived with at
		// least one product, so it never points to an empty store.
		if(BuyListenerBase.The && BuyListenerBase.The.mProductListReceived && BuyListenerBase.The.GetProductsNum() != 0)
		{
			mGetCoin.hidden = false;
			mGetCoinTimer = aTime;
		}
	}

	public virtual void HideGetCoin()
	{
		mGetCoinTimer = 0;
		mGetCoin.hidden = true;
	}
	
	public virtual void RefreshSpinBannerState()
	{
		if(mHPBannerState == 1)
		{
			// Speed drops by 600 per second while the banner falls. From 800 it covers the drop
			// before speed turns negative for any banner shorter than about 533 units.
			float fPosY = mHealthPriceBanner.position.y - Time.deltaTime * mHPBannerSpeed;
			Vector3 vBannerPos = mHealthPriceBanner.position;
			vBannerPos.y = fPosY;
			mHealthPriceBanner.position = vBannerPos;
			
			float fPriceY = mHealthPriceBanner.height + mHealthPriceBanner.position.y + UI.getRelative (56);
			Vector3 vBannerPrice = mHealthPriceText.position;
			vBannerPrice.y = fPriceY;
			mHealthPriceText.position = vBannerPrice;
			
			mHPBannerSpeed -= 600 * Time.deltaTime;
			
			// On overshooting the rest position the banner snaps exactly to mHPBannerY, and the
			// price text is realigned to it.
			if(mHealthPriceBanner.position.y < mHPBannerY)
			{
				mHPBannerState = 2;
				float fPosY1 = mHPBannerY;
				Vector3 vBannerPos1 = mHealthPriceBanner.position;
				vBannerPos1.y = fPosY1;
				mHealthPriceBanner.position = vBannerPos1;
				
				float fPriceY1 = mHealthPriceBanner.height + mHealthPriceBanner.position.y + UI.getRelative (56);
				Vector3 vBannerPrice1 = mHealthPriceText.position;
				vBannerPrice1.y = fPriceY1;
				mHealthPriceText.position = vBannerPrice1;
			}
		}
		
		if(mHPBannerState == 3)
		{
			float fPosY = mHealthPriceBanner.position.y + Time.deltaTime * mHPBannerSpeed;
			Vector3 vBannerPos = mHealthPriceBanner.position;
			vBannerPos.y = fPosY;
			mHealthPriceBanner.position = vBannerPos;
			float fPriceY = mHealthPriceBanner.height + mHealthPriceBanner.position.y + UI.getRelative (56);
			Vector3 vBannerPrice = mHealthPriceText.position;
			vBannerPrice.y = fPriceY;
			mHealthPriceText.position = vBannerPrice;
			mHPBannerSpeed += 800 * Time.deltaTime;
			// Once fully above the screen the banner and text are hidden and the state returns to
			// 0, allowing a new show.
			if(mHealthPriceBanner.position.y > mHealthPriceBanner.height/2)
			{
				mHPBannerState = 0;
				mHealthPriceBanner.hidden = true;
				mHealthPriceText.hidden = true;
			}
		}
		
		int i;
		int iState = Smashball.The.GetSpinState();
		int iActualGear = Smashball.The.mGear;
		// A gear change hides every other gear's banner and swaps the active one. Making the new
		// banner visible is left to the state branches below.
		if(mSpinBanners[iActualGear] != null && mActiveSpinBanner != mSpinBanners[iActualGear])
		{
			for(i = 0; i < Smashball.gSkinConfig.mMaxGear + 1; ++i)
			{
				if(i == iActualGear)
					mActiveSpinBanner = mSpinBanners[i];
				else
					mSpinBanners[i].hidden = true;
			}
		}
		
		if(iActualGear == Smashball.gSkinConfig.mMaxGear)
		{
			// At max gear with thunder active, the banner and price give way to three thunder
			// frames. These cycle every 0.08 s, so each frame shows for 0.08 s and the loop
			// repeats every 0.24 s.
			if(Smashball.The.mSkillThunder != 0)
			{
				if(mActiveSpinBanner.hidden == false)
					mActiveSpinBanner.hidden = true;
				
				if(mSpinPriceText.hidden == false)
					mSpinPriceText.hidden = true;
					
				mSpinThunderTime += Time.deltaTime;
				if(mSpinThunderTime > 0.08f)
				{
					mSpinThunderTime -= 0.08f;
					mSpinThunderIndex += 1;
					mSpinThunderIndex %= 3;
					for(i = 0; i < 3; ++i)
					{
						if(i == mSpinThunderIndex)
							mSpinThunder[i].hidden = false;
						else
							mSpinThunder[i].hidden = true;
					}
				}
			}
			else
			{	
				if(mActiveSpinBanner.hidden == true)
					mActiveSpinBanner.hidden = false;

				// The alpha check limits the colour and text updates to frames where the value
				// actually changes.
				if(mActiveSpinBanner.color.a != 1.0f)
				{
					Color cModulate = mActiveSpinBanner.color;
					cModulate.a = 1.0f;
					mActiveSpinBanner.color = cModulate;
					
					mSpinPriceText.hidden = false;
					mSpinPriceText.setAlpha(1.0f);
				}
			}
		}
		else
		{
			// Below max gear, any thunder left from a previous max-gear phase is hidden and its
			// cycle reset.
			if(mSpinThunder[0].hidden == false || mSpinThunder[1].hidden == false || mSpinThunder[2].hidden == false)
			{
				mSpinThunderIndex = 0;
				mSpinThunderTime = 0;
				mSpinThunder[0].hidden = true;
				mSpinThunder[1].hidden = true;
				mSpinThunder[2].hidden = true;
			}

			// Spin state 0 shows the banner fully opaque and state 1 dims it and its price to 0.3.
			// Other states leave it unchanged.
			if(iState == 0)
			{
				if(mActiveSpinBanner.hidden == true)
					mActiveSpinBanner.hidden = false;
				
				if(mActiveSpinBanner.color.a != 1.0f)
				{
					Color cModulate = mActiveSpinBanner.color;
					cModulate.a = 1.0f;
					mActiveSpinBanner.color = cModulate;
					
					mSpinPriceText.hidden = false;
					mSpinPriceText.setAlpha(1.0f);
				}
			}
			if(iState == 1)
			{
				if(mActiveSpinBanner.hidden == true)
					mActiveSpinBanner.hidden = false;

				if(mActiveSpinBanner.color.a != 0.3f)
				{
					Color cModulate = mActiveSpinBanner.color;
					cModulate.a = 0.3f;
					mActiveSpinBanner.color = cModulate;
					
					mSpinPriceText.hidden = false;
					mSpinPriceText.setAlpha(0.3f);
				}
			}
		}
	}

	public virtual void ShutDown()
	{
		// This deactivates the two game toolkits outright, unlike SetInactive, which only turns
		// off their touch input.
		mAfterIngameToolkit.gameObject.SetActiveRecursively(false);
		mToolkit.gameObject.SetActiveRecursively(false);
	}

	public virtual void SetInactive()
	{
		if(mToolkit)
			mToolkit.checkTouchInput = false;

		if(mAfterIngameToolkit)
			mAfterIngameToolkit.checkTouchInput = false;
		
		// Menu and popup toolkits are deactivated entirely, and each toolkit is null-checked so
		// unassigned slots are skipped.
		if(mMenuToolkit)
			mMenuToolkit.gameObject.active = false;
		
		if(mMenuTextToolkit)
			mMenuTextToolkit.gameObject.active = false;
		
		if(mPopToolkit)
			mPopToolkit.gameObject.active = false;

		if(mPopTextToolkit)
			mPopTextToolkit.gameObject.active = false;
	}

	public virtual void SetMenuMode(bool aWithPopGui)
	{
		if(mToolkit)
			mToolkit.checkTouchInput = false;

		if(mAfterIngameToolkit)
			mAfterIngameToolkit.checkTouchInput = false;
		
		if(mMenuToolkit)
			mMenuToolkit.gameObject.active = true;
		
		if(mMenuTextToolkit)
			mMenuTextToolkit.gameObject.active = true;


		// Popup toolkits are only switched on when asked; with false they keep their previous
		// active state.
		if(aWithPopGui)
		{
			if(mPopToolkit)
				mPopToolkit.gameObject.active = true;
			
			if(mPopTextToolkit)
				mPopTextToolkit.gameObject.active = true;
		}
	}

	public virtual void SetGameMode()
	{
		if(mToolkit)
			mToolkit.checkTouchInput = true;

		if(mAfterIngameToolkit)
			mAfterIngameToolkit.checkTouchInput = true;
		
		if(mMenuToolkit)
			mMenuToolkit.gameObject.active = false;
		
		if(mMenuTextToolkit)
			mMenuTextToolkit.gameObject.active = false;
		
		if(mPopToolkit)
			mPopToolkit.gameObject.active = false;

		if(mPopTextToolkit)
			mPopTextToolkit.gameObject.active = false;
	}

	public virtual void BallSkinChanged()
	{
		// SetupSpinBanners rebuilds only if the new skin's max gear differs from the one last
		// built, since sprite names depend on max gear.
		SetupSpinBanners();
		if(Gui_Skills.The)
			Gui_Skills.The.SetupBallSkin();
	}

	public virtual void SetupSpinBanners()
	{
		if(mLastSetupGears == Smashball.gSkinConfig.mMaxGear)
			return;

		int i;
		
		//destroy old spin banners
		for(i = 0; i < 6; ++i)
		{
			// Old banners are removed from the toolkit, not just hidden, so a rebuild does not
			// stack sprites.
			if(mSpinBanners[i] != null)
			{
				mAfterIngameToolkit.removeElement(mSpinBanners[i]);
				mSpinBanners[i] = null;
			}
		}
		
		//destroy old spin text object
		if(mSpinPriceText != null)
		{
			mSpinPriceText.clear();
			mSpinPriceText = null;
		}
		
		for(i = 0; i < Smashball.GetMaxGear() + 1; ++i)
		{			
			// Sprite names combine the skin's max gear and the gear index. For example, max gear 3
			// loads spin_3.0.png to spin_3.3.png.
			mSpinBanners[i] = UISimpleButton.create(mAfterIngameToolkit, "spin_" + Smashball.gSkinConfig.mMaxGear + "." + i + ".png", 0, 0);
			mSpinBanners[i].centerize();
			mSpinBanners[i].setTouchOffsets(Common.gBannerEdgeOffsetSize);
			Vector3 bannPos;

			if(Menu_Options.gLeftHanded == false)
			{
				float posX = mSideButtonsX;
				bannPos = mSpinBanners[i].position;
				bannPos.x = posX;
				mSpinBanners[i].position = bannPos;
			}
			else
			{
				float posX = Screen.width - mSideButtonsX;
				bannPos = mSpinBanners[i].position;
				bannPos.x = posX;
				mSpinBanners[i].position = bannPos;
			}
			float posY = -mHalfScreenY;
			bannPos = mSpinBanners[i].position;
			bannPos.y = posY;
			mSpinBanners[i].position = bannPos;
			int posZ = gGUIZ;
			bannPos = mSpinBanners[i].position;
			bannPos.z = posZ;
			mSpinBanners[i].position = bannPos;
			mSpinBanners[i].hidden = true;
			// Spin fires on touch down rather than touch up, so the roll starts as soon as the
			// banner is pressed.
			mSpinBanners[i].onTouchDown += sender => onSpinButton();
		}
		
		//create new spin text object
		mSpinPriceText = mPriceNumberFont.addTextInstance(string.Empty, mSpinBanners[0].position.x + PriceTag.gXOffset, -mSpinBanners[0].position.y + PriceTag.gYOffset, 1, gGUIZ - 2);
		mSpinPriceText.setAlignMode (UITextAlignMode.CENTER, UITextVerticalAlignMode.MIDDLE);

		mLastSetupGears = Smashball.gSkinConfig.mMaxGear;
	}
	
	public virtual void OnApplicationPause(bool aPause)
	{
		// When the app is backgrounded during play, with the pause button showing, the pause menu
		// opens. The player then returns to a paused game.
		if(aPause && mPauseGui != null && mPauseGui.hidden == false)
	    	if (Game.The && Game.mPaused == false)
				onPauseMenuButton();
	}
}
