/*
 * Runs the skills screen: three SkillMeters, a resume button, buy buttons with price labels for
 * one and ten skill points, the unused-point counter, and a ball-skin button that opens the store.
 * Start builds everything, including the skin button via SetupBallSkin, then deactivates. Activate
 * refreshes the point count, shows items and pauses the game. Deactivate hides items and unpauses
 * once game time has started. The buy, resume and skin buttons do nothing while any meter reports
 * it is working. RefreshSkillPoints lets a meter's fluid react only when a point is available and
 * that meter's plus is active.
 */
using System;

[Serializable]
public class Gui_Skills : Gui_Frame
{
	[NonSerialized]
	public static Gui_Skills The;
	public UITextButton mPlayButton;
	public UITextButton mBuyButton;
	public UITextButton m10BuyButton;
	public UITextInstance mSkillPointsText;
	public TextBase mSkillPointPrice;
	public TextBase m10SkillPointPrice;
	public SkillMeter mHealthMeter;
	public SkillMeter mDamageMeter;
	public SkillMeter mSpinMeter;
	public Gui_Pop mHealthPop;
	public Gui_Pop mDamagePop;
	public Gui_Pop mThunderPop;
	public UISprite mResource;
	public UISprite mBranch;
	public UISimpleButton mProfile;
	/// <summary>
	/// Anchor x for the layout, centre plus getW(50); the left column sits at mAllX minus
	/// getRelative(340).
	/// </summary>
	public int mAllX;
	public int mSkillPoints;
	/// <summary>
	/// Name of the skin the profile button was last built for. It is set to empty in Start, so the
	/// first SetupBallSkin always builds.
	/// </summary>
	public string mSkinSetup;
	/// <summary>
	/// The ten-point pack costs this many single-point prices. For example, a price of 100 gives
	/// 800.
	/// </summary>
	private int mTenDiscountRatio = 8;
	/// <summary>
	/// Reset in Activate so the first meter delta after opening is small.
	/// </summary>
	public float mLastTime;
	
	public override void Start()
	{
		The = this;
		// Narrow screens get a smaller frame.
		if (Gui_Frame.IsNarrow())
		{
			base.SetupFrame(14, 9, Txt.Get(TextID.SKILLS), 24, 12);
		}
		else
		{
			base.SetupFrame(15, 10, Txt.Get(TextID.SKILLS), 28, 20);
		}
		mAllX = (int) (UnityEngine.Screen.width / 2 + UI.getW(50));
		mHealthMeter = new SkillMeter(this, SkillType.HEALTH);
		mDamageMeter = new SkillMeter(this, SkillType.DAMAGE);
		mSpinMeter = new SkillMeter(this, SkillType.THUNDER);
		int playButtonOffset = 90;
		mPlayButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_RESUME), 0, 0);
		mPlayButton.centerize();
		float playX = UnityEngine.Screen.width / 2 + 240 * mHDw;
		UnityEngine.Vector3 position = mPlayButton.position;
		position.x = playX;
		mPlayButton.position = position;
		// Places the resume button 90 scaled units above the bottom edge of the background rect,
		// in negative-y sprite space.
		float playY = - mBgRect.y - mBgRect.height + playButtonOffset * mHDh;
		position = mPlayButton.position;
		position.y = playY;
		mPlayButton.position = position;
		position = mPlayButton.position;
		position.z = mMainZ;
		mPlayButton.position = position;
		mPlayButton.onTouchUpInside += sender => onContinueButton();
		int buyY = 505;
		// Phones place the buy row lower, at 525 instead of 505.
		if (NativeCodeConnection.IsPhone())
		{
			buyY = 525;
		}
		mBuyButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_BUY), 0, 0);
		mBuyButton.centerize();
		position = mBuyButton.position;
		position.x = mAllX - UI.getRelative(340);
		mBuyButton.position = position;
		position = mBuyButton.position;
		position.y = - UI.getH(buyY);
		mBuyButton.position = position;
		position = mBuyButton.position;
		position.z = mMainZ;
		mBuyButton.position = position;
		mBuyButton.onTouchUpInside += sender => onBuySkillPointButton();
		m10BuyButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_BUY), 0, 0);
		m10BuyButton.centerize();
		position = m10BuyButton.position;
		position.x = mAllX - UI.getRelative(340);
		m10BuyButton.position = position;
		position = m10BuyButton.position;
		// The ten-point button sits 100 relative units below the single one. Its label below adds
		// 100 instead, because text y is given as a positive value.
		position.y = - UI.getH(buyY) - UI.getRelative(100);
		m10BuyButton.position = position;
		position = m10BuyButton.position;
		position.z = mMainZ;
		m10BuyButton.position = position;
		m10BuyButton.onTouchUpInside += sender => onBuy10SkillPointButton();
		float priceOffset = 55;
		mSkillPointPrice = UI.CreateText(mFont, UI.gFontColor, "0", mAllX - UI.getRelative(340), UI.getH(buyY - priceOffset), 0.8f, mMainZ - 1, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		mSkillPointPrice.clear();
		mSkillPointPrice.text = "1 " + Txt.Get(TextID.XP) + " - " + GamePriceConfig.gSkillPointPrice + Txt.GetCoinCharacter(false);
		m10SkillPointPrice = UI.CreateText(mFont, UI.gFontColor, "0", mAllX - UI.getRelative(340), UI.getH(buyY - priceOffset) + UI.getRelative(100), 0.8f, mMainZ - 1, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		m10SkillPointPrice.clear();
		// The label shows the discounted total, the single price times mTenDiscountRatio.
		m10SkillPointPrice.text = "10 " + Txt.Get(TextID.XP) + " - " + GamePriceConfig.gSkillPointPrice * this.mTenDiscountRatio + Txt.GetCoinCharacter(false);
		mBranch = mToolkit.addSprite("progress_branch.png", 0, 0);
		mBranch.centerize();
		position = mBranch.position;
		position.x = mAllX - UI.getRelative(200);
		mBranch.position = position;
		position = mBranch.position;
		position.y = - UI.getH(375);
		mBranch.position = position;
		position = mBranch.position;
		position.z = mMainZ;
		mBranch.position = position;
		UnityEngine.Color branchColor = mBranch.color;
		branchColor.a = 0.65f;
		mBranch.color = branchColor;
		mResource = mToolkit.addSprite("progress_resource.png", 0, 0);
		mResource.centerize();
		position = mResource.position;
		position.x = mAllX - UI.getRelative(340);
		mResource.position = position;
		position = mResource.position;
		position.y = - UI.getH(375);
		mResource.position = position;
		position = mResource.position;
		position.z = mMainZ - 1;
		mResource.position = position;
		// Non-HD layouts shift the counter 5 units further left.
		if (UI.isHD())
		{
			mSkillPointsText = mFont.addTextInstance("0", mAllX - UI.getRelative(340), UI.getH(375), 1f, mMainZ - 2, UnityEngine.Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		}
		else
		{
			mSkillPointsText = mFont.addTextInstance("0", mAllX - UI.getRelative(345), UI.getH(375), 1f, mMainZ - 2, UnityEngine.Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		}
		mSkinSetup = string.Empty;
		SetupBallSkin();
		Deactivate();
		return;
	}

	/// <summary>
	/// Rebuilds the profile button only when the current skin name differs from mSkinSetup. It
	/// removes the old button from the toolkit, creates one from the skin's image, and refreshes
	/// the meters. It ends with ShowItems(false), so calling it while the screen is open hides its
	/// items.
	/// </summary>
	public virtual void SetupBallSkin()
	{
		if (mSkinSetup == Smashball.GetSkinName())
		{
			return;
		}
		if (mProfile != null)
		{
			mToolkit.removeElement(mProfile);
			mProfile = null;
		}
		mProfile = UISimpleButton.create(mToolkit, "progress_ball_" + Smashball.GetSkinName() + ".png", 0, 0);
		mProfile.centerize();
		UnityEngine.Vector3 position = mProfile.position;
		position.x = mAllX - UI.getRelative(340);
		mProfile.position = position;
		position = mProfile.position;
		position.y = - UI.getH(375) + UI.getRelative(114);
		mProfile.position = position;
		position = mProfile.position;
		position.z = mMainZ - 2;
		mProfile.position = position;
		// Tapping the ball opens the store on ball skins.
		mProfile.onTouchUpInside += sender => onBallsButton();
		mHealthMeter.Refresh();
		mDamageMeter.Refresh();
		mSpinMeter.Refresh();
		ShowItems(false);
		mSkinSetup = Smashball.GetSkinName();
		return;
	}

	/// <summary>
	/// Escape acts only while this frame is the active one. Meters animate on real-time deltas, so
	/// they keep running while the game is paused.
	/// </summary>
	public override void Update()
	{
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) && Gui_Frame.gActiveFrame == The)
		{
			onContinueButton();
		}
		float delta = UnityEngine.Time.realtimeSinceStartup - mLastTime;
		mLastTime = UnityEngine.Time.realtimeSinceStartup;
		mHealthMeter.Update(delta);
		mDamageMeter.Update(delta);
		mSpinMeter.Update(delta);
		return;
	}

	/// <summary>
	/// mProfile must be non-null, which holds because Start calls SetupBallSkin before its first
	/// Deactivate.
	/// </summary>
	public override void ShowItems(bool aShow)
	{
		mPlayButton.hidden = !aShow;
		mBuyButton.hidden = !aShow;
		m10BuyButton.hidden = !aShow;
		mSkillPointsText.hidden = !aShow;
		mSkillPointPrice.hidden = !aShow;
		m10SkillPointPrice.hidden = !aShow;
		mHealthMeter.Show(aShow);
		mDamageMeter.Show(aShow);
		mSpinMeter.Show(aShow);
		mResource.hidden = !aShow;
		mBranch.hidden = !aShow;
		mProfile.hidden = !aShow;
		return;
	}

	/// <summary>
	/// Ignored while a meter is working or a level is loading. The coin check compares against the
	/// single-point price for both counts; Gui_Buy gets the full total. Not enough coins closes the
	/// screen and opens the buy menu. A count other than 1 or 10 with enough coins closes the
	/// screen and opens nothing.
	/// </summary>
	private void BuySkillPoints(int aPontsNum)
	{
		if (IsSkillMetersWorking())
		{
			return;
		}
		if (UnityEngine.Application.isLoadingLevel)
		{
			return;
		}
		int coins = Smashball.GetCoins();
		if (GamePriceConfig.gSkillPointPrice <= coins)
		{
			Deactivate();
			if (aPontsNum == 1)
			{
				Gui_Buy.The.Setup(GamePriceConfig.gSkillPointPrice, Gui_Buy.ProductType.ONE_SKILL);
				Gui_Buy.The.Activate();
			}
			else
			{
				if (aPontsNum == 10)
				{
					Gui_Buy.The.Setup(GamePriceConfig.gSkillPointPrice * this.mTenDiscountRatio, Gui_Buy.ProductType.TEN_SKILL);
					Gui_Buy.The.Activate();
				}
			}
		}
		else
		{
			Deactivate();
			GuiHandler.The.PopBuyMenu();
		}
		return;
	}

	public virtual void onBuy10SkillPointButton()
	{
		this.BuySkillPoints(10);
		return;
	}

	public virtual void onBuySkillPointButton()
	{
		this.BuySkillPoints(1);
		return;
	}

	/// <summary>
	/// Works as a toggle: when paused it closes and unpauses, otherwise it opens. The explicit
	/// Pause(false) also covers a game time of zero, where Deactivate leaves the game paused.
	/// </summary>
	public override void onContinueButton()
	{
		if (IsSkillMetersWorking())
		{
			return;
		}
		if (Game.mPaused)
		{
			Deactivate();
			Game.The.Pause(false);
		}
		else
		{
			Activate();
		}
		return;
	}

	/// <summary>
	/// The point count is refreshed before ShowItems so the counter and meter fluids are current
	/// when they appear.
	/// </summary>
	public override void Activate()
	{
		base.Activate();
		mLastTime = UnityEngine.Time.realtimeSinceStartup;
		RefreshSkillPoints();
		ShowItems(true);
		if (Game.The)
		{
			Game.The.UpdateRuneIndicator();
			Game.The.Pause(true);
		}
		GuiHandler.The.RefreshSkillWarning();
		return;
	}

	/// <summary>
	/// Unpauses only when the game has a nonzero mGameTime.
	/// </summary>
	public override void Deactivate()
	{
		ShowItems(false);
		if (Game.The)
		{
			if (Game.The.mGameTime != 0)
			{
				Game.The.Pause(false);
			}
		}
		GuiHandler.The.RefreshSkillWarning();
		base.Deactivate();
		return;
	}

	/// <summary>
	/// Clears the static reference so nothing reaches a destroyed screen.
	/// </summary>
	public override void OnDestroy()
	{
		The = null;
		return;
	}

	/// <summary>
	/// Always closes the screen; the store opens only if a Menu_Store instance exists. mFromSkills
	/// is set before Show so the store sees it.
	/// </summary>
	public virtual void onBallsButton()
	{
		if (IsSkillMetersWorking())
		{
			return;
		}
		Deactivate();
		if (Menu_Store.The)
		{
			Deactivate();
			Menu_Store.The.mFromSkills = true;
			Menu_Store.The.Show(true, StoreProductType.BALLSKIN);
		}
		return;
	}

	/// <summary>
	/// True while any of the three meters reports it is working.
	/// </summary>
	public virtual bool IsSkillMetersWorking()
	{
		return mHealthMeter.IsWorking() || mDamageMeter.IsWorking() || mSpinMeter.IsWorking();
	}

	/// <summary>
	/// The null checks let this run before Start has created the counter text and meters. Each
	/// fluid starts inactive and is re-enabled only when there is at least one point and that
	/// meter's plus is active. For example, with 0 points all three stay inactive. The plus signs
	/// are redrawn afterwards.
	/// </summary>
	public virtual void RefreshSkillPoints()
	{
		mSkillPoints = Smashball.GetUnusedSkillPoints();
		if (mSkillPointsText != null)
		{
			mSkillPointsText.clear();
			mSkillPointsText.text = mSkillPoints.ToString();
		}
		if (mHealthMeter != null && mDamageMeter != null && mSpinMeter != null)
		{
			mHealthMeter.mFluidR.inactive = true;
			mDamageMeter.mFluidR.inactive = true;
			mSpinMeter.mFluidR.inactive = true;
			if (1 <= mSkillPoints)
			{
				if (mHealthMeter.IsPlusActive())
				{
					mHealthMeter.mFluidR.inactive = false;
				}
				if (mDamageMeter.IsPlusActive())
				{
					mDamageMeter.mFluidR.inactive = false;
				}
				if (mSpinMeter.IsPlusActive())
				{
					mSpinMeter.mFluidR.inactive = false;
				}
			}
			mHealthMeter.RefreshPlusSign();
			mDamageMeter.RefreshPlusSign();
			mSpinMeter.RefreshPlusSign();
		}
	}
}
