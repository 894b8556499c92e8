/*
 * Runs the level-select carousel: a horizontal strip of level icons that the player drags or
 * scrolls one level at a time, with a row of dots, price, skill-point and best-time text for the
 * centred level, and buttons for options, store, play, social pages and language. Start builds the
 * fixed level list and every sprite, and Show toggles them all and refreshes prices from
 * GamePriceConfig. Update drives scrolling through mScrollMode. It calls ReposLevels whenever a
 * scroll settles, which lays the icons out around mCenterIndex and rewrites the info texts.
 * Progress is read from and written to Prefs keys built from each level's scene name.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

#region LevelSelect
[Serializable]
public class Menu_LevelSelect : MonoBehaviour
{
	/// <summary>
	/// Pixel offset of the centred icon from screen centre at which a drag commits to the
	/// neighbouring level; three times this value at either end of the list triggers a snap back.
	/// </summary>
	public int mAutoScrollLimit = 25;

	/// <summary>
	/// Set in Awake, so other components can reach the single live instance before or during Start.
	/// </summary>
	[NonSerialized]
	static public Menu_LevelSelect The;


	//X coordinate of the upper left coordinate of the icon
	public int mIconX;
	//Y coordinate of the upper left coordinate of the icon
	public int mIconY;
	//Number of buildable levels


	public int mLevelCntr;
	//Center of the screen
	public Vector2 mCenter;
	//Distance between the upper-left corner of the level icons
	public float mPixelsBetweenLevels;

	//Locks the Credits level until all other levels are all finished with normal difficulty
	public bool mCreditsLocked;

	/// <summary>
	/// Gives a one-frame delay before a level load: the first qualifying Update only sets it, and
	/// the next one loads.
	/// </summary>
	public bool mEnsureLoadingScreen;

	/// <summary>
	/// Meant to run parallel with gSceneNames, matched by index, so entry i of each describes the
	/// same level; Start empties both.
	/// </summary>
	[NonSerialized]
	static public List<String> gLevelNames = new List<String>();
	[NonSerialized]
	static public List<String> gSceneNames = new List<String>();
	//Index of the centered icon
	public int mCenterIndex;

	/// <summary>
	/// The movement speed of the icons.
	/// </summary>
	
	public float mSpeed;
	/// <summary>
	/// The move speed when screen scroll started by touch.
	/// </summary>
	
	public float mStartSpeed;

	/// <summary>
	/// Lets other code suppress the next promotion once; Update sets it back to true after every
	/// check.
	/// </summary>
	[NonSerialized]
	static public bool gShowPromo = true;
	public UISprite mLeftGradient;
	public UISprite mRightGradient;
	public UISprite mMapSelect;
	public UISprite mDotLit;
	/// <summary>
	/// One dot sprite per entry in mLevels, in the same order, so mDots[mCenterIndex] marks the
	/// centred level.
	/// </summary>
	public List<UISprite> mDots = new List<UISprite>();
	public bool mBackPushed;
	//BUTTONS ON THE SCREEN
	
	public UITextButton mOptionsButton;
	public UITextButton mPlayButton;
	public UITextButton mStoreButton;
	
	//FONTS AND TEXTURES
	public UIToolkit mMapSelectToolkit;
	public UIToolkit mLockedDungeonToolkit;
	public UIToolkit mLockedSwampToolkit;
	public UIToolkit mLockedWinterToolkit;
	
	public UIToolkit mLockedGolemToolkit;
	public UIToolkit mLockedSpiderToolkit;
	public UIToolkit mLockedKnightToolkit;
	public UIToolkit mLockedGeishaToolkit;
	public UIToolkit mLockedMastodonToolkit;

	public UIToolkit mToolkit;
	public UIToolkit mAfterToolkit;
	public UIToolkit mGradientToolkit;

	//TEXT OBJECTS
	public TextBase mLevelNameText;
	public TextBase mPriceText;
	public TextBase mXPText;
	
	public TextBase mTimeDestructionText;
	public TextBase mTimeDestruction;
	public UITextInstance mOneLife;
	

	public UISprite mSeparator;
	

	/// <summary>
	/// Carousel order is the order of this list, which also fixes dot order and which indices get
	/// special handling (0, Count-2, Count-1).
	/// </summary>
	public List<LevelDesc> mLevels = new List<LevelDesc>();

	/// <summary>
	/// Seconds left before touch input is re-enabled after GainFocus; zero means no countdown is
	/// running.
	/// </summary>
	float mGainFocusTime;
	/// <summary>
	/// IDLE allows dragging; LEFT and RIGHT animate toward a newly chosen mCenterIndex; FORCEBACK
	/// snaps back to the current one.
	/// </summary>
	public ScrollMode mScrollMode;
	/// <summary>
	/// Distance already travelled in the current LEFT/RIGHT scroll, used to slow the scroll down;
	/// ReposLevels resets it to zero.
	/// </summary>
	public float mSummMove;

	public UIText mFont;
	public UIText mButtonFont;

	private long mLastTick;
	private long mLevelExitTimeTick;

	public UISimpleButton mFbIcon;
	public UISimpleButton mTwitterIcon;
	public TextBase mFbCoinText;
	public TextBase mTwitterCoinText;
	public UISimpleButton mAchievementsIcon;
	public UISimpleButton mLanguagesIcon;
	/// <summary>
	/// Coins paid once per social button. The same number is then stored as the claimed marker.
	/// </summary>
	public int mSocialCoinBonus = 100;

	/// <summary>
	/// Requests one promotion attempt on the next Update in which the UI camera is enabled.
	/// </summary>
	public bool mPromo;
	/// <summary>
	/// Allows only one product re-request while the store reports an empty product list, until a
	/// later empty list clears it.
	/// </summary>
	public bool mStoreReTried = false;
	
	/// <summary>
	/// Registers the singleton early, so Start methods elsewhere can use Menu_LevelSelect.The.
	/// </summary>
	public virtual void Awake()
	{
		The =  this;
	}
	
	/// <summary>
	/// Builds the whole screen once: fonts borrowed from the start screen, text objects, the level
	/// list, dots, gradients, buttons and social icons. It then hides everything, and shows it
	/// straight away only if the start screen has already run.
	/// </summary>
	public virtual void Start()
	{
		Common.Log("Menu_LevelSelect start");

		// Menu_StartScreen.The must already be set up here, or these reads fail.
		mFont = Menu_StartScreen.The.mFont;
		mButtonFont = Menu_StartScreen.The.mButtonFont;

		// Icon pitch used by ReposLevels and Update is mIconX + mPixelsBetweenLevels = 532 + 120 =
		// 652 pixels per level.
		mPixelsBetweenLevels = 120;
		mLevelCntr = 0;
		mCenterIndex = 0;
		mIconX = 532;
		mIconY = 374;

		// Integer division, so an odd width such as 1135 gives a centre x of 567.
		mCenter.x = Screen.width/2;
		mCenter.y = Screen.height/2;
		if(NativeCodeConnection.IsPhone())
			mLevelNameText = UI.CreateText(true, mFont, UI.gFontColor, String.Empty, mCenter.x, UI.getH(140), 1, -3);
		else
			mLevelNameText = UI.CreateText(true, mFont, UI.gFontColor, String.Empty, mCenter.x, UI.getH(110), 1, -3);
		mLevelNameText.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Center);

		mSeparator = mToolkit.addSprite("separator.png", 0, 0);
		mSeparator.centerize();
		mSeparator.position = new Vector3(mCenter.x, mSeparator.position.y, mSeparator.position.z);
		if(NativeCodeConnection.IsPhone())
			mSeparator.position = new Vector3(mSeparator.position.x, UI.getH(-170), mSeparator.position.z);
		else
			mSeparator.position = new Vector3(mSeparator.position.x, UI.getH(-140), mSeparator.position.z);
		mSeparator.position = new Vector3(mSeparator.position.x, mSeparator.position.y, -2);
		mSeparator.hidden = false;
		
		if(NativeCodeConnection.IsPhone())
			mPriceText = UI.CreateText(Menu_LevelSelect.The.mFont, UI.gFontColor, String.Empty, mCenter.x, UI.getH(205), 1, -2);
		else
			mPriceText = UI.CreateText(Menu_LevelSelect.The.mFont, UI.gFontColor, String.Empty, mCenter.x, UI.getH(175), 1, -2);
		mPriceText.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Center);
		mPriceText.scale = 0.8f;

		if(NativeCodeConnection.IsPhone())
			mXPText = UI.CreateText(Menu_LevelSelect.The.mFont, UI.gFontColor, String.Empty, mCenter.x, UI.getH(205), 1, -2);
		else
			mXPText = UI.CreateText(Menu_LevelSelect.The.mFont, UI.gFontColor, String.Empty, mCenter.x, UI.getH(175), 1, -2);
		mXPText.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Center);
		mXPText.scale = 0.8f;


		// HD screens push both time/destruction texts 270 pixels in from their edges. The vertical
		// offset starts at 245 below centre and changes by -60 on phones, +60 on HD and -40 on
		// narrow frames; for example, an HD phone gives 245 - 60 + 60 = 245.
		int adj = 0;
		if((UI.isHD()))
			adj = 270;
		int yadj = 245;
		if(NativeCodeConnection.IsPhone())
			yadj -= 60;
		if((UI.isHD()))
			yadj += 60;
		if(Gui_Frame.IsNarrow())
		{
			yadj -= 40;
		}
		mTimeDestructionText = UI.CreateText(mFont, UI.gFontColor, String.Empty, 100+adj , mCenter.y + yadj, 1, -4);
		mTimeDestructionText.setAlignMode(UITextAlignMode.Left, UITextVerticalAlignMode.Center);
		mTimeDestructionText.scale = 0.8f;

		mTimeDestruction = UI.CreateText(mFont, UI.gFontColor, String.Empty, Screen.width - 110 - adj, mCenter.y + yadj, 1, -4);
		mTimeDestruction.setAlignMode(UITextAlignMode.Right, UITextVerticalAlignMode.Center);
		mTimeDestruction.scale = 0.8f;
		
		
		// The life icon shares the time row at screen centre and starts hidden; ReposLevels
		// reveals it only for levels finished with exactly one life.
		mOneLife = mFont.addTextInstance(Txt.GetLifeCharacter(), mCenter.x, mCenter.y + yadj, 1, -4);
		mOneLife.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Center);
		mOneLife.hidden = true;
		
		/*
		 * Level definitions
		 *  
		 */
		Menu_LevelSelect.gSceneNames.Clear();
		Menu_LevelSelect.gLevelNames.Clear();
		
		
		//BUTTONS
		mBackPushed = false;
		
		//MAIN VARIABLES
		Game.SetLevel(String.Empty);
		
		
		// Scene names here must match the Prefs keys and the level names passed to
		// Application.LoadLevel. The list holds 26 levels, so index 24 (TileDungeon_Arena) is
		// Count-2 and index 25 (TileDungeon_Credits) is Count-1 in ReposLevels.
		LevelDesc level = null;
		level = new LevelDesc(
			"TileDungeonLearningStart",
			Txt.Get(TextID.LEVEL_LEARNSTART), 0, 0, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeonLearning",
		  	Txt.Get(TextID.LEVEL_LEARN), 50, 20, 0);
		mLevels.Add(level);
		
		level = new LevelDesc(
			"SwampArena",
			Txt.Get(TextID.LEVEL_SW_ARENA), 100, 50, 0);
		mLevels.Add(level);
		
		level = new LevelDesc(
			"TileDungeon0",
			Txt.Get(TextID.LEVEL_TD_0), 100, 50, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeon_Arena_Octogon",
			Txt.Get(TextID.LEVEL_TD_OCTA), 100, 50, 0);
		mLevels.Add(level);
		
		level = new LevelDesc(
			"TileDungeon_Catapult",
			Txt.Get(TextID.LEVEL_TD_CATAPULT), 1300, 50, 0);
		mLevels.Add(level);
		
		level = new LevelDesc(
			"SwampX",
			Txt.Get(TextID.LEVEL_SW_X), 700, 25, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"SwampHighway",
			Txt.Get(TextID.LEVEL_SW_HW), 900, 75, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"SwampCircle",
			Txt.Get(TextID.LEVEL_SW_CIRCLE), 1100, 75, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"Swamp",
			Txt.Get(TextID.LEVEL_SW), 600, 25, 0);
		mLevels.Add(level);
		
		level = new LevelDesc(
			"SwampNoRetreat",
			Txt.Get(TextID.LEVEL_SW_NO_RE), 800, 150, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeonPyramidInv",
			Txt.Get(TextID.LEVEL_TD_PYR_INV), 1200, 50, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeon_StairwayToHeaven",
			Txt.Get(TextID.LEVEL_TD_STAIR), 400, 50, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeon_BridgeArena",
			Txt.Get(TextID.LEVEL_TD_BRIDGE), 100, 50, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeon_MineMaze",
			Txt.Get(TextID.LEVEL_TD_MINE), 1400, 50, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeon_SegmentedLevel",
			Txt.Get(TextID.LEVEL_TD_SEGMENT), 500, 50, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeonPyramid",
			Txt.Get(TextID.LEVEL_TD_PYR), 200, 75, 0);
		mLevels.Add(level);
		

		level = new LevelDesc(
			"SwampFinger5",
			Txt.Get(TextID.LEVEL_SW_FINGER), 1000, 200, 0);
		mLevels.Add(level);
 
		level = new LevelDesc(
			"NorthPoleTop",
			Txt.Get(TextID.LEVEL_NP_TOP), 1500, 50, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"NorthPole02",
			Txt.Get(TextID.LEVEL_NP_02), 1800, 75, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"NorthPole03",
			Txt.Get(TextID.LEVEL_NP_03), 1700, 50, 0);
		mLevels.Add(level);
		
		level = new LevelDesc(
			"NorthPole01",
			Txt.Get(TextID.LEVEL_NP_01), 1600, 200, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"NorthPoleConstruction",
			Txt.Get(TextID.LEVEL_NP_CONST), 1900, 75, 0);
		mLevels.Add(level);
		
		level = new LevelDesc(
			"TileDungeon_Pillars",
			Txt.Get(TextID.LEVEL_TD_PILLAR), 300, 50, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeon_Arena",
			Txt.Get(TextID.LEVEL_TD_ARENA), 2000, 75, 0);
		mLevels.Add(level);

		level = new LevelDesc(
			"TileDungeon_Credits",
			Txt.Get(TextID.LEVEL_TD_CREDITS), 100, 100, 0);
		mLevels.Add(level);
		


		// Dots sit at 76% of screen height and are centred as a group. For example, on a phone
		// with 26 levels, a scaled 22-pixel dot and spacing 8, the row is 30 * 26 = 780 pixels
		// wide and starts 390 pixels left of centre.
		int notch_ypos = (int)(0.76f * Screen.height);
		int notch_spacing = (int)UI.getW(10);
		if(NativeCodeConnection.IsPhone()) 
		{
			notch_spacing = 8;
			notch_ypos -= 20;
		}
		// 22 is the width of the notch
		float notchesWidth = (UI.getW(22) + notch_spacing) * mLevels.Count;
		float notch_xpos = mCenter.x - notchesWidth / 2f;

		for(int i = 0; i < mLevels.Count; i++)
		{
			UISprite notch = mToolkit.addSprite(
				"dot.png", 
				(int)(notch_xpos + i * (UI.getW(22) + notch_spacing)), 
				notch_ypos, 
				-3);

			mDots.Add(notch);
		}
		mDotLit = mToolkit.addSprite("dot_lit.png", 0, 0, -4);
		mDotLit.hidden = true;
		
		// Both scale values are overwritten in every branch: non-HD squashes the gradients
		// vertically (0.87, or 0.7 on phones), and HD stretches them eight times horizontally.
		float temp_scale_x = 0;
		float temp_scale_y = 0;
		
		if((!UI.isHD()))
		{
			temp_scale_x = 1;	
			temp_scale_y = 0.87f;
			if(NativeCodeConnection.IsPhone())
			{
				temp_scale_x = 1;	
				temp_scale_y = 0.7f;
			}
		}
		else
		{
			temp_scale_x = 8;
			temp_scale_y = 1;
		}
		int left, right;
		left = 0;
		right = Screen.width;
		// A 1136-pixel-wide screen gets edges 8 pixels outside the screen on each side (-8 and
		// 1152) for the gradients.
		if(Screen.width == 1136)
		{
			left = -8;
			right = 1152;
		}

		var framesize = Gui_Frame.GetFramePieceSize();
		// When the menu background uses an expanded frame, its rectangle replaces the screen
		// edges. In that case right holds the rectangle's width, and the right gradient adds left
		// to it.
		if(Gui_MenuBG.The && Gui_Frame.IsExpandedFrame())
		{
			left = (int) Gui_MenuBG.The.mBgRect.x;
			right = (int) Gui_MenuBG.The.mBgRect.width;
		}

		mLeftGradient = mGradientToolkit.addSprite("map_gradient_left.png", 0, 0, -5);
		mLeftGradient.centerize();
		mRightGradient = mGradientToolkit.addSprite("map_gradient_right.png", 0, 0, -5);
		mRightGradient.centerize();

		// Width is truncated to int and halved with integer division before scaling, so a 45-pixel
		// sprite counts as 22 pixels.
		int frameWidth = (int) mLeftGradient.width;
		mLeftGradient.position = new Vector3(left + framesize  + frameWidth/2 * temp_scale_x - UI.getW(2), mLeftGradient.position.y, mLeftGradient.position.z);
		mLeftGradient.position = new Vector3(mLeftGradient.position.x, -mCenter.y, mLeftGradient.position.z);

		frameWidth = (int) mRightGradient.width;
		mRightGradient.position = new Vector3(left + right - frameWidth/2 * temp_scale_x - framesize + UI.getW(2), mRightGradient.position.y, mRightGradient.position.z);
		mRightGradient.position = new Vector3(mRightGradient.position.x, -mCenter.y, mRightGradient.position.z);

		mLeftGradient.localScale = new Vector3(mLeftGradient.localScale.x * temp_scale_x, mLeftGradient.localScale.y, mLeftGradient.localScale.z);
		mLeftGradient.localScale = new Vector3(mLeftGradient.localScale.x, mLeftGradient.localScale.y * temp_scale_y, mLeftGradient.localScale.z);
		mRightGradient.localScale = new Vector3(mRightGradient.localScale.x * temp_scale_x, mRightGradient.localScale.y, mRightGradient.localScale.z);
		mRightGradient.localScale = new Vector3(mRightGradient.localScale.x, mRightGradient.localScale.y * temp_scale_y, mRightGradient.localScale.z);
		
		// The map-select frame exists only on HD screens, which is why Show and Update check
		// mMapSelect for null.
		if(UI.isHD())
		{
			this.mMapSelectToolkit.setupTexture();
			
			mMapSelect = mMapSelectToolkit.addSprite("mapselect_frame.png", 0, 0, -5);
			mMapSelect.centerize();
			Vector2 center = The.mCenter;
			mMapSelect.position = new Vector3(center.x, mMapSelect.position.y, mMapSelect.position.z);
			mMapSelect.position = new Vector3(mMapSelect.position.x, center.y - Screen.height, mMapSelect.position.z);
			mMapSelect.hidden = true;	
		}

		
		// Sprite y values here are negative going down the screen. The three buttons share a row
		// 80 scaled pixels above the bottom, at centre and 300 scaled pixels to each side.
		mOptionsButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_OPTIONS), 0, 0);
		mOptionsButton.centerize();
		mOptionsButton.position = new Vector3(mCenter.x - UI.getW(300), mOptionsButton.position.y, mOptionsButton.position.z);
		mOptionsButton.position = new Vector3(mOptionsButton.position.x, -Screen.height + UI.getH(80), mOptionsButton.position.z);
		mOptionsButton.position = new Vector3(mOptionsButton.position.x, mOptionsButton.position.y, -5);
		mOptionsButton.onTouchUpInside += sender => onOptionsButton();
		
		mPlayButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_PLAY), 0, 0);
		mPlayButton.centerize();
		mPlayButton.position = new Vector3(mCenter.x, mPlayButton.position.y, mPlayButton.position.z);
		mPlayButton.position = new Vector3(mPlayButton.position.x, -Screen.height + UI.getH(80), mPlayButton.position.z);
		mPlayButton.position = new Vector3(mPlayButton.position.x, mPlayButton.position.y, -5);
		mPlayButton.onTouchUpInside += sender => onPlayButton();

		mStoreButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_SHOP), 0, 0);
		mStoreButton.centerize();
		mStoreButton.position = new Vector3(mCenter.x + UI.getW(300), mStoreButton.position.y, mStoreButton.position.z);
		mStoreButton.position = new Vector3(mStoreButton.position.x, -Screen.height + UI.getH(80), mStoreButton.position.z);
		mStoreButton.position = new Vector3(mStoreButton.position.x, mStoreButton.position.y, -5);
		mStoreButton.onTouchUpInside += sender => onStoreButton();
		
		int twitter_addPosX = 105;
		// Each key stays -1 until its social button has been pressed once, so the "+coins" hint is
		// created only while the bonus is unclaimed; otherwise mFbCoinText or mTwitterCoinText
		// stays null.
		int fb_coin_check = Prefs.GetInt("fb_coin_check", -1);
		int tw_coin_check = Prefs.GetInt("tw_coin_check", -1);
		mFbIcon = UISimpleButton.create(mToolkit, "fb_ikon.png", 0, 0);
		mFbIcon.centerize();
		//position manipulation
		
		mFbIcon.position = new Vector3(Screen.width - UI.getW(twitter_addPosX) - mFbIcon.width - UI.getW(20), mFbIcon.position.y, mFbIcon.position.z);
		mFbIcon.position = new Vector3(mFbIcon.position.x, -UI.getH(twitter_addPosX), mFbIcon.position.z);
		mFbIcon.position = new Vector3(mFbIcon.position.x, mFbIcon.position.y, -6);
		mFbIcon.onTouchUpInside += sender => onFbButton();
		
		if(fb_coin_check == -1)
		{
			mFbCoinText = UI.CreateText(mFont, UI.gFontColor, "+"+mSocialCoinBonus+Txt.GetCoinCharacter(false), 0,0 , 0.7f, -6, UITextAlignMode.Center, UITextVerticalAlignMode.Center);
			mFbCoinText.position = new Vector3(mFbIcon.position.x, mFbCoinText.position.y, mFbCoinText.position.z);
			mFbCoinText.position = new Vector3(mFbCoinText.position.x, mFbIcon.position.y - UI.getRelative(50), mFbCoinText.position.z);
		}

		mTwitterIcon = UISimpleButton.create(mToolkit, "twitter_ikon.png", 0, 0);
		mTwitterIcon.centerize();
		//position manipulation
		
		mTwitterIcon.position = new Vector3(Screen.width - UI.getW(twitter_addPosX), mTwitterIcon.position.y, mTwitterIcon.position.z);
		mTwitterIcon.position = new Vector3(mTwitterIcon.position.x, -UI.getH(twitter_addPosX), mTwitterIcon.position.z);
		mTwitterIcon.position = new Vector3(mTwitterIcon.position.x, mTwitterIcon.position.y, -6);
		mTwitterIcon.onTouchUpInside += sender => onTwitterButton();
		
		if(tw_coin_check == -1)
		{
			mTwitterCoinText = UI.CreateText(mFont, UI.gFontColor, "+"+mSocialCoinBonus+Txt.GetCoinCharacter(false), 0,0 , 0.7f, -6, UITextAlignMode.Center, UITextVerticalAlignMode.Center);
			mTwitterCoinText.position = new Vector3(mTwitterIcon.position.x, mTwitterCoinText.position.y, mTwitterCoinText.position.z);
			mTwitterCoinText.position = new Vector3(mTwitterCoinText.position.x, mTwitterIcon.position.y - UI.getRelative(50), mTwitterCoinText.position.z);
		}
		
		// The language button exists only when the language is not fixed to English. Show and
		// LostFocus therefore treat mLanguagesIcon as optional.
		if(!Txt.gFixEnglish)
		{
			mLanguagesIcon = UISimpleButton.create(mToolkit, "language.png", 0, 0);
			mLanguagesIcon.centerize();
			mLanguagesIcon.position = new Vector3(UI.getW(twitter_addPosX), mLanguagesIcon.position.y, mLanguagesIcon.position.z);
			mLanguagesIcon.position = new Vector3(mLanguagesIcon.position.x, -UI.getH(twitter_addPosX), mLanguagesIcon.position.z);
			mLanguagesIcon.position = new Vector3(mLanguagesIcon.position.x, mLanguagesIcon.position.y, -6);
			mLanguagesIcon.setTouchOffsets(20);
			mLanguagesIcon.onTouchUpInside += sender => onLanguagesButton();
		}

		// No focus countdown runs at start, so touch input stays in whatever state the toolkits
		// were created with.
		mGainFocusTime = 0f;

        // Hides everything without saving the centre index; mCenterIndex is still 0 here, and
        // saving it would overwrite the stored "continue" level.
        Show(false, false);

		// When returning from a level, the start screen has already run, so this menu opens
		// directly and queues a promotion. On first launch, the promotion SDK is initialised
		// instead.
		if (Menu_StartScreen.gStarted)
		{
			Menu_StartScreen.The.Show(false);
			Show(true);
		    mPromo = true;
		}
		else
		{
            Common.Log("Iddiction Init");
            IddictionPluginRegular.InitializeSDK("SmashSpinRage",
                                    "YOUR_IDDICTION_APP_KEY");
		}

		Common.Log("Menu_LevelSelect start completed");
	}
	
	/// <summary>
	/// Default overload: hiding through it records the centred level as the "continue" scene.
	/// </summary>
	public virtual void Show(bool aShow)
	{
		this.Show(aShow, true);
	}

	/// <summary>
	/// Central visibility switch. Hiding disables Update on this component and deactivates every
	/// icon and locked-level toolkit. Showing first reloads price and skill-point values per level,
	/// then restores the centre index from Prefs and lays the icons out.
	/// </summary>
	public virtual void Show(bool aShow, bool aSaveCenterIndex)
	{
		if(aShow)
			enabled = true;
		else
		{
			enabled = false;
			// Range check avoids indexing mLevels when it is empty or the index is out of range.
			if(aSaveCenterIndex && mCenterIndex >= 0 && mCenterIndex < mLevels.Count)
				Prefs.SetString("continue", mLevels[mCenterIndex].mSceneName);
		}

		if(Menu_StartScreen.The)
			Menu_StartScreen.The.ShowCoins(aShow);

		if(mFbIcon != null)
			mFbIcon.hidden = !aShow;
		if(mFbCoinText != null)
			mFbCoinText.hidden = !aShow;
		if(mTwitterIcon != null)
			mTwitterIcon.hidden = !aShow;
		if(mTwitterCoinText != null)
			mTwitterCoinText.hidden = !aShow;
		if(mAchievementsIcon != null)
			mAchievementsIcon.hidden = !aShow;
		if(mLanguagesIcon != null)
			mLanguagesIcon.hidden = !aShow;
		
		mOptionsButton.hidden = !aShow;
		mPlayButton.hidden = !aShow;
		mStoreButton.hidden = !aShow;
		
		mLevelNameText.hidden = !aShow;
		mPriceText.hidden = !aShow;
		mXPText.hidden = !aShow;
		
		mTimeDestructionText.hidden = !aShow;		
		mTimeDestruction.hidden = !aShow;
		
		mSeparator.hidden = !aShow;
		
		for (int i = 0; i < mDots.Count; i++)
			mDots[i].hidden = !aShow;
		
		mDotLit.hidden = !aShow;
		mLeftGradient.hidden = !aShow;
		mRightGradient.hidden = !aShow;
		
		// The life icon is always hidden here; only ReposLevels decides whether it appears.
		mOneLife.hidden = true;
		
		if(mMapSelect != null)
			mMapSelect.hidden = !aShow;
		
		for(int i = 0; i < mLevels.Count; i++)
		{
			mLevels[i].mGO.active = aShow;

			if(aShow)
			{
				// Values from LevelDesc construction are replaced each time the menu is shown, so
				// price changes apply without rebuilding the list.
				int wPrice = GamePriceConfig.GetLevelPrice(mLevels[i].mSceneName);
				int wSkillPoints = GamePriceConfig.GetLevelSkillPoints(mLevels[i].mSceneName);
				int wSkillPointsTimeLimit = GamePriceConfig.GetLevelSkillPointsTimeLimit(mLevels[i].mSceneName);
				mLevels[i].mPrice = wPrice;
				mLevels[i].mXP = wSkillPoints;
				mLevels[i].mXPTimeLimit = wSkillPointsTimeLimit;
			}
		}
		
		mLockedDungeonToolkit.gameObject.active = aShow;
		mLockedSwampToolkit.gameObject.active = aShow;
		mLockedWinterToolkit.gameObject.active = aShow;
		
		mLockedGolemToolkit.gameObject.active = aShow;
		mLockedSpiderToolkit.gameObject.active = aShow;
		mLockedKnightToolkit.gameObject.active = aShow;
		mLockedMastodonToolkit.gameObject.active = aShow;
		mLockedGeishaToolkit.gameObject.active = aShow;
		
		if(aShow)
		{
			// Order matters: the index must be restored before ReposLevels places the icons around
			// it and fills the texts for that level.
			RefreshCenterIndex();
			mScrollMode = ScrollMode.IDLE;
			ReposLevels();
			Gui_MenuBG.The.Activate();
		}
		else
		{
			Gui_MenuBG.The.Deactivate();
		}
	}
	
	public virtual void onAchievementsButton()
	{

		// Opens the platform achievements view; the handler is not attached to any button in
		// Start, and mAchievementsIcon is only checked for null elsewhere.
		if(typeof(GameCenterBinding) != null)
			GameCenterBinding.showAchievements();
		
	}

	public virtual void onLanguagesButton()
	{
		Show(false);
		Menu_Lang.The.Show(true);
	}

	/// <summary>
	/// Grants the bonus only while the stored check is negative and the hint text exists. The key
	/// is then set to mSocialCoinBonus (100), which is non-negative, so later presses only open the
	/// page.
	/// </summary>
	public virtual void onFbButton()
	{
		int fb_coin_check = Prefs.GetInt("fb_coin_check", -1);

		if(mFbCoinText != null && fb_coin_check < 0)
		{
			Smashball.AddCoin(mSocialCoinBonus, true, true);
			mFbCoinText.clear();
		}
		// Saved before leaving the app, so the claim persists even if the app is closed while the
		// browser is open.
		Prefs.SetInt("fb_coin_check", mSocialCoinBonus);
		Prefs.Save();

		
		Application.OpenURL("https://www.facebook.com/example.page");
	}

	
	public virtual void onTwitterButton()
	{
		int tw_coin_check = Prefs.GetInt("tw_coin_check", -1);
		
		if(mTwitterCoinText != null && tw_coin_check < 0)
		{
			Smashball.AddCoin(mSocialCoinBonus, true, true);
			mTwitterCoinText.clear();
		}
		Prefs.SetInt("tw_coin_check", mSocialCoinBonus);
		Prefs.Save();
		
		Application.OpenURL("https://twitter.com/example_account");
	}
	
	/// <summary>
	/// Sums the gate counters a level has for every ball skin. For example, with two skins storing
	/// 3 and 0 under "&lt;level&gt;_&lt;skin&gt;_gatecntr", it returns 3; a result of 0 means no
	/// gates are recorded with any skin.
	/// </summary>
	static public int GetGateCntr (string aLevel)
	{
		if(GameConfig.gBallSkinsNum == 0)
			Common.Log("error : number of ballskins not initialized!!");
		int levelskincntr = 0;
		for(int i = 0; i < GameConfig.gBallSkinsNum; i++)
		{
			// Key format must match the one ReposLevels uses for the currently selected skin
			// alone.
			string skinaccess = aLevel + "_" + GameConfig.gSkinSkills[i].mName + "_gatecntr";
			int cntr = Prefs.GetInt(skinaccess, 0);
			levelskincntr += cntr;
		}
		return levelskincntr;
	}
	
	/// <summary>
	/// Linear search of the static scene list: returns the first matching position, or -1 when the
	/// name is absent or the list is empty.
	/// </summary>
	static public int GetLevelIndex(string aLevel)
	{
		for(int i = 0; i < gSceneNames.Count; i++)
			if(gSceneNames[i] == aLevel)
				return i;
		return -1;
	}
	
	/// <summary>
	/// Missing status keys default to "locked"; the first scene in gSceneNames counts as "unlocked"
	/// whatever Prefs says.
	/// </summary>
	static public string GetLevelStatus(string aLevel)
	{
		string status;
		status = Prefs.GetString(aLevel + "_status", "locked");
		// Count check prevents indexing an empty list before it is filled.
		if(gSceneNames.Count > 0 && aLevel == Menu_LevelSelect.gSceneNames[0])
			status = "unlocked";
		return status; 
	}
	
	/// <summary>
	/// Returns the display name at the same index as the scene name, or an empty string when there
	/// are no names or no match.
	/// </summary>
	static public string GetLevelName (string aSceneName)
	{
		if(gLevelNames.Count > 0)
		{	
			for(int i = 0; i < gSceneNames.Count; i++)
				if(gSceneNames[i] == aSceneName)
					return gLevelNames[i];
		}
		return String.Empty;
	}
	
	
	/// <summary>
	/// Escape quits at once and skips everything else that frame. Otherwise, Update runs promotion
	/// and focus timers, the selection frame, scrolling, a pending store open and pending level
	/// loads, in that order.
	/// </summary>
	public virtual void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) == true)
		{
			Debug.Log("quit");
			Application.Quit();
		}
		else
		{
            // One-shot: mPromo is cleared after the first check with an enabled camera, whether or
            // not a promotion was shown.
            if (UI.instance && UI.instance.isCameraEnabled() && mPromo == true)
            {
                if (gShowPromo)
                {
                    Common.Log("Iddiction ShowPromotion");
                    IddictionPluginRegular.ShowPromotion();
                }
                gShowPromo = true;
                mPromo = false;
            }

			// After GainFocus, touch stays off for about 0.1 s, so a touch that closed another
			// frame does not also hit this menu; then every toolkit and every active level icon
			// toolkit accepts input again.
			if (mGainFocusTime > 0)
			{
				mGainFocusTime -= Time.deltaTime;
				if (mGainFocusTime <= 0)
				{
					mGainFocusTime = 0;
					mToolkit.checkTouchInput = true;
					mLockedDungeonToolkit.checkTouchInput = true;
					mLockedSwampToolkit.checkTouchInput = true;
					mLockedWinterToolkit.checkTouchInput = true;
					mLockedGolemToolkit.checkTouchInput = true;
					mLockedSpiderToolkit.checkTouchInput = true;
					mLockedKnightToolkit.checkTouchInput = true;
					mLockedMastodonToolkit.checkTouchInput = true;
					mLockedGeishaToolkit.checkTouchInput = true;
					for (int i = 0; i < mLevels.Count; i++)
						if (mLevels[i].mGO.active && mLevels[i].mGO.GetComponent(typeof(UIToolkit)))
							(mLevels[i].mGO.GetComponent(typeof(UIToolkit)) as UIToolkit).checkTouchInput = true;
				}
			}

			// Dragging is allowed only while no dialog frame is active.
			bool mightMoveMap = (Gui_Frame.gActiveFrame == null);
			
			if (mMapSelect != null)
			{
				// The frame appears only when the centred icon rests exactly on centre, and
				// shrinks from 1.3 toward 1 by one unit per second. Any scroll hides it and resets
				// the scale, so it grows back in the next time.
				if(mScrollMode == ScrollMode.IDLE && mLevels[mCenterIndex].GetX() == mCenter.x)
				{
					if(mMapSelect.hidden)
						mMapSelect.hidden = false;
					if(mMapSelect.localScale.x > 1)
					{
						float cont = mMapSelect.localScale.x;
						cont -= Time.deltaTime;
						mMapSelect.localScale = new Vector3(cont, cont, cont);
					}
				}
				else
				{
					if(!mMapSelect.hidden)
					{
						mMapSelect.localScale = new Vector3(1.3f, 1.3f, 1.3f);
						mMapSelect.hidden = true;
					}
				}
			}

			if(mScrollMode == ScrollMode.RIGHT || mScrollMode == ScrollMode.LEFT)
			{
				// Speed drops linearly with distance travelled. With a 652-pixel full step: at 0
				// pixels the speed is 3000, and at 326 pixels lerp(1, 0.01, 0.5) = 0.505, giving
				// 1515. Mathf.Lerp clamps its factor, so speed bottoms at 30, which the floor
				// lifts to 60.
				float fullWayToCenter = mIconX + mPixelsBetweenLevels;
				float tmp = Mathf.Lerp(1, 0.01f, mSummMove / fullWayToCenter);
			
				mSpeed = 3000 * tmp;
				if(mSpeed < 60)
					mSpeed = 60;
				mSummMove += mSpeed * Time.deltaTime;

				float speed = mSpeed;
				if (mScrollMode == ScrollMode.LEFT)
				{
					speed = -speed;
				}
				// LEFT moves icons toward negative x, bringing the next level (higher index) in
				// from the right. The scroll ends when the target icon reaches or passes centre,
				// and ReposLevels then snaps every icon to its exact slot.
				MoveLevels(speed * Time.deltaTime);
				if (mScrollMode == ScrollMode.LEFT && mLevels[mCenterIndex].GetX() <= Menu_LevelSelect.The.mCenter.x)
				{
					ReposLevels();
				}
				else if (mScrollMode == ScrollMode.RIGHT && mLevels[mCenterIndex].GetX() >= Menu_LevelSelect.The.mCenter.x)
				{
					ReposLevels();
				}
			}
			else
			{
		
				// Snap-back runs when the icon is off centre at rest and no selection touch is
				// possible, whenever a bottom button is highlighted, or in FORCEBACK.
				bool pulse_highlight = !Common.IsPossibleSelection() && 
							(mScrollMode == ScrollMode.IDLE && mLevels[mCenterIndex].GetX() != Menu_LevelSelect.The.mCenter.x);
				
				if(mOptionsButton.highlighted || mPlayButton.highlighted || mStoreButton.highlighted)
					pulse_highlight = true;
				
				if (pulse_highlight || mScrollMode == ScrollMode.FORCEBACK)
				{
					// Moves ten times the remaining gap per second, an easing approach. For
					// example, a 100-pixel gap at 60 fps moves about 16.7 pixels on the first
					// frame; within 8 pixels, ReposLevels snaps the rest.
					float difference = Mathf.Abs(mLevels[mCenterIndex].GetX() - mCenter.x);
					difference *= 10;
					if(mLevels[mCenterIndex].GetX() <= mCenter.x)
						MoveLevels(difference * Time.deltaTime);
					else
						MoveLevels(-difference * Time.deltaTime);

					if(Mathf.Abs(mLevels[mCenterIndex].GetX() - mCenter.x) < 8)
					{
						ReposLevels();
					}
				}
				else
				{
					if (mScrollMode == ScrollMode.IDLE)
					{
						if (mightMoveMap)
						{
							Vector2 move = Common.GetInputDelta(0);
					
							// Horizontal movement of 15 pixels or less in a frame is ignored, so
							// taps do not nudge the strip, and no drag happens while a level is
							// loading.
							if (Mathf.Abs(move.x) > 15 && !Application.isLoadingLevel)
							{
					
								MoveLevels(move.x * 1);
								// Dragging right by at least mAutoScrollLimit (25) commits to the
								// previous level and starts a RIGHT scroll, hiding the info texts
								// until ReposLevels refills them. At index 0 there is no previous
								// level, so pulling past 75 pixels forces a snap back instead. The
								// left branch mirrors this against mLevelCntr - 1.
								if(mLevels[mCenterIndex].GetX() - mCenter.x >= mAutoScrollLimit)
								{
									if(mCenterIndex > 0)
									{
										mStartSpeed = move.x;
										mCenterIndex--;
										mSpeed = mStartSpeed;
										mScrollMode = ScrollMode.RIGHT;
										
										
										mPriceText.hidden = true;
										mXPText.hidden = true;
										mTimeDestructionText.hidden = true;
										mTimeDestruction.hidden = true;
										mOneLife.hidden = true;
										Audio.PlayMapSound();
									}
									else if(mLevels[mCenterIndex].GetX() - mCenter.x >=  3 * mAutoScrollLimit )
										mScrollMode = ScrollMode.FORCEBACK;
								}
								else if(mLevels[mCenterIndex].GetX() - mCenter.x <= -mAutoScrollLimit)
								{
									if(mCenterIndex < mLevelCntr - 1)
									{
										mStartSpeed = move.x;
										mCenterIndex++;
										mSpeed = mStartSpeed;
										mScrollMode = ScrollMode.LEFT;

										mPriceText.hidden = true;
										mXPText.hidden = true;
										mTimeDestructionText.hidden = true;
										mTimeDestruction.hidden = true;
										mOneLife.hidden = true;
										Audio.PlayMapSound();
									}
									else if(mLevels[mCenterIndex].GetX() - mCenter.x <=  -3 * mAutoScrollLimit )
										mScrollMode = ScrollMode.FORCEBACK;
								}
							}
						}
					}
					
					// Completes a store open requested while offline: once the product list
					// arrives while the connecting dialog is in front, the store opens and the
					// dialog is continued.
					if(BuyListenerBase.The 
					   && BuyListenerBase.The.mProductListReceived
					   && Gui_SeriousBuy.The.mBuyContext == BuyContext.CONNECTING
					   && Gui_Frame.gActiveFrame == Gui_SeriousBuy.The )
					{
						Common.Log("store actualized from storekit - opening store");
						onStoreButton();
						Menu_Store.The.mActualizedFromStoreKit = false;
						Gui_SeriousBuy.The.onContinueButton();
						
					}
					
					
					// Game.gLevel set by some other code requests a level load. The load waits
					// until nothing is loading and audio has gone silent, and then one more frame
					// through mEnsureLoadingScreen.
					if(Game.gLevel != String.Empty
					   && !Application.isLoadingLevel
					   && UI.instance.isAudioSilent())
					{
						if(mEnsureLoadingScreen)
						{
							bool autoplay = false;
							// The first level plays the intro scene instead, until the
							// "intro_played" key is non-zero.
							if(mCenterIndex == 0)
							{
								int played = Prefs.GetInt("intro_played", 0);
								if(played == 0)
								{
									autoplay = true;
									Application.LoadLevel("GameIntro");
								}
							}
							if(!autoplay)
								Application.LoadLevel(Game.gLevel);
						}
						else
							mEnsureLoadingScreen = true;
					}
					
					// Back uses the same silent-audio and one-frame gating, then returns to the
					// start screen.
					if(mBackPushed 
					   && !Application.isLoadingLevel
					   && UI.instance.isAudioSilent())
					{
						if(mEnsureLoadingScreen)
						{
							Application.LoadLevel("StartScreen");
						}
						else
							mEnsureLoadingScreen = true;
					}
				}
			}

		}
	}
	
	/// <summary>
	/// Play acts like pushing the centred icon; the false argument is passed straight to
	/// LevelDesc.OnPush.
	/// </summary>
	public virtual void onPlayButton()
	{
		mLevels[mCenterIndex].OnPush(false);
	}
	
	public virtual void onOptionsButton()
	{
		Show(false);
		Menu_Options.The.Show(true);
	}
	
	/// <summary>
	/// Opens the coin store once a product list has been received. Otherwise it shows the
	/// connecting dialog and disables touch here; Update later opens the store when the list
	/// arrives.
	/// </summary>
	public virtual void onStoreButton()
	{
		Common.Log("open store function started");
		// If a received list is empty, the products are requested again once and the received flag
		// is cleared, so this same call falls through to the connecting dialog.
		if(mStoreReTried == false && BuyListenerBase.The && BuyListenerBase.The.mProductListReceived && BuyListenerBase.The.GetProductsNum() == 0)
		{
			//re-request the products
			BuyListenerBase.The.RequestData();
			BuyListenerBase.The.mProductListReceived = false;
			mStoreReTried = true;
			Common.Log("request product data again!");
		}
		
		// An empty list that still arrives here (the retry already used) resets mStoreReTried, so
		// the next press may request again.
		if(BuyListenerBase.The && BuyListenerBase.The.mProductListReceived)
		{
                        Common.Log("productlist received");
			if(BuyListenerBase.The.mProductListReceived 
			   && BuyListenerBase.The.GetProductsNum() == 0)
			{
                                Common.Log("productlist received, but list is empty");
				mStoreReTried = false;
			}
			
			Show(false);
			Menu_Store.The.Show(true, StoreProductType.COINS);
		}
		else
		{
			
			// Touch is disabled only if the dialog accepted its setup; GainFocus is expected to
			// restore it later.
			if(Gui_SeriousBuy.The.Setup(-1, BuyContext.CONNECTING))
			{
                                Common.Log("setup seriousbuy gui for connecting");
				LostFocus();
				Gui_SeriousBuy.The.Activate();
			}
		}
	}
	

	/// <summary>
	/// Returns the centred index only while the strip is idle, exactly on centre and the finger is
	/// not moving more than 15 pixels; otherwise it returns -1.
	/// </summary>
	public virtual int GetRestingCenterIndex()
	{
		Vector2 move = Common.GetInputDelta(0);
		if(Mathf.Abs(move.x) < 15 
		   && mScrollMode == ScrollMode.IDLE 
		   && mLevels[mCenterIndex].GetX() == mCenter.x )
		{
			return mCenterIndex;
		}
		return -1;
	}
	
	/// <summary>
	/// Places every icon in its slot around mCenterIndex, ends any scroll, and rebuilds the name,
	/// price or skill-point text, the lit dot, and the time and destruction row for the centred
	/// level.
	/// </summary>
	public virtual void ReposLevels()
	{
		// For example, index 2 with a 512-pixel centre: start = 512 - 2 * 652 = -792, so level i
		// sits at -792 + 652i and level 2 lands at 512.
		float start = -mCenterIndex * (mIconX + mPixelsBetweenLevels);
		start += mCenter.x;

		for (int i = 0; i < mLevelCntr; i++)
		{
			mLevels[i].SetX(start + i * (mIconX + mPixelsBetweenLevels));
		}
		
		mScrollMode = ScrollMode.IDLE;
		mSummMove = 0;
		
		mLevelNameText.clear();
		mLevelNameText.text = mLevels[mCenterIndex].mName;
		
		// The second-to-last level always shows the infinite sign as its unlock price, and the
		// last one does too while mCreditsLocked is set.
		string wPrice = mLevels[mCenterIndex].mPrice.ToString();
		if(mCenterIndex == The.mLevels.Count-2)
			wPrice = Txt.GetInfiniteSign();
		if(mCreditsLocked && mCenterIndex == The.mLevels.Count-1)
			wPrice = Txt.GetInfiniteSign();
		string wText = Txt.Get(TextID.EARLY_UNLOCK) + " : " + wPrice + Txt.GetCoinCharacter(false);
		
		mPriceText.clear();
		mPriceText.text = wText;
		
		mXPText.clear();
		
		// Skill-point text appears only if the currently selected skin has no gates on this level,
		// unlike GetGateCntr, which sums over all skins.
		string ballType = Prefs.GetString("my_ballskin", "original");

		string gatecntr = mLevels[mCenterIndex].mSceneName + "_" + ballType + "_gatecntr";
		int numGates = Prefs.GetInt(gatecntr, 0);
		if(numGates == 0)
		{
			string time_destroy = String.Empty;
			
			if(mLevels[mCenterIndex].mXP == 1)
			{
				time_destroy = Txt.Get(TextID.MENU_SKILL_POINTS) + " : " + mLevels[mCenterIndex].mXP.ToString();
			}
			else 
			{
				time_destroy = Txt.Get(TextID.MENU_SKILL_POINTS) + " : " + mLevels[mCenterIndex].mXP.ToString();
			}
			mXPText.text = time_destroy;
		}
		
		// Locked levels show the early-unlock price; unlocked ones show skill points instead,
		// which is empty text when gates are already recorded.
		if(mLevels[mCenterIndex].mStatus == "locked")
		{
			mXPText.hidden = true;
			mPriceText.hidden = false;
		}
		else
		{
			mXPText.hidden = false;
			mPriceText.hidden = true;
		}
		// The lit dot is moved onto the centred dot's position, x and y separately.
		mDotLit.position = new Vector3(mDots[mCenterIndex].position.x, mDotLit.position.y, mDotLit.position.z);
		mDotLit.position = new Vector3(mDotLit.position.x, mDots[mCenterIndex].position.y, mDotLit.position.z);
		mDotLit.hidden = false;
		
		mOneLife.hidden = true;
		
		// The row appears only for levels entered at least once that have gates recorded with any
		// skin. A missing time (stored as -1) shows dashes before the star rating from the kill
		// value.
		if (mLevels[mCenterIndex].mEnterCntr > 0 && Menu_LevelSelect.GetGateCntr(mLevels[mCenterIndex].mSceneName) > 0)
		{
			mTimeDestructionText.hidden = false;
			mTimeDestruction.hidden = false;

			float levelTime = Prefs.GetFloat( mLevels[mCenterIndex].mSceneName + "_time", -1);

			mTimeDestructionText.clear();
			mTimeDestructionText.text = Txt.Get(TextID.TIME_DEST);
			
			string time_destroy = String.Empty;
			mTimeDestruction.clear();
			if(levelTime <= 0)
				time_destroy = "--:--:-- / ";
			else
				time_destroy = Common.getTimeString(levelTime) + " / ";
			
			float kills = Prefs.GetFloat( mLevels[mCenterIndex].mSceneName + "_kill", 0);
			time_destroy += LevelStatistics.GetStars(kills);
			
			mTimeDestruction.clear();
			mTimeDestruction.text = time_destroy;
			
			// Exactly one remaining life shows the life icon; any other count, or none stored,
			// leaves it hidden.
			int lifes = Prefs.GetInt( mLevels[mCenterIndex].mSceneName + "_lives", 0);
			
			if(lifes == 1)
			{
				mOneLife.hidden = false;
			}
		}
		else
		{
			mTimeDestruction.hidden = true;
			mTimeDestructionText.hidden = true;
		}
	}
	
	/// <summary>
	/// After LevelDesc.Paid changes the centred level, ReposLevels refreshes its texts so the price
	/// or skill-point line matches the new state.
	/// </summary>
	public virtual void EarlyUnlockLevel()
	{
		mLevels[mCenterIndex].Paid();
		ReposLevels();
	}
	
	/// <summary>
	/// Shifts every icon by the same amount, keeping their relative spacing; positive values move
	/// them right.
	/// </summary>
	public virtual void MoveLevels(float aXmove)
	{
		for (int i = 0; i < mLevels.Count; i++)
		{
			mLevels[i].MoveX(aXmove);
		}
	}
	
	/// <summary>
	/// Restores the saved "continue" scene when it is among the first mLevelCntr levels, else stays
	/// at 0.
	/// </summary>
	public virtual void RefreshCenterIndex()
	{
		mCenterIndex = 0;

		string prevSceneName = Prefs.GetString("continue", String.Empty);
		
		if (prevSceneName != String.Empty)
		{
			for (int i = 0; i < mLevelCntr; i++)
			{
				if (prevSceneName == mLevels[i].mSceneName)
				{
					mCenterIndex = i;
					break;
				}
			}
		}
		// Without a saved scene, picks the first level with no gates recorded or never entered,
		// for example the first unfinished one; if every level qualifies as finished, it stays at
		// 0.
		if(prevSceneName == String.Empty)
		{
			for (int i = 0; i < mLevelCntr; i++)
			{
				if(GetGateCntr(mLevels[i].mSceneName) == 0 || mLevels[i].mEnterCntr == 0)
				{
					mCenterIndex = i;
					break;
				}
			}
		}
	}
	
	public virtual void OnDestroy()
	{
		
	}
	
	/// <summary>
	/// Disables touch on every toolkit and active level icon and cancels any pending GainFocus
	/// countdown, so only a new GainFocus call turns input back on.
	/// </summary>
	public virtual void LostFocus()
	{
		mLevelExitTimeTick = 0;
		mGainFocusTime = 0;
		mToolkit.checkTouchInput = false;
		mLockedDungeonToolkit.checkTouchInput = false;
		mLockedSwampToolkit.checkTouchInput = false;
		mLockedWinterToolkit.checkTouchInput = false;
		mLockedGolemToolkit.checkTouchInput = false;
		mLockedSpiderToolkit.checkTouchInput = false;
		mLockedKnightToolkit.checkTouchInput = false;
		mLockedMastodonToolkit.checkTouchInput = false;
		mLockedGeishaToolkit.checkTouchInput = false;
		for (int i = 0; i < mLevels.Count; i++)
			if (mLevels[i].mGO.active && mLevels[i].mGO.GetComponent(typeof(UIToolkit)))
				(mLevels[i].mGO.GetComponent(typeof(UIToolkit)) as UIToolkit).checkTouchInput = false;
	}
	
	/// <summary>
	/// Touch returns from Update about 0.1 s later rather than at once.
	/// </summary>
	public virtual void GainFocus()
	{
		mGainFocusTime = 0.1f;
	}

	public virtual void Main()
	{
		
	}
}
#endregion
