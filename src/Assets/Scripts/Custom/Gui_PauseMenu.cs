/*
 * A pause and level-start frame that lays out a row of buttons and a minimap, and pauses the game
 * while it is shown. Start builds every button and map icon, reads the four level corner markers,
 * and then calls Deactivate so the frame begins closed. Activate shows one of two button sets,
 * chosen by the static gFirstTimeInfo flag. The start-of-level set is Play and Quest; the resume
 * set is Continue, Exit, Shop and the debug buttons. Activate then places the map icons and pauses
 * the game. Continue or Play calls StartOrResume, which unpauses the game and, on its first call
 * only, does one-time level setup and clears the flag.
 */
using UnityEngine;

[System.Serializable]
public class Gui_PauseMenu : Gui_Frame
{
	/// <summary>
	/// Set in Start. Update compares it with Gui_Frame.gActiveFrame so that Escape only works while
	/// this frame is the active one.
	/// </summary>
	[System.NonSerialized]
	public static Gui_PauseMenu The;

	public UITextButton mExitButton;
	public UITextButton mContinueButton;
	public UITextButton mShopButton;
	public UITextButton mPlayButton;
	public UITextButton mQuestButton;
	public UITextButton mTest1Button;
	public UITextButton mTest2Button;

	public UIToolkit mMapToolkit;
	public UIToolkit mOnMapToolkit;

	public UISprite mMap;
	/// <summary>
	/// Chosen in Start: 2 on HD, 0.8 on narrow screens, 1 otherwise. It scales the map sprite, the
	/// offsets in ConvertToMap and the bounds in RefreshPositions alike, so icons stay aligned with
	/// the map.
	/// </summary>
	public float mMapScale;

	public UISprite mArrowRune;
	public UISprite mArrowExit;
	public UISprite mArrowYou;
	public UISprite mArrowNext;
	public UISprite mPlayer;
	public UISprite mGate;
	/// <summary>
	/// Always five sprites. RefreshPositions uses slot i for entry i of Game.The.mActiveRuneAreas,
	/// so this size limits how many rune areas can be drawn.
	/// </summary>
	public UISprite[] mRunes;
	public UISprite mRuneLit;

	[System.NonSerialized]
	public static bool gFirstTimeInfo = true;

	/// <summary>
	/// World positions of the LevelRect corner children, read once in Start. ConvertToMap uses mLL
	/// with mRL for the x span and mLL with mLU for the z span.
	/// </summary>
	public Vector3 mRU;
	public Vector3 mLU;
	public Vector3 mRL;
	public Vector3 mLL;

	public override void Awake()
	{
		// The flag is static, so it would otherwise keep its value from a previous level;
		// resetting it makes each new level open with the start set.
		gFirstTimeInfo = true;
	}

	public override void Start ()
	{
		The = this;

		string lLevelName = Menu_LevelSelect.GetLevelName(Game.gLevel);
		// Levels without a name get a generic title.
		if(lLevelName == string.Empty) lLevelName = "Paused";

		if(IsNarrow())
			SetupFrame(14, 9, lLevelName, 24, 12);
		else
			SetupFrame(13, 10, lLevelName, 24, 12);

		// Both values are in base units; spacing is scaled by mHDh. Bottom-row buttons sit one
		// spacing above the bottom of mBgRect, while debug buttons sit one and two spacings below
		// its top.
		int lButtonSpacing = 90;
		int lMarginBottom = 15;

		if(Debug.isDebugBuild)
		{
			mTest1Button = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_DEBUG_STORY), 0, 0);
			mTest1Button.centerize();
			// Buttons use three horizontal slots: centre minus 240*mHDw, centre, and centre plus
			// 240*mHDw. For example, with width 960 and mHDw 1 these give 240, 480 and 720.
			float lTestButtonX = Screen.width/2 - 240 * mHDw;
			mTest1Button.position = new Vector3(lTestButtonX, mTest1Button.position.y, mTest1Button.position.z);
			float lRealY = (-mBgRect.y) - lButtonSpacing * mHDh; 
			mTest1Button.position = new Vector3(mTest1Button.position.x, lRealY, mTest1Button.position.z);
			// Buttons and the map share depth mMainZ-1; the map icons use mMainZ-2 so they sort on
			// a different layer from the map.
			int lZ = mMainZ-1;
			mTest1Button.position = new Vector3(mTest1Button.position.x, mTest1Button.position.y, lZ);	
			mTest1Button.onTouchUpInside += sender => onTest1Button();

			mTest2Button = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_DEBUG_COINS), 0, 0);
			mTest2Button.centerize();
			float lTestButton2X = Screen.width/2 - 240 * mHDw;
			mTest2Button.position = new Vector3(lTestButton2X, mTest2Button.position.y, mTest2Button.position.z);
			float lRealY2 = (-mBgRect.y) - 2*lButtonSpacing * mHDh; 
			mTest2Button.position = new Vector3(mTest2Button.position.x, lRealY2, mTest2Button.position.z);
			int lZ2 = mMainZ-1;
			mTest2Button.position = new Vector3(mTest2Button.position.x, mTest2Button.position.y, lZ2);	
			mTest2Button.onTouchUpInside += sender => onTest2Button();
		}	
		
		// Resume row: Exit takes the left slot, Shop the middle and Continue the right.
		mExitButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_MENU), 0, 0);
		mExitButton.centerize();
		float lExitButtonX = Screen.width/2 - 240 * mHDw;
		mExitButton.position = new Vector3(lExitButtonX, mExitButton.position.y, mExitButton.position.z);
		float lExitButtonRealY = (-mBgRect.y) - mBgRect.height + lButtonSpacing * mHDh; 
		mExitButton.position = new Vector3(mExitButton.position.x, lExitButtonRealY, mExitButton.position.z);
		int lExitButtonZ = mMainZ-1;
		mExitButton.position = new Vector3(mExitButton.position.x, mExitButton.position.y, lExitButtonZ);	
		mExitButton.onTouchUpInside += sender => onExitButton();
	
		mContinueButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_RESUME), 0, 0);
		mContinueButton.centerize();
		float lContinueButtonX = Screen.width/2 + 240 * mHDw;
		mContinueButton.position = new Vector3(lContinueButtonX, mContinueButton.position.y, mContinueButton.position.z);
		float lContinueButtonRealY = (-mBgRect.y) - mBgRect.height + lButtonSpacing * mHDh; 
		mContinueButton.position = new Vector3(mContinueButton.position.x, lContinueButtonRealY, mContinueButton.position.z);
		int lContinueButtonZ = mMainZ-1;
		mContinueButton.position = new Vector3(mContinueButton.position.x, mContinueButton.position.y, lContinueButtonZ);	
		mContinueButton.onTouchUpInside += sender => onContinueButton();

		mShopButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_SHOP), 0, 0);
		mShopButton.centerize();
		float lShopButtonX = Screen.width/2;
		mShopButton.position = new Vector3(lShopButtonX, mShopButton.position.y, mShopButton.position.z);
		float lShopButtonRealY = (-mBgRect.y) - mBgRect.height + lButtonSpacing * mHDh; 
		mShopButton.position = new Vector3(mShopButton.position.x, lShopButtonRealY, mShopButton.position.z);
		int lShopButtonZ = mMainZ-1;
		mShopButton.position = new Vector3(mShopButton.position.x, mShopButton.position.y, lShopButtonZ);	
		mShopButton.onTouchUpInside += sender => onShopButton();

		mPlayButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_PLAY), 0, 0);
		mPlayButton.centerize();
		// Play shares slots with the resume buttons. It takes the right slot when Quest exists and
		// the middle slot otherwise. Activate never shows Play together with Continue or Shop.
		if(Gui_Quest.The)
		{
			float lPlayButtonX = Screen.width/2 + 240 * mHDw;
			mPlayButton.position = new Vector3(lPlayButtonX, mPlayButton.position.y, mPlayButton.position.z);
			float lPlayButtonRealY = (-mBgRect.y) - mBgRect.height + lButtonSpacing * mHDh;
			mPlayButton.position = new Vector3(mPlayButton.position.x, lPlayButtonRealY, mPlayButton.position.z);
		}
		else
		{
			float lPlayButtonX = Screen.width/2;
			mPlayButton.position = new Vector3(lPlayButtonX, mPlayButton.position.y, mPlayButton.position.z);
			float lPlayButtonRealY = (-mBgRect.y) - mBgRect.height + lButtonSpacing * mHDh;
			mPlayButton.position = new Vector3(mPlayButton.position.x, lPlayButtonRealY, mPlayButton.position.z);
		}
		int lPlayButtonZ = mMainZ-1;
		mPlayButton.position = new Vector3(mPlayButton.position.x, mPlayButton.position.y, lPlayButtonZ);	
		// Play uses the Continue handler, so starting the level also goes through StartOrResume.
		mPlayButton.onTouchUpInside += sender => onContinueButton();

		// Play stays hidden until Activate runs with gFirstTimeInfo set.
		mPlayButton.hidden = true;

		if(Gui_Quest.The)
		{
			mQuestButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_QUEST), 0, 0);
			mQuestButton.centerize();
			float lQuestButtonX = Screen.width/2 - 240 * mHDw;
			mQuestButton.position = new Vector3(lQuestButtonX, mQuestButton.position.y, mQuestButton.position.z);
			float lQuestButtonRealY = (-mBgRect.y) - mBgRect.height + lButtonSpacing * mHDh;
			mQuestButton.position = new Vector3(mQuestButton.position.x, lQuestButtonRealY, mQuestButton.position.z);
			int lQuestButtonZ = mMainZ-1;
			mQuestButton.position = new Vector3(mQuestButton.position.x, mQuestButton.position.y, lQuestButtonZ);	
			mQuestButton.onTouchUpInside += sender => onQuestButton();
		}

		// The map texture is chosen by the level identifier. Its x is the screen centre and its y
		// is derived from half the screen height plus the bottom margin.
		mMap = mMapToolkit.addSprite(Game.gLevel + ".png", 0, 0);
		mMap.centerize();
		int lMapX = Screen.width/2;
		mMap.position = new Vector3(lMapX, mMap.position.y, mMap.position.z);
		int lMapY = -Screen.height/2 + lMarginBottom;
		mMap.position = new Vector3(mMap.position.x, lMapY, mMap.position.z);
		int lMapZ = mMainZ-1;
		mMap.position = new Vector3(mMap.position.x, mMap.position.y, lMapZ);	

		// HD is checked first, so an HD narrow screen still gets scale 2.
		if(UI.isHD())
			mMapScale = 2f;
		else if(IsNarrow())
			mMapScale = 0.8f;
		else
			mMapScale = 1f;

		mMap.localScale *= mMapScale;
		
		int i;
		//runes
		mRunes = new UISprite[5];
		// Icons are created at the origin and hidden. RefreshPositions gives them their real map
		// positions.
		for(i = 0; i < 5; i++)
		{
			mRunes[i] = mOnMapToolkit.addSprite("map_icon_rune.png", 0,0);
			mRunes[i].centerize();
			int lRuneX = 0;
			mRunes[i].position = new Vector3(lRuneX, mRunes[i].position.y, mRunes[i].position.z);
			int lRuneY = 0;
			mRunes[i].position = new Vector3(mRunes[i].position.x, lRuneY, mRunes[i].position.z);
			int lRuneZ = mMainZ-2;
			mRunes[i].position = new Vector3(mRunes[i].position.x, mRunes[i].position.y, lRuneZ);
			mRunes[i].hidden = true;
		}
		
		//runeLit
		mRuneLit = mOnMapToolkit.addSprite("map_icon_rune_lit.png", 0,0);
		mRuneLit.centerize();
		int lRuneLitX = 0;
		mRuneLit.position = new Vector3(lRuneLitX, mRuneLit.position.y, mRuneLit.position.z);
		int lRuneLitY = 0;
		mRuneLit.position = new Vector3(mRuneLit.position.x, lRuneLitY, mRuneLit.position.z);
		int lRuneLitZ = mMainZ-2;
		mRuneLit.position = new Vector3(mRuneLit.position.x, mRuneLit.position.y, lRuneLitZ);
		
		mRuneLit.hidden = true;
		
		//exit
		mGate = mOnMapToolkit.addSprite("map_icon_portal.png", 0,0);
		mGate.centerize();
		int lGateX = 0;
		mGate.position = new Vector3(lGateX, mGate.position.y, mGate.position.z);
		int lGateY = 0;
		mGate.position = new Vector3(mGate.position.x, lGateY, mGate.position.z);
		int lGateZ = mMainZ-2;
		mGate.position = new Vector3(mGate.position.x, mGate.position.y, lGateZ);
		
		mGate.hidden = true;
		
		//player
		mPlayer = mOnMapToolkit.addSprite("map_icon_player.png", 0,0);
		mPlayer.centerize();
		int lPlayerX = 0;
		mPlayer.position = new Vector3(lPlayerX, mPlayer.position.y, mPlayer.position.z);
		int lPlayerY = 0;
		mPlayer.position = new Vector3(mPlayer.position.x, lPlayerY, mPlayer.position.z);
		int lPlayerZ = mMainZ-2;
		mPlayer.position = new Vector3(mPlayer.position.x, mPlayer.position.y, lPlayerZ);
		
		mPlayer.hidden = true;
		
		// Helper arrows exist only for the level at index 0. Elsewhere they stay null, which is
		// why RefreshPositions and Deactivate check them before use.
		if(Menu_LevelSelect.GetLevelIndex(Game.gLevel) == 0)
		{
			//rune helper
			mArrowRune = mOnMapToolkit.addSprite("helper_rune_key.png", 0,0);
			mArrowRune.centerize();
			int lArrowRuneX = 0;
			mArrowRune.position = new Vector3(lArrowRuneX, mArrowRune.position.y, mArrowRune.position.z);
			int lArrowRuneY = 0;
			mArrowRune.position = new Vector3(mArrowRune.position.x, lArrowRuneY, mArrowRune.position.z);
			int lArrowRuneZ = mMainZ-2;
			mArrowRune.position = new Vector3(mArrowRune.position.x, mArrowRune.position.y, lArrowRuneZ);
			
			mArrowRune.hidden = true;
			
			//exit helper
			mArrowExit = mOnMapToolkit.addSprite("helper_exit.png", 0,0);
			mArrowExit.centerize();
			int lArrowExitX = 0;
			mArrowExit.position = new Vector3(lArrowExitX, mArrowExit.position.y, mArrowExit.position.z);
			int lArrowExitY = 0;
			mArrowExit.position = new Vector3(mArrowExit.position.x, lArrowExitY, mArrowExit.position.z);
			int lArrowExitZ = mMainZ-2;
			mArrowExit.position = new Vector3(mArrowExit.position.x, mArrowExit.position.y, lArrowExitZ);
			
			mArrowExit.hidden = true;
			
			//next rune helper
			mArrowNext = mOnMapToolkit.addSprite("helper_next_rune.png", 0,0);
			mArrowNext.centerize();
			int lArrowNextX = 0;
			mArrowNext.position = new Vector3(lArrowNextX, mArrowNext.position.y, mArrowNext.position.z);
			int lArrowNextY = 0;
			mArrowNext.position = new Vector3(mArrowNext.position.x, lArrowNextY, mArrowNext.position.z);
			int lArrowNextZ = mMainZ-2;
			mArrowNext.position = new Vector3(mArrowNext.position.x, mArrowNext.position.y, lArrowNextZ);
			
			mArrowNext.hidden = true;
			
			//you helper
			mArrowYou = mOnMapToolkit.addSprite("helper_you.png", 0,0);
			mArrowYou.centerize();
			int lArrowYouX = 0;
			mArrowYou.position = new Vector3(lArrowYouX, mArrowYou.position.y, mArrowYou.position.z);
			int lArrowYouY = 0;
			mArrowYou.position = new Vector3(mArrowYou.position.x, lArrowYouY, mArrowYou.position.z);
			int lArrowYouZ = mMainZ-2;
			mArrowYou.position = new Vector3(mArrowYou.position.x, mArrowYou.position.y, lArrowYouZ);
			
			mArrowYou.hidden = true;
		}


		// The scene must contain a LevelRect object with RU, LU, RL and LL children, because Start
		// reads their transforms with no check.
		GameObject lRect = GameObject.Find("LevelRect");
		mRU = Common.Find("RU", lRect).transform.position;
		mLU = Common.Find("LU", lRect).transform.position;
		mRL = Common.Find("RL", lRect).transform.position;
		mLL = Common.Find("LL", lRect).transform.position;

		// Hides everything created above, so the frame starts closed until something calls
		// Activate.
		Deactivate();
	}

	public override void onShopButton()
	{
		// Hiding the frame does not unpause the game; only StartOrResume does that.
		Deactivate();

		GuiHandler.The.PopBuyMenu(BuyContext.GAME_BUTTON);
	}

	public override void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && Gui_PauseMenu.The == Gui_Frame.gActiveFrame)
		{
			onContinueButton();	
		}	
	}

	public override void onExitButton()
	{
		Deactivate();
		Gui_AreYouSure.The.Activate();
	}

	/// <summary>
	/// Unpauses the game on every call. The one-time block restores a saved screen sleep timeout if
	/// sleep is currently disabled and the saved value is positive. It also spawns the storyline
	/// prefab for this level if none exists, and shows the arena frame if it is flagged. Clearing
	/// the flag afterwards means later resumes skip all of this. Being static, it can run without a
	/// menu instance.
	/// </summary>
	public static void StartOrResume()
	{
		Game.The.Pause(false);

		if(gFirstTimeInfo)
		{
			if(Screen.sleepTimeout == SleepTimeout.NeverSleep && Menu_StartScreen.gSaveScreenTimeOut > 0)
				Screen.sleepTimeout = Menu_StartScreen.gSaveScreenTimeOut;
			
			if(!Menu_Storyline.The)
			{
				// The prefab name ends with the level index, so index 3 loads "GUI - storyline3".
				// If no such resource exists, Load returns null and nothing is spawned.
				GameObject obj = (GameObject)Resources.Load("GUI - storyline" + Game.The.mLevelIndex, typeof(GameObject));
				if(obj)
					GameObject.Instantiate(obj);
			}

			if(Gui_ArenaMulti.The && Gui_ArenaMulti.The.mShowIt)
				Gui_ArenaMulti.The.Activate();
			
			gFirstTimeInfo = false;
		}			
	}

	public override void onContinueButton()
	{
		// Resumes only when paused. Otherwise it reopens the frame, and Activate then pauses the
		// game.
		if(Game.mPaused)
		{
			StartOrResume();
			
			Deactivate();
		}
		else //just in case
			Activate();	
	}
	
	public virtual void onQuestButton()
	{
		if(Gui_Quest.The)
		{
			Deactivate();
			
			Gui_Quest.The.Activate();
		}
	}

	/// <summary>
	/// Normalises world x over LL..RL and world z over LL..LU to 0..1, then recentres to -0.5..0.5.
	/// It multiplies by 512 by 354 map pixels and by mMapScale, and offsets the result from the map
	/// centre. For example, a point at RL's x gives 0.5*512 = 256, or 512 at scale 2, to the right
	/// of the map centre. LL must differ from RL in x and from LU in z, or the division is by zero.
	/// </summary>
	public virtual Vector2 ConvertToMap(Vector3 aPos)
	{
		Vector2 lTarget = new Vector2();

		float x = (aPos.x-mLL.x) / (mRL.x-mLL.x);
		float y = (aPos.z-mLL.z) / (mLU.z-mLL.z);

		x -= 0.5f;
		y -= 0.5f;

		x *= 512;
		y *= 354;

		x *= mMapScale;
		y *= mMapScale;

		lTarget.x = mMap.position.x + x;
		lTarget.y = mMap.position.y + y;
	
		return lTarget;
	}

	public virtual void RefreshPositions()
	{
		// The camera position is converted only to give the player icon its heading.
		Vector3 lPos = CameraMove.gMain.transform.position;
		Vector2 lCamPos = new Vector2();
		lCamPos = ConvertToMap(lPos);

		Vector3 lPos2 = Smashball.mRingPos;
		Vector2 lRingPos = new Vector2();
		lRingPos = ConvertToMap(lPos2);

		float lPlayerX = lRingPos.x;
		mPlayer.position = new Vector3(lPlayerX, mPlayer.position.y, mPlayer.position.z);
		float lPlayerY = lRingPos.y;
		mPlayer.position = new Vector3(mPlayer.position.x, lPlayerY, mPlayer.position.z);

		bool lInside = true;

		float lDifX = mPlayer.position.x - mMap.position.x;
		float lDifY = mPlayer.position.y - mMap.position.y;

		// The half-extents are the map's half size (256 by 177) plus 10. A ball beyond them leaves
		// the player icon hidden, as Deactivate left it.
		float lMapSizeX = 266;
		float lMapSizeY = 187;

		lMapSizeX *= mMapScale;
		lMapSizeY *= mMapScale;

		if(lDifX > lMapSizeX || lDifX < -lMapSizeX) lInside = false;
		if(lDifY > lMapSizeY || lDifY < -lMapSizeY) lInside = false;

		if(lInside)
		{
			Vector2 lDif = lRingPos - lCamPos;
			// Atan2(x, y) measures from map up toward right, and the result is then negated modulo
			// 360. So a camera-to-ball direction straight up gives 360, and one to the right gives
			// 270.
			float lAngle = Mathf.Atan2(lDif.x, lDif.y) * Mathf.Rad2Deg;

			lAngle = 360 - lAngle;

			mPlayer.eulerAngles = new Vector3(mPlayer.eulerAngles.x, mPlayer.eulerAngles.y, lAngle);
			mPlayer.hidden = false;

			// All four helper arrows are created together, so checking mArrowExit also covers
			// mArrowYou.
			if(mArrowExit != null)
			{
				mArrowYou.position = mPlayer.position;
				// Offsets the helper from the icon by half its height less 10. For example, a
				// height of 60 lowers y by 20.
				float lYouY = mArrowYou.position.y - (mArrowYou.height/2.0f - 10);
				mArrowYou.position = new Vector3(mArrowYou.position.x, lYouY, mArrowYou.position.z);
				
				mArrowYou.hidden = false;; 
			}
		}


		// The gate icon is shown only while Game.The.mGate exists; otherwise it is hidden again.
		if(Game.The.mGate)
		{
			lRingPos = ConvertToMap(Game.The.mGate.transform.position);

			float lGateX = lRingPos.x;
			mGate.position = new Vector3(lGateX, mGate.position.y, mGate.position.z);
			float lGateY = lRingPos.y;
			mGate.position = new Vector3(mGate.position.x, lGateY, mGate.position.z);

			mGate.hidden = false;

			if(mArrowExit != null)
			{
				mArrowExit.position = mGate.position;
				float lExitY = mArrowExit.position.y - (mArrowExit.height/2.0f - 10);
				mArrowExit.position = new Vector3(mArrowExit.position.x, lExitY, mArrowExit.position.z);
				
				mArrowExit.hidden = false;
			}
		}
		else mGate.hidden = true;

		// Inactive areas hide their slot. The area whose indicator is Indicator.gRune is drawn
		// with the single lit sprite at the indicator owner's position, and its own slot is left
		// as it was. Every other area is drawn in its slot at its transform position.
		for(int i = 0; i < Game.The.mActiveRuneAreas.Count; i++)
		{
			RuneArea lArea = Game.The.mActiveRuneAreas[i];

			if(!lArea.gameObject.active)
			{
				mRunes[i].hidden = true;
			}
			else
			if(lArea.mIndicator == Indicator.gRune)
			{
				Vector3 lPos3 =  lArea.mIndicator.GetOwnerPosition();

				lRingPos = ConvertToMap(lPos3);

				float lRuneLitX = lRingPos.x;
				mRuneLit.position = new Vector3(lRuneLitX, mRuneLit.position.y, mRuneLit.position.z);
				float lRuneLitY = lRingPos.y;
				mRuneLit.position = new Vector3(mRuneLit.position.x, lRuneLitY, mRuneLit.position.z);

				mRuneLit.hidden = false;

				if(mArrowNext != null)
				{
					mArrowNext.position = mRuneLit.position;
					float lNextY = mArrowNext.position.y - (mArrowNext.height/2.0f + 10);
					mArrowNext.position = new Vector3(mArrowNext.position.x, lNextY, mArrowNext.position.z);
					
					mArrowNext.hidden = false;
				}
			}
			else
			{
				lRingPos = ConvertToMap(lArea.gameObject.transform.position);

				float lRunesX = lRingPos.x;
				mRunes[i].position = new Vector3(lRunesX, mRunes[i].position.y, mRunes[i].position.z);
				float lRunesY = lRingPos.y;
				mRunes[i].position = new Vector3(mRunes[i].position.x, lRunesY, mRunes[i].position.z);

				mRunes[i].hidden = false;

				// The rune helper marks only the last list entry, and only when that entry is
				// active and not the lit one.
				if(i == Game.The.mActiveRuneAreas.Count-1 && mArrowRune != null)
				{
					mArrowRune.position = mRunes[i].position;
					// Unlike the other helpers, this one is offset upward in y by half its height
					// less 10.
					float lRuneY = mArrowRune.position.y + (mArrowRune.height/2.0f - 10);
					mArrowRune.position = new Vector3(mArrowRune.position.x, lRuneY, mArrowRune.position.z);
					
					mArrowRune.hidden = false;
				}
			}
		}
	}

	public override void Activate()
	{
		// The base frame is activated before the buttons are shown.
		base.Activate();

		if(gFirstTimeInfo)
		{
			mPlayButton.hidden = false;
			if(mQuestButton != null) mQuestButton.hidden = false;
		}
		else
		{
			if(mTest1Button != null) mTest1Button.hidden = false;
			if(mTest2Button != null) mTest2Button.hidden = false;
			mContinueButton.hidden = false;
			mExitButton.hidden = false;
			if(mShopButton != null) mShopButton.hidden = false;
		}

		// Game.The is checked so the frame can open without a running game. UpdateRuneIndicator
		// runs before RefreshPositions, which compares each area's indicator with Indicator.gRune.
		if(Game.The)
		{
			Game.The.UpdateRuneIndicator();
			RefreshPositions();

			Game.The.Pause(true);
		}
	}
	
	/// <summary>
	/// Hides both button sets, every map icon and every helper, and re-enables the global rune
	/// indicator if there is one. The base frame is deactivated last. This does not unpause the
	/// game.
	/// </summary>
	public override void Deactivate()
	{
		if(mTest1Button != null) mTest1Button.hidden = true;
		if(mTest2Button != null) mTest2Button.hidden = true;
		mContinueButton.hidden = true;
		mExitButton.hidden = true;
		if(mShopButton != null) mShopButton.hidden = true;

		mPlayButton.hidden = true;
		if(mQuestButton != null) mQuestButton.hidden = true;

		mPlayer.hidden = true;
		mGate.hidden = true;
		if(mArrowRune != null) mArrowRune.hidden = true;
		if(mArrowExit != null) mArrowExit.hidden = true;
		if(mArrowYou != null) mArrowYou.hidden = true;
		if(mArrowNext != null) mArrowNext.hidden = true;

		for(int i = 0; i < 5; i++)
			mRunes[i].hidden = true;
		mRuneLit.hidden = true;

		if(Indicator.gRune) Indicator.gRune.enabled = true;

		base.Deactivate();
	}

	/// <summary>
	/// Debug action: resumes play, sets the gate-exit flag, and runs Game.Finish as a coroutine on
	/// this component.
	/// </summary>
	public virtual void onTest1Button()
	{
		onContinueButton();

		Smashball.gGateExit = true;

		StartCoroutine(Game.The.Finish());
	}

	/// <summary>
	/// Debug action: resumes play, then adds 5000 coins.
	/// </summary>
	public virtual void onTest2Button()
	{
		onContinueButton();

		Smashball.AddCoin(5000, true);
	}
}
