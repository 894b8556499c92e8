/*
 * Runs a store screen as a horizontal carousel of ball skins and coin packs, with one product
 * resting at the screen centre. Start builds the product list, one page dot per product, the edge
 * gradients, the back button and, in game, a coin counter, then hides everything through
 * Show(false). Show(true) activates the UI, pauses the game when in game, picks the starting
 * mCenterIndex and snaps the row around it. Update then moves every product together from drags,
 * runs timed scrolls to a neighbour or back to centre, and finishes each move with ReposProducts,
 * which places products at fixed spacing from mCenterIndex. Several methods read layout values
 * through the static The rather than this.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Menu_Store : MonoBehaviour
{
	/// <summary>
	/// Pixel offset from centre that a dragged product must pass before Update switches to its
	/// neighbour. At either end of the row, five times this value (125 with the default 25)
	/// triggers a snap back instead.
	/// </summary>
	public int mAutoScrollLimit = 25;
	[NonSerialized]
	public static Menu_Store The;
	
	/// <summary>
	/// mIconX plus mPixelsBetweenLevels is the distance between neighbouring products; Start sets
	/// 780 and 80, so products sit 860 pixels apart.
	/// </summary>
	public int mIconX;		// size
	public int mIconY;
	public int mProductCntr;	// number of level
	public Vector2 mCenter;
	public float mPixelsBetweenLevels;
	
	public bool mEnsureLoadingScreen = false;
	
	/// <summary>
	/// Index into mProducts of the product meant to rest at mCenter.x; Update, Buy and
	/// ReposProducts index mProducts and mDots with it, so it must stay in range.
	/// </summary>
	public int mCenterIndex;	// level id in resting
	public float mSpeed;
	public float mStartSpeed;

	public UISprite mLeftGradient;
	public UISprite mRightGradient;

	public UISprite mDotLit;
	public List<UISprite> mDots = new List<UISprite>();
	
	public List<GameObject> mInfoPops = new List<GameObject>();
	
	public bool mBackPuched = false;
  
	public UIToolkit mStoreToolkit;
	public UIToolkit mToolkit;
	public UIToolkit mStoreBgToolkit;
	public UIToolkit mGradientToolkit;
	public UITextButton mExitButton;
	public GameObject mToolKitRoot;
	
	public TouchScreenKeyboard mKeyboard;
	
	List<Product> mProducts = new List<Product>();
	
	public ScrollMode mScrollMode;
	/// <summary>
	/// Pixels travelled since a timed scroll began; it slows that scroll down and is reset by
	/// ReposProducts.
	/// </summary>
	public float mSummMove;
	/// <summary>
	/// Countdown in seconds; when it runs out, Update turns touch input on mToolkit back on.
	/// </summary>
	public float mGainFocusTime;
	public bool mActualizedFromStoreKit = false;
	
	public UIText mFont;
	public UIText mButtonFont;
	public TextBase mShopText;
	public UISprite mSeparator;
	
	public bool mFromRestart = false;
	public bool mFromSkills = false;	
	
	/// <summary>
	/// Real-time stamp used to work out the frame time while Time.timeScale is zero, as it is when
	/// the game is paused.
	/// </summary>
	public float mLastTime;
	
	public bool mInGame;
	
	[NonSerialized]
	private static bool gIGNBallInStore = false;
	
	public UIText mCoinNumberFont;
	public UISimpleButton mCoinButton;
	public UITextInstance mCoinText;

	/// <summary>
	/// When set, hiding the store in game creates a ball at the last checkpoint and then clears the
	/// flag.
	/// </summary>
	public bool mRecreateBall;

	public WWW mIGNChecker;
	
	
	public void Awake()
	{
		The = this;
	}

	public void Start ()
	{
		if(!Menu_StartScreen.gStarted)
		{
			if(Prefs.GetString("ign_cube", string.Empty) == "gotit")
			{
				gIGNBallInStore = true;
			}
		}
		
		// The fonts must be chosen before the HD title and the back button are created below.
		if(mInGame && GuiHandler.The)
		{
			mFont = GuiHandler.The.mMenuFont;
			mButtonFont = GuiHandler.The.mMenuButtonFont;
		}
		else if(Menu_StartScreen.The)
		{
			mFont = Menu_StartScreen.The.mFont;
			mButtonFont = Menu_StartScreen.The.mButtonFont;
		}
		
		mPixelsBetweenLevels = 80;
		mProductCntr = 0;
		mIconX = 780;
		mIconY = 432;
		mCenter.x = Screen.width / 2;
		mCenter.y = Screen.height / 2;

		// The title and separator exist only in HD, which is why the other methods check them for
		// null.
		if(UI.isHD())
		{
			mShopText = UI.CreateText(mFont, UI.gFontColor, string.Empty, mCenter.x, UI.getH(110), 1.0f, -2);  
      		mShopText.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
      		mShopText.clear();
      		mShopText.text = Txt.Get(TextID.BUTTON_SHOP);
      		
      		
      		mSeparator = mToolkit.addSprite("separator.png", 0, 0);
      		mSeparator.centerize();
      		mSeparator.position = new Vector3(mCenter.x, UI.getH(-140), -2);
      		mSeparator.hidden = false;
		}
		
		mBackPuched = false;
		
		Product P = null;
		
		// The order of these adds fixes the indices: skins take 0 to 3, the optional cube skin
		// takes 4, and the first coin pack is then at 4 or 5, which Show relies on for
		// StoreProductType.COINS.
		P = new Product(Txt.Get(TextID.BALL_CLASSIC), string.Empty, 0, "store_balls_v1", StoreProductType.BALLSKIN, "original", -1, false);
		mProducts.Add(P); 
		P = new Product(Txt.Get(TextID.BALL_SMOOTH), string.Empty, GamePriceConfig.gCrampBallSkinPrice, "store_balls_v3", StoreProductType.BALLSKIN, "cramp", -1, false);
		mProducts.Add(P);
		P = new Product(Txt.Get(TextID.BALL_SPIKEY), string.Empty, GamePriceConfig.gThornBallSkinPrice, "store_balls_v2", StoreProductType.BALLSKIN, "box_v2", -1, false);
		mProducts.Add(P); 
		P = new Product(Txt.Get(TextID.BALL_CUBE), string.Empty, GamePriceConfig.gCubeBallSkinPrice, "store_balls_v4", StoreProductType.BALLSKIN, "cube", -1, false);
		mProducts.Add(P); 
		
		
		if(gIGNBallInStore)
		{
			P = new Product(Txt.Get(TextID.BALL_IGN_CUBE), string.Empty, 0, "store_balls_v5", StoreProductType.BALLSKIN, "ign_cube", -1, true); 
			mProducts.Add(P);
		}

		P = new Product("store_coins_4", StoreProductType.COINS, 3, false);
		mProducts.Add(P);
		P = new Product("store_coins_5", StoreProductType.TAPJOY, -1, false);
		mProducts.Add(P);		
		P = new Product("store_coins_5", StoreProductType.COINS, 4, false);
		mProducts.Add(P);		
		P = new Product("store_coins_3", StoreProductType.COINS, 2, false);
		mProducts.Add(P);
		P = new Product("store_coins_2", StoreProductType.COINS, 1, false);
		mProducts.Add(P);
		P = new Product("store_coins_1", StoreProductType.COINS, 0, false);
		mProducts.Add(P);
		
		int cnt = mProducts.Count;
		
		// The dots form a row centred on the screen at 80% of its height. Example: with 10
		// products, and UI.getW returning 24 and 12, the row is 360 wide and starts at mCenter.x -
		// 180.
		int y = (int)(0.8f * Screen.height);
		int msep = (int)UI.getW(12); 
		float startfrom = (UI.getW(24) + msep) * cnt;
		
		//reposition
		startfrom = mCenter.x - startfrom / 2;
		for (int i = 0; i < cnt; ++i)
		{
			// One dot is created per product, so mDots[i] matches mProducts[i] when ReposProducts
			// moves the lit dot.
			UISprite Spr = mToolkit.addSprite("dot.png", (int)(startfrom + i * (UI.getW(24) + msep)), y, -2);
			mDots.Add(Spr);
		}
		mDotLit = mToolkit.addSprite("dot_lit.png", 0, 0, -3);
		
		//4  gradients
		float W = Gui_Frame.GetFramePieceSize();
		// The frame width is a whole number of frame pieces, centred on the screen. Example: with
		// a screen 1024 wide and W = 100, frmSize is 10, w is 1000 and iXmin is 12.
		int frmSize = (int)(Screen.width / W);
		if(Gui_Frame.IsExpandedFrame() || Screen.width == 1136)
			frmSize += 1;
		float w =  frmSize * W;
		float pos = (Screen.width - w) / 2;
		int iXmin = (int)pos;
		int iw = (int)w;
		float scaleX = 0;
		float scaleY = 0;
		
		mLeftGradient = mGradientToolkit.addSprite("map_gradient_left.png", 0, 0, -5);
		mLeftGradient.centerize();
		mRightGradient = mGradientToolkit.addSprite("map_gradient_right.png", 0, 0, -5);
		mRightGradient.centerize();
		
		if(!UI.isHD())
		{
			scaleX = 1.0f;
			if(Gui_Frame.IsNarrow())
				scaleY = 0.8f;
			else
				scaleY = 1.1f;
		}
		else
		{
			scaleX = 8.0f;
			scaleY = 2.5f;
		}
		
		int tw = (int)mLeftGradient.width;
		// Each gradient sits one frame piece inside its frame edge, shifted by half its width
		// times scaleX. The width is read before localScale changes below, so the scale is applied
		// by hand. As with the back and coin buttons, y is given as a negative offset.
		mLeftGradient.position = new Vector3(iXmin + W + tw / 2 * scaleX - UI.getW(2), -1 * mCenter.y, mLeftGradient.position.z);
			
		tw = (int)mRightGradient.width;
		mRightGradient.position = new Vector3(iXmin + iw - tw / 2 * scaleX - W + UI.getW(2), -1 * mCenter.y, mRightGradient.position.z);
		
		
		mLeftGradient.localScale = new Vector3(mLeftGradient.localScale.x * scaleX, mLeftGradient.localScale.y * scaleY, mLeftGradient.localScale.z);
		mRightGradient.localScale = new Vector3(mRightGradient.localScale.x * scaleX, mRightGradient.localScale.y * scaleY, mRightGradient.localScale.z);
		
		mExitButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_BACK), 0, 0);
		mExitButton.centerize();
		mExitButton.position = new Vector3(mCenter.x, -Screen.height + UI.getH(80), -2);

		// The back button and the Escape key in Update both go through onExitButton.
		mExitButton.onTouchUpInside += sender => onExitButton();
		
		mGainFocusTime = 0;

		// The coin counter exists only in game; RefreshCoinNum skips its update while mCoinText is
		// null.
		if(mInGame)
		{
			mCoinNumberFont = new UIText(mGradientToolkit, "numbers_font", "figures.png");
			
			mCoinButton = UISimpleButton.create(mToolkit, "currency_coin.png", 0, 0);
			mCoinButton.centerize();
			int x = (Screen.width / 2);
			float coinY = 0;
			if(Gui_Frame.IsNarrow())
				coinY = UI.getH(10);
			else
				coinY = UI.getH(43);
			
			
			mCoinButton.position = new Vector3(x, -1 * coinY - mCoinButton.height / 2, -3); 
			
			mCoinText = mCoinNumberFont.addTextInstance(string.Empty,  Screen.width / 2 + UI.getW(10), coinY + UI.getRelative(12), 1.0f, -4);
			
			mCoinText.alignMode = UITextAlignMode.Center;
			mCoinText.verticalAlignMode = UITextVerticalAlignMode.Middle;
		}
		mActualizedFromStoreKit = false;
		// Hiding at the end also sets enabled to false, so Update does not run until Show(true) is
		// called.
		Show(false);			
	}
	
	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, the first test is true when there is no Game, or
	/// when both the ball prefab and Smashball are missing. When both exist, true means the ball
	/// has no health left or is docked at a checkpoint. Any other mix returns false, for example a
	/// prefab with no Smashball.
	/// </summary>
	public bool IsEqupAvailable()
	{
		if(Game.The == null || Game.The.mBallPrefab == null && Smashball.The == null)
		{
			return true;
		}
		
		if(Game.The.mBallPrefab != null && Smashball.The != null)
		{
			if(Smashball.mHealth <= 0 || CheckPoint.gDockIndex >= 0)
			{
				return true;
			}
		}
 
		return false;
	}
	
	public void RefreshCoinNum()
	{
		if(mToolKitRoot && !mToolKitRoot.active)
			return;
		
		if(mCoinText != null)
		{
			int coins = Smashball.GetCoins();
			
			mCoinText.clear();
			mCoinText.text = coins.ToString();
			mCoinText.hidden = false;
		}
	}

	/// <summary>
	/// Matches pop-ups by their exact object name, for example "GUI - pop_balls" for aName "balls",
	/// and returns null when none matches.
	/// </summary>
	public Gui_Pop GetInfoPop(string aName)
	{
		for (int i = 0; i < mInfoPops.Count; i++)
		{
			if(mInfoPops[i].name == "GUI - pop_" + aName)
			{
				return (Gui_Pop)mInfoPops[i].GetComponent(typeof(Gui_Pop));
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// RANDOM matches neither the BALLSKIN nor the COINS branch, so the store opens on a random
	/// product.
	/// </summary>
	public void Show(bool aShow)
	{
		Show(aShow, StoreProductType.RANDOM);
	}

	public void Show(bool aShow, StoreProductType aType)
	{
		Common.Log("store show : " + aShow);
		
		// The root is activated before anything is shown and deactivated only at the very end,
		// after every element has been hidden.
		if(aShow && mToolKitRoot)
			mToolKitRoot.SetActiveRecursively(true);
		
		if(aShow)
		{
			// swithing on
			if(mInGame)
			{
				// While the pause menu's first-time info flag is set, the menu mode, the pause and
				// the coin refresh are skipped.
				bool showedInfo = Gui_PauseMenu.gFirstTimeInfo;
				
				if(!showedInfo)
				{
					if(GuiHandler.The)
				 		GuiHandler.The.SetMenuMode(true);

					if(Game.The)
					{
						CameraMove.The.CullEverything();
						Game.The.Pause(true);
					}
						
					RefreshCoinNum();
				}
			}
			
			enabled = true;
		}
		else
		{
			//switching off
			
			if(mInGame)
			{
			 	if(mRecreateBall)
				{
					CheckPoint cp = Game.The.GetLastCheckPoint();
					if(cp)
					{
						Game.The.CreateBall(cp);
					}
					
					mRecreateBall = false;
				}
				
				bool showedInfo = Gui_PauseMenu.gFirstTimeInfo;
				
				if(!showedInfo)
				{
			 		if(GuiHandler.The)
						GuiHandler.The.SetGameMode();
					// The game is unpaused only when its game time is not zero.
					if(Game.The && Game.The.mGameTime != 0)
					{
						CameraMove.The.CullDafault();
						Game.The.Pause(false);
					}
				}
			}
			
			enabled = false;
		}
				
		if(Menu_StartScreen.The)
			Menu_StartScreen.The.ShowCoins(aShow);
		
		mExitButton.hidden = !aShow;
		if(mSeparator != null)
			mSeparator.hidden = !aShow;
		if(mShopText != null)
			mShopText.hidden = !aShow;
		
		// StoreKit data is fetched only on the first show of this instance.
		if(aShow && !mActualizedFromStoreKit)
		{
			ActualizeFromStoreKit();
		}
		
		if(mLeftGradient != null)
			mLeftGradient.hidden = !aShow;
		if(mRightGradient != null)
			mRightGradient.hidden = !aShow;
			
		for (int i = 0; i < mProducts.Count; ++i)
		{
			mProducts[i].Show(aShow);
		}
		
		for (int i = 0; i < mDots.Count; ++i)
		{
			mDots[i].hidden = !aShow;
		}
		
		if(mDotLit != null)
			mDotLit.hidden = !aShow;
		
		if(aShow)
		{
			// BALLSKIN opens on the first skin, and COINS opens on the first coin pack when the
			// list is long enough. Anything else uses Random.Range, whose int upper bound is
			// exclusive, so the index is between 0 and Count - 1.
			mCenterIndex = -1;
			
			if(aType == StoreProductType.BALLSKIN)
			{
				mCenterIndex = 0;
			}
			
			if(mCenterIndex < 0 && aType == StoreProductType.COINS)
			{
				if(gIGNBallInStore)
				{
					string bought = Prefs.GetString("ign_cube", string.Empty);
					if(bought == "gotit")
					{
						if(mProducts.Count >= 6)
							mCenterIndex = 5;
					}
					else
					{
						if(mProducts.Count >= 5)
							mCenterIndex = 4;
					}
				}
				else
				{
					if(mProducts.Count >= 5)
						mCenterIndex = 4;
				}
			}
			
			if(mCenterIndex < 0)
			{
				mCenterIndex = UnityEngine.Random.Range(0, mProducts.Count);
			}
			
			mScrollMode = ScrollMode.IDLE;
			ActualizeProducts();
			ReposProducts();
			
			if(Gui_MenuBG.The)
				Gui_MenuBG.The.Activate();
			
			// Resetting the stamp stops the first paused frame from counting all the time the
			// store was hidden.
			mLastTime = Time.realtimeSinceStartup;
		}
		else
		{
			if(Gui_MenuBG.The)
				Gui_MenuBG.The.Deactivate();

			// These return to the restart or skills screen the store was opened from; onExitButton
			// clears the flags after this runs.
			if(GuiHandler.The && mFromRestart)
				Gui_Restart.The.Activate();
				
			if(GuiHandler.The && mFromSkills)
				Gui_Skills.The.Activate();
		}
	

		if(!aShow && mToolKitRoot)
			mToolKitRoot.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Only COINS products are refreshed from StoreKit.
	/// </summary>
	public void ActualizeFromStoreKit()
	{
 		Common.Log("ActualizeFromStoreKit start");
		for (int i = 0; i < mProducts.Count; ++i)
		{
			if(mProducts[i].mType == StoreProductType.COINS)
				mProducts[i].StoreKitRefresh();
		}
		mActualizedFromStoreKit = true;
		
		Common.Log("ActualizeFromStoreKit completed");
	}
	
	public void Update ()
	{
		// A valid code unlocks the centred product only when it is at rest and unlockable. A
		// non-empty invalid code shows the failure pop-up, and empty text is ignored. Clearing
		// mKeyboard means each entry is handled once.
		if(mKeyboard != null && mKeyboard.done)
		{
			string text = mKeyboard.text;
			Common.Log("code_entered : " + text);
			
			if(CodeValidator.IsValid(text))
			{
				Common.Log("code is valid!");
				if(The.GetRestingCenterIndex() >= 0)
				{
					if(mProducts[The.GetRestingCenterIndex()].mUnlockable)
					{
						Gui_Unlocker.The.Setup(true);
						Gui_Unlocker.The.Activate();
						mProducts[The.GetRestingCenterIndex()].Paid();
					}
				}
			}
			else if(text != string.Empty)
			{
				Gui_Unlocker.The.Setup(false);
				Gui_Unlocker.The.Activate();
			}
			
			mKeyboard = null;
		}
		

		if(Input.GetKeyDown(KeyCode.Escape) && Gui_Frame.gActiveFrame == null)
		{
			onExitButton();
		}
		
		float dt = Time.deltaTime;
		// While paused, Time.deltaTime does not give usable frame times, so real elapsed time is
		// used so that scrolling still moves.
		if(Time.timeScale == 0)
		{
			dt = Time.realtimeSinceStartup - mLastTime;
			mLastTime = Time.realtimeSinceStartup;
		}
	
		if(mGainFocusTime > 0)
		{
			mGainFocusTime -= dt;
			if(mGainFocusTime <= 0) 
			{
				mGainFocusTime = 0;
				mToolkit.checkTouchInput = true;
			}
		}
	
		if(mProducts.Count > 0)
		{
			bool noframes = (Gui_Frame.gActiveFrame == null);

			if(mScrollMode == ScrollMode.RIGHT || mScrollMode == ScrollMode.LEFT)
			{
				//fixed movement
				
				float maxPixels = mIconX + mPixelsBetweenLevels;
				// Speed falls as the scroll nears one product spacing. Example: after 430 of 860
				// pixels, mult is about 0.5 and speed about 1750 px/s. Mathf.Lerp clamps t, so
				// past 860 pixels the speed would be 3.5 and is raised to the 60 px/s floor.
				float mult = Mathf.Lerp(1.0f, 0.001f, mSummMove / maxPixels);
				mSpeed = 3500 * mult;
				
				if(mSpeed < 60)
				   mSpeed = 60;
				
				mSummMove = mSummMove + mSpeed * dt;			
				float mov = mSpeed;
				if(mScrollMode == ScrollMode.LEFT)
					mov = -mov;				
				MoveProducts(mov *  dt);
				
				// The timed scroll ends once the new centre product crosses mCenter.x;
				// ReposProducts then removes the overshoot.
				if(mScrollMode == ScrollMode.LEFT && mProducts[mCenterIndex].GetX() <= mCenter.x)	
				{
					ReposProducts();
				}
				else				
				if(mScrollMode == ScrollMode.RIGHT && mProducts[mCenterIndex].GetX() >= mCenter.x)	
				{
					ReposProducts();
				}
				return;
			}
			else
			{
				//not fixed movement : proper snapping			
				bool needtomove = (Common.IsPossibleSelection() == false);
				needtomove = needtomove && (mScrollMode == ScrollMode.IDLE);
		
				needtomove = needtomove && (mProducts[mCenterIndex].GetX() != mCenter.x);
				
				if(mCenterIndex < mProducts.Count)
				{
					if(mProducts[mCenterIndex].mEquip != null && !mProducts[mCenterIndex].mEquip.hidden && mProducts[mCenterIndex].mEquip.highlighted)
						needtomove = true;
					
					if(mProducts[mCenterIndex].mBuyOrUnlock != null && !mProducts[mCenterIndex].mBuyOrUnlock.hidden && mProducts[mCenterIndex].mBuyOrUnlock.highlighted)
						needtomove = true;
				}

				if(mExitButton.highlighted)
					needtomove = true;
				
				if(needtomove || mScrollMode == ScrollMode.FORCEBACK)
				{	
					
					// The speed is ten times the remaining distance per second; for example, 100
					// pixels off gives 1000 px/s. Within 8 pixels the row is snapped exactly.
					float move = Mathf.Abs(mProducts[mCenterIndex].GetX() - mCenter.x);
					move = move * 10;
					
					if(mProducts[mCenterIndex].GetX() > mCenter.x)
					{
						MoveProducts(-move * dt);
					}
					else
					{
						MoveProducts(move * dt);
					}
					if(Mathf.Abs(mProducts[mCenterIndex].GetX() - mCenter.x) < 8)
					{
						ReposProducts();
					}
					return;
				}
				else
				if(mScrollMode == ScrollMode.IDLE)
				{
					if(noframes)
					{
						//check user input
						Vector2 delta = Common.GetInputDelta(0);
						// Drags of 15 pixels or less are ignored; larger ones move the row by the
						// full drag.
						if(Mathf.Abs(delta.x) > 15)//move
						{		
							MoveProducts(delta.x * 1.0f);
							
							// A positive offset means the row was dragged right, so the previous
							// product becomes the target. On the first product there is no
							// previous one, and only a drag past five times the limit forces a
							// snap back.
							if(mProducts[mCenterIndex].GetX() - mCenter.x >= mAutoScrollLimit) //excess limit positive
							{
								if(mCenterIndex > 0)
								{
									mStartSpeed = delta.x;
									mCenterIndex--;
									mSpeed = mStartSpeed;
									mScrollMode = ScrollMode.RIGHT;
									Audio.PlayMapSound();
								}
								else if(mProducts[mCenterIndex].GetX() - mCenter.x >= 5 * mAutoScrollLimit)
								{
									mScrollMode = ScrollMode.FORCEBACK;
								}
							}
							else if(mProducts[mCenterIndex].GetX() - mCenter.x <= -mAutoScrollLimit) //excess limit negative
							{
								// The upper bound here is mProductCntr, not mProducts.Count.
								if(mCenterIndex < mProductCntr - 1)
								{
									mStartSpeed = delta.x;
									mCenterIndex++;
									mSpeed = mStartSpeed;
									mScrollMode = ScrollMode.LEFT;
									Audio.PlayMapSound();
								}
								else if(mProducts[mCenterIndex].GetX() - mCenter.x <= -5 * mAutoScrollLimit)
								{
									mScrollMode = ScrollMode.FORCEBACK;
								}
							}
						}	
					}
				}			
			}
		}	
		
		// After back is pressed, the code waits until no level is loading and audio is silent. It
		// then waits one more such frame through mEnsureLoadingScreen before loading the start
		// screen.
		if(mBackPuched && !Application.isLoadingLevel && UI.instance.isAudioSilent())
		{
			if(mEnsureLoadingScreen)
			{
				Application.LoadLevel("StartScreen");
			}
			else
			{
				mEnsureLoadingScreen = true;
			}
		}
	}

	/// <summary>
	/// Show(false) must run before the flags are cleared, because it uses them to reactivate the
	/// restart or skills screen.
	/// </summary>
	public void onExitButton()
	{
		Show(false);
		TapjoyPlugin.GetTapPoints();
		
		mFromRestart = false;
		mFromSkills = false;

		if(Menu_LevelSelect.The)
		{
			Menu_LevelSelect.The.Show(true);
			Menu_LevelSelect.The.GainFocus();
		}
	}
	
	/// <summary>
	/// Returns mCenterIndex only with no drag above 15 pixels, an idle scroll mode and the product
	/// exactly at mCenter.x, and -1 otherwise.
	/// </summary>
	public int GetRestingCenterIndex()
	{
		if(Mathf.Abs(Common.GetInputDelta(0).x) < 15 && mScrollMode == ScrollMode.IDLE && mProducts[mCenterIndex].GetX() == mCenter.x)
		{
			return mCenterIndex;
		}
		else
		{
			return -1;
		}
	}
	
	public void ReposProducts() //require product's relative to center x
	{	
		// Products with ids below mProductCntr are placed relative to the centred one. Example:
		// with mCenterIndex 2 and mCenter.x 512, product 0 lands at 512 - 1720 = -1208 and product
		// 2 at 512.
		float X = -mCenterIndex * (The.mIconX + The.mPixelsBetweenLevels);
		X += The.mCenter.x;
		
		for(int id = 0; id < mProductCntr; ++id)
		{
			mProducts[id].SetX(X + id * (The.mIconX + The.mPixelsBetweenLevels));
			
			// Every product's buttons are made inactive first, then only the centred product's
			// buttons are re-enabled below. mBuyOrUnlock is used without a null check, so every
			// product must have one.
			if(mProducts[id].mEquip != null)
				mProducts[id].mEquip.inactive = true;
			
			mProducts[id].mBuyOrUnlock.inactive = true;
		}
		
		mScrollMode = ScrollMode.IDLE;
		mSummMove = 0;
		
		if(mProducts[mCenterIndex].mEquip != null)
			mProducts[mCenterIndex].mEquip.inactive = false;
		
		mProducts[mCenterIndex].mBuyOrUnlock.inactive = false;

		mDotLit.position = new Vector3(mDots[mCenterIndex].position.x, mDots[mCenterIndex].position.y, mDotLit.position.z);
		mDotLit.hidden = false;
	}
	
	/// <summary>
	/// Every product in mProducts is moved by the same amount, so the spacing set by ReposProducts
	/// is kept.
	/// </summary>
	public void MoveProducts(float aXmove) //require X screen
	{
		for(int id = 0; id < mProducts.Count; ++id)
		{
			mProducts[id].MoveX(aXmove);			
		}	
	}
	
	public void ActualizeProducts() //action on product
	{
		for(int id = 0; id < mProducts.Count; ++id)
		{
			mProducts[id].Actualize();
			
			//reposition
			Vector3 pos = mProducts[id].mPosition;
			// After each product's Actualize call, its stored position has Screen.height added to
			// y.
			pos.y += Screen.height;
			mProducts[id].SetPos(pos);	//pos.x pos.y
			
		}
	}
	
	/// <summary>
	/// A purchase goes through only when the centred product is at rest exactly at mCenter.x.
	/// </summary>
	public void Buy()
	{
		if(mScrollMode == ScrollMode.IDLE && mProducts[mCenterIndex].GetX() == mCenter.x)
		{
			mProducts[mCenterIndex].Paid();
		}
	}
	
	public void OnDestroy()
	{
	}
	
	/// <summary>
	/// Touch input stays off until GainFocus starts the 0.1 second countdown that Update uses to
	/// turn it back on.
	/// </summary>
	public void LostFocus()
	{
		mGainFocusTime = 0;
		mToolkit.checkTouchInput = false;
	}
	
	public void GainFocus()
	{
		mGainFocusTime = 0.1f;
	}
}
