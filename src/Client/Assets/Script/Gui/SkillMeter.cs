/*
 * One skill row on the skills screen, for health, damage or thunder. It draws a caption, a frame,
 * a progress bar, two bulb sprites, a plus sign, a level label and an info button. Refresh reads
 * level, points and point limit from Smashball and snaps the bar to them. onButton spends one
 * shared skill point, raises mTargetValue and updates Smashball at once. Update must then be
 * called every frame with the delta time: it moves the bar toward the target, runs the level-up
 * stages in mLevelUp and fades the plus sign according to mPlusState. IsWorking tells the owner
 * whether any of that animation is still running.
 */
using UnityEngine;

[System.Serializable]
public class SkillMeter
{
	public Gui_Skills mGui = null;
	public Gui_Pop mInfoPop = null;
	public SkillType mType;

	public Vector2 mPos;
	public UISprite mSign;

	public UIButton mFluidR;
	public UISprite mFluidL;
	public UISprite mFluidPlus;
	/// <summary>
	/// Plus-sign fade state: 0 idle, 1 fading in, 2 fading out. RefreshPlusSign sets it and Update
	/// clears it once the alpha reaches 1 or 0.
	/// </summary>
	public int      mPlusState;

	public UISprite mBg;
	public UIProgressBar mMeter;
	public TextBase mCaption;
	public UISimpleButton mInfo;
	
	public UITextInstance mLevelText;
	public TextBase mActual;
	
	public int mLevel;
	public int mMaxLevel;
	/// <summary>
	/// Bar fill from 0 to 1 that Update animates mMeter toward. A value of 1 means the current
	/// level is complete.
	/// </summary>
	public float mTargetValue;
	/// <summary>
	/// Stays -1 until the first Refresh.
	/// </summary>
	public int mTargetLevel;
	
	// 0 - not
	// 1 - ball to the left
	// 2 - decreasing bar
	// 3 - finished
	public int mLevelUp;
	/// <summary>
	/// Set at the end of level-up stage 1. The next Update consumes it to swap the skills gui for
	/// Gui_SkillInfo.
	/// </summary>
	public bool mShowInfo;

	public SkillMeter(Gui_Skills aGui, SkillType aType)
	{
		mGui = aGui;
		mType = aType;
		mLevel = 0;
		int just = 1;
		
		int x_pos = (int)(mGui.mAllX + UI.getW(80));
		int y_text_offset = 30;
		int y_pos = -370;
		int y_offset = 126;
		// The three rows differ only in caption, sprites, popup and height. Health sits y_offset
		// above damage and thunder sits y_offset below it.
		if (mType == SkillType.HEALTH)
		{
			mPos.x = x_pos;
			mPos.y = UI.getH(y_pos) + UI.getRelative(y_offset);
			mBg = mGui.mToolkit.addSprite("progress_frame.png", 0, 0);
			mCaption = UI.CreateText(mGui.mFont, UI.gFontColor, string.Empty, 
					mPos.x - UI.getRelative(130), -mPos.y - UI.getRelative(y_text_offset), 1, mGui.mMainZ-2);
			mCaption.setAlignMode(UITextAlignMode.LEFT, UITextVerticalAlignMode.CENTER);
			mCaption.scale *= 0.8f;
			mCaption.text = Txt.Get(TextID.HEALTH);
			mFluidR = UIButton.create(aGui.mToolkit, "progress_bulb_health.png",
				"progress_bulb_health_pushed.png", 0, 0);
			mFluidL = mGui.mToolkit.addSprite("progress_bulb_health.png", 0, 0);
			mMeter = UIProgressBar.create(mGui.mToolkit, "progress_bar_health.png", 0, 0, just);
			
			mInfoPop = mGui.mHealthPop;
			
		}
		if (mType == SkillType.DAMAGE)
		{
			mPos.x = x_pos;
			mPos.y = UI.getH(y_pos);
			mBg = mGui.mToolkit.addSprite("progress_frame.png", 0, 0);
			mCaption = UI.CreateText(mGui.mFont, UI.gFontColor, string.Empty, 
					mPos.x - UI.getRelative(130), -mPos.y - UI.getRelative(y_text_offset), 1, mGui.mMainZ-2);
			mCaption.setAlignMode(UITextAlignMode.LEFT, UITextVerticalAlignMode.CENTER);
			mCaption.scale *= 0.8f;
			mCaption.text = Txt.Get(TextID.DAMAGE);
			mFluidR = UIButton.create(aGui.mToolkit, "progress_bulb_damage.png",
				"progress_bulb_damage_pushed.png", 0, 0);
			mFluidL = mGui.mToolkit.addSprite("progress_bulb_damage.png", 0, 0);
			mMeter = UIProgressBar.create(mGui.mToolkit, "progress_bar_damage.png", 0, 0, just);
			
			mInfoPop = mGui.mDamagePop;
		}
		if (mType == SkillType.THUNDER)
		{
			mPos.x = x_pos;
			mPos.y = UI.getH(y_pos) - UI.getRelative(y_offset);
			mBg = mGui.mToolkit.addSprite("progress_frame.png", 0, 0);
			mCaption = UI.CreateText(mGui.mFont, UI.gFontColor, string.Empty, 
					mPos.x - UI.getRelative(130), -mPos.y - UI.getRelative(y_text_offset), 1, mGui.mMainZ-2);
			mCaption.setAlignMode(UITextAlignMode.LEFT, UITextVerticalAlignMode.CENTER);
			mCaption.scale *= 0.8f;
			mCaption.text = Txt.Get(TextID.ELECTRIC);
			mFluidR = UIButton.create(aGui.mToolkit, "progress_bulb_spin.png",
				"progress_bulb_spin_pushed.png", 0, 0);
			mFluidL = mGui.mToolkit.addSprite("progress_bulb_spin.png", 0, 0);
			mMeter = UIProgressBar.create(mGui.mToolkit, "progress_bar_spin.png", 0, 0, just);
			
			mInfoPop = mGui.mThunderPop;
		}
		
		// The frame sprite is drawn at 65% opacity.
		const float alpha = 0.65f;
		Color gray = mBg.color;
		gray.a = alpha;
		mBg.color = gray;
		mBg.centerize();
		Vector3 pos = mBg.position;
		pos.x = mPos.x;
		pos.y = mPos.y;
		pos.z = mGui.mMainZ;
		mBg.position = pos;
		
		mActual = UI.CreateText(mGui.mFont, UI.gFontColor, string.Empty, 
					mPos.x + UI.getRelative(100), -mPos.y + UI.getRelative(y_text_offset), 1, mGui.mMainZ-1);
		mActual.setAlignMode(UITextAlignMode.RIGHT, UITextVerticalAlignMode.CENTER);
					
		mFluidR.setTouchOffsets(25);
		mFluidR.centerize();
		pos = mFluidR.position;
		pos.x = mPos.x + UI.getRelative(-175);
		pos.y = mPos.y;
		pos.z = mGui.mMainZ-1;
		mFluidR.position = pos;
		mFluidL.centerize();
		pos = mFluidL.position;
		pos.x = mPos.x + UI.getRelative(175);
		pos.y = mPos.y;
		pos.z = mGui.mMainZ-1;
		mFluidL.position = pos;
		Color fluidColor = mFluidL.color;
		// mFluidL starts fully transparent. Refresh makes it opaque only at max level, and
		// level-up stage 1 fades it in.
		fluidColor.a = 0.0f;
		mFluidL.color = fluidColor;
		
		mFluidPlus = mGui.mToolkit.addSprite("progress_plus.png", 0, 0);
		mFluidPlus.centerize();
		pos = mFluidPlus.position;
		pos.x = mFluidR.position.x;
		pos.y = mFluidR.position.y;
		pos.z = mGui.mMainZ-2;
		mFluidPlus.position = pos;
		
		mActual.alignMode = UITextAlignMode.RIGHT;
		mActual.verticalAlignMode = UITextVerticalAlignMode.CENTER;
		mActual.scale *= 0.9f;
		mMeter.resizeTextureOnChange = true;
		pos = mMeter.position;
		pos.x = mPos.x - UI.getRelative(141);
		pos.y = mPos.y + UI.getRelative(4);
		pos.z = mGui.mMainZ - 2;
		mMeter.position = pos;

		mFluidR.onTouchUpInside += delegate { onButton(); };
		
		mLevelText = mGui.mFont.addTextInstance(string.Empty, 
				mPos.x + UI.getRelative(172), -1*mPos.y, 1f, mGui.mMainZ - 3);
		mLevelText.alignMode = UITextAlignMode.CENTERED;
		mLevelText.verticalAlignMode = UITextVerticalAlignMode.CENTER;
		mLevelText.scale *= 1.15f;
		
		mInfo = UISimpleButton.create(mGui.mToolkit, "progress_info.png", 0, 0);
		mInfo.centerize();
		mInfo.onTouchUpInside += delegate { onInfoButton(); };
		pos = mInfo.position;
		pos.x = mPos.x + UI.getRelative(240);
		pos.y = mPos.y - UI.getRelative(38);
		pos.z = mGui.mMainZ - 3;
		mInfo.position = pos;
		mInfo.setTouchOffsets(35);
		
		// The popup is anchored to the info button, 40 relative units off its y position.
		mInfoPop.mOwner = mInfo;
		mInfoPop.SetCenter((int)(mInfo.position.x - mInfoPop.GetXOffset()), (int)(mInfo.position.y - UI.getRelative(40)));
		
		mTargetValue = 0;
		mTargetLevel = -1;
		mLevelUp = 0;
	}

	public virtual void onInfoButton()
	{
		if ( mInfoPop.gameObject.activeInHierarchy == false )
			mInfoPop.Activate();
		else
			mInfoPop.Deactivate();
	}

	public virtual void Refresh()
	{
		mLevel = Smashball.GetActualSkillLevel(mType);
		mMaxLevel = Smashball.GetSkillMax(mType);
		float sp = Smashball.GetSkillPoints(mType);
		float spl = Smashball.GetSkillPointLimit(mType);
		// The fraction of the current level already filled, e.g. 3 points of a limit of 5 gives
		// 0.6.
		float val = 1.0f / spl * sp;
		
		if (mLevel >= mMaxLevel)
		{		
			Color c0 = mFluidL.color; 
			c0.a = 1f;
			mFluidL.color = c0;
			
			Color c = mFluidR.color;
			c.a = 1f;
			mFluidR.color = c;
			
			val = 1.0f;
		}
		else
		{
			Color c0 = mFluidL.color; 
			c0.a = 0;
			mFluidL.color = c0;
		}
		
		mTargetLevel = mLevel;
		mLevelText.clear();
		mLevelText.text = mLevel + "/" + mMaxLevel;
		
		// A full bar below max level resets to empty with no level-up pending. At max level the
		// block below overrides it to full and shows the MAX text.
		if (val >= 1)
		{	
			mTargetValue = 0;
			mLevelUp = 0;	
		}
		else
		{
			mTargetValue = val;
		}
		
		if (mLevel >= mMaxLevel)
		{
			mTargetValue = 1.0f;
			mActual.clear();
			mActual.text = Txt.Get(TextID.MAX);
		}
		else
		{
			mActual.clear();
			mActual.text = sp + " / " + spl;
		}
		
		// setValue jumps straight to the target, so after Refresh the bar equals mTargetValue and
		// no bar animation is pending.
		mMeter.setValue(mTargetValue);
		
		RefreshPlusSign();
	}

	public virtual void onButton()
	{
		// Taps are ignored while the bar is still animating, during a level-up, when the bar is
		// full or when the level is at max.
		float val = mMeter.getValue();
		if (val != mTargetValue)
			return;
		if (mLevelUp != 0)
			return;
		if ( mTargetValue >= 1)
			return;
		if ( mTargetLevel >= mMaxLevel)
			return;
		
		if ( mGui.mSkillPoints > 0 )
		{
			// Each point adds 1/limit of a bar, e.g. 0.25 per tap for a limit of 4. Values in
			// (0.95, 1) or above 1 snap to exactly 1, so three taps of 1/3 end at 1 even if the
			// float sum lands just short or just over.
			mTargetValue += 1.0f / Smashball.GetSkillPointLimit(mType);
			
			if ((mTargetValue > 0.95f) && (mTargetValue < 1) || (mTargetValue > 1))
				mTargetValue = 1.0f;
			
			// Truncation makes this mLevel + 1 only once the target reaches 1, and mLevel
			// otherwise.
			mTargetLevel = (int)(mLevel + mTargetValue);
			
			// The point moves from the shared pool into this skill right away. Only the bar lags
			// behind, catching up in Update.
			Smashball.AddSkillPoint(mType);
			Smashball.AddCommonSkillPoints(-1);
			Smashball.The.RefreshSkillLevels();

			if (mTargetValue == 1)
			{
				mActual.clear();
				// A full bar shows the current level's limit on both sides of the slash.
				mActual.text = Smashball.GetSkillPointLimit(mType, mLevel) + " / " + Smashball.GetSkillPointLimit(mType, mLevel);
			}
			else
			{
				mActual.clear();
				mActual.text = Smashball.GetSkillPoints(mType) + " / " + Smashball.GetSkillPointLimit(mType);
			}
			mGui.RefreshSkillPoints();
		}
	}

	public virtual void Show(bool aShow)
	{
		mMeter.hidden = aShow== false;
		mBg.hidden = aShow== false;
		mLevelText.hidden = aShow == false;
		mFluidR.hidden = aShow == false;
		mFluidL.hidden = aShow == false;
		mInfo.hidden = aShow == false;
		// On show, the plus alpha is reset to 0 so that RefreshPlusSign starts a fade-in if a
		// point can be spent.
		if (aShow)
		{
			mFluidPlus.hidden = false;
			Color plus = mFluidPlus.color;
			plus.a = 0;
			mFluidPlus.color = plus;
			RefreshPlusSign();
		}
		else mFluidPlus.hidden = aShow == false;
			
		mCaption.hidden = aShow == false;
		mActual.hidden = aShow == false;
	}

	public virtual bool IsPlusActive()
	{
		// The plus sign is active only below max level and while the gui has points to spend.
		// Without a gui, only the level check applies.
		if (mLevel >= mMaxLevel)
				return false;
		if (mGui && (mGui.mSkillPoints == 0) )
				return false;
		return true;
	}

	public virtual void RefreshPlusSign()
	{
		if (IsPlusActive())
		{
			// A fade starts only when the alpha is not already at its end value, so a repeated
			// refresh does not restart it.
			if (mFluidPlus.color.a != 1)
				mPlusState = 1;
		}
		else
		{
			if (mFluidPlus.color.a != 0)
				mPlusState = 2;
		}
	}
	
	public virtual bool IsWorking()
	{
		// Reports true while the plus sign is fading or the bar differs from its target. It
		// reports false in the idle max-level state and in the finished state 3.
		if (mPlusState != 0)
			return true;
		
		if ( ((mLevelUp == 0) && (mLevel == mMaxLevel)) || (mLevelUp == 3))
			return false;
		
		float val = mMeter.getValue();
		
		return ( (val != mTargetValue) );
	}

	public virtual void Update( float aDeltaTime)
	{
		// This is handled first and returns at once, so on that frame the row only swaps to the
		// info screen.
		if (mShowInfo)
		{
			mShowInfo = false;
			if (mGui)
				mGui.Deactivate();
			if (Gui_SkillInfo.The)
			{
				Gui_SkillInfo.The.Set(mType, mLevel, mLevel == mMaxLevel);
				Gui_SkillInfo.The.Activate();
			}
			return;
		}

		if (mPlusState == 1)
		{		
			Color plus = mFluidPlus.color;
			// The alpha changes by 2 per second, so a full fade in or out takes 0.5 s.
			plus.a += 2.0f * aDeltaTime;
			mFluidPlus.color = plus;
			if (mFluidPlus.color.a >= 1)
				mPlusState = 0;
		}
		if (mPlusState == 2)
		{
			Color plus = mFluidPlus.color;
			plus.a -= 2.0f * aDeltaTime;
			mFluidPlus.color = plus;
			if (mFluidPlus.color.a <= 0)
				mPlusState = 0;
		}
		
		float val = mMeter.getValue();
		// Bar animation stops at max level when no level-up is running, and in the finished state
		// 3.
		if ( ((mLevelUp == 0) && (mLevel == mMaxLevel)) || (mLevelUp == 3))
			return;
		
		// Level-up stage 1 fades mFluidL in. Once it is opaque, the row refreshes the points,
		// enters stage 2, re-reads the new level through Refresh and requests the info screen.
		if (mLevelUp == 1)
		{		
			if (mFluidL.color.a < 1)
			{
				Color fluid = mFluidL.color;
				fluid.a += 2.0f * aDeltaTime;
				mFluidL.color = fluid;
			}
			else
			{
				mGui.RefreshSkillPoints();
				mLevelUp = 2;
				Refresh();
				mShowInfo = true;
			}		
		}
		else // fluid ( idle / give back )
		if ((mLevelUp == 2) && (val > mTargetValue))
		{
			if (mTargetLevel >= mMaxLevel)
			{
				mLevelUp = 3;
				mGui.RefreshSkillPoints();
				Refresh();
			}
			else
			{
				val -= aDeltaTime*2;
				
				if (mFluidL.color.a > 0)
				{
					Color fluid = mFluidL.color;
					fluid.a -= aDeltaTime * 2;
					mFluidL.color = fluid;
				}
				if (val <= mTargetValue)
				{
					val = mTargetValue;				
					mTargetValue = 0;
					mLevelUp = 0;
					mGui.RefreshSkillPoints();
					
					Refresh();
				}
				
				mMeter.setValue(val);
			}
		}
		else // bottom increasing
		{
			// The bar rises toward the target at 2 per second. On reaching a full bar it is drawn
			// full, the logical value wraps to 0 and stage 1 begins.
			if (val < mTargetValue)
			{
				val += aDeltaTime*2;
				if (val >= mTargetValue)
				{
					val = mTargetValue;
					if (val >= 1)
					{
						val = 0;
						mTargetValue = 0;
						if (mType == SkillType.HEALTH)
						{
							if ( Smashball.The )
							{
								// Max health is recomputed from the base value plus mSkillHealth
								// times the per-level increase. Current health is set one below
								// that new maximum.
								Smashball.The.mMaxHealth = GameConfig.gMaxHealth + Smashball.The.mSkillHealth * GameConfig.gSkillHealthIncrease;
								Smashball.mHealth = Smashball.The.mMaxHealth - 1;
								GuiHandler.The.RefreshHealthBar(Smashball.mHealth);
							}
						}
						mMeter.setValue(1f);
						mLevelUp = 1;
						return;
					}
				}
				mMeter.setValue(val);
			}
			else
			{
				// A bar above its target drains down to it. Reaching the target at max level ends
				// in state 3, and otherwise returns to state 0.
				val -= aDeltaTime*2;
				
				if (val <= mTargetValue)
				{
					val = mTargetValue;
					if (mLevel == mMaxLevel)
						mLevelUp = 3;
					else
						mLevelUp = 0;
				}
				
				mMeter.setValue(val);
			}
		}
	}
}
