/*
 * Shows the death screen with revive, menu and shop buttons, and decides how a revive is paid for.
 * Start builds the widgets once, places them from the background rect, and leaves the frame
 * hidden. Activate then shows either the remaining free lives or the coin price of a revive.
 * onRestartButton uses the same GetFreeLivesNum count: a free life revives directly, otherwise
 * coins are spent or the shop opens. Exit and shop hand control to Gui_AreYouSure or Menu_Store,
 * each flagged as opened from here, and Deactivate hides every widget.
 */
using UnityEngine;

[System.Serializable]
public class Gui_Restart : Gui_Frame
{
	[System.NonSerialized]
	public static Gui_Restart The;
	
	public TextBase mText;
	public TextBase mFreeLivesText;
	public TextBase mReviveText;
	
	public UITextButton mRestartButton;
	public UITextButton mExitButton;
	public UITextButton mShopButton;
	public UITextInstance mLivesNumText;
	
	public override void Start()
	{
		The = this;
		
		//bg, headline
		SetupFrame(13, 7, Txt.Get(TextID.YOU_DIED), 26, 14);
		
		//position constants
		float buttonY = 90;
		
		//restart button
		mRestartButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_REVIVE), 0, 0);
		mRestartButton.centerize();
		// Revive sits 260 scaled units right of the background's center, exit the same distance
		// left, and shop at the center. All three share one row 90 scaled units above the rect's
		// bottom edge.
		float buttonx = mBgRect.x + mBgRect.width / 2.0f + 260 * mHDw;
		Vector3 rButtonPos = mRestartButton.position;
		rButtonPos.x = buttonx;
		mRestartButton.position = rButtonPos;
		float ybutton = -mBgRect.y - mBgRect.height + buttonY * mHDh;
		rButtonPos = mRestartButton.position;
		rButtonPos.y = ybutton;
		mRestartButton.position = rButtonPos;
		int zbutton = mMainZ - 1;
		rButtonPos = mRestartButton.position;
		rButtonPos.z = zbutton;
		mRestartButton.position = rButtonPos;
		mRestartButton.client.transform.parent = gameObject.transform;
		mRestartButton.onTouchUpInside += sender => onRestartButton();
		
		//exit button
		mExitButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_MENU), 0, 0);
		mExitButton.centerize();
		buttonx = mBgRect.x + mBgRect.width / 2.0f - 260 * mHDw;
		Vector3 eButtonPos = mExitButton.position;
		eButtonPos.x = buttonx;
		mExitButton.position = eButtonPos;
		ybutton = -mBgRect.y - mBgRect.height + buttonY * mHDh;
		eButtonPos = mExitButton.position;
		eButtonPos.y = ybutton;
		mExitButton.position = eButtonPos;
		zbutton = mMainZ - 1;
		eButtonPos = mExitButton.position;
		eButtonPos.z = zbutton;
		mExitButton.position = eButtonPos;
		mExitButton.onTouchUpInside += sender => onExitButton();
		
		//shop button
		mShopButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_SHOP), 0, 0);
		mShopButton.centerize();
		buttonx = mBgRect.x + mBgRect.width / 2.0f;
		Vector3 sButtonPos = mShopButton.position;
		sButtonPos.x = buttonx;
		mShopButton.position = sButtonPos;
		ybutton = -mBgRect.y - mBgRect.height + buttonY * mHDh;
		sButtonPos = mShopButton.position;
		sButtonPos.y = ybutton;
		mShopButton.position = sButtonPos;
		zbutton = mMainZ - 1;
		sButtonPos = mShopButton.position;
		sButtonPos.z = zbutton;
		mShopButton.position = sButtonPos;
		mShopButton.onTouchUpInside += sender => onShopButton();
		
		mText = UI.CreateText(mFont, UI.gFontColor, string.Empty, 0, 0, (0.80f), mMainZ - 1);
		mText.setAlignMode ( UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		mText.clear();
		mText.text = Txt.Get(TextID.HAVE_YOU);
		
		buttonx = mBgRect.x + mBgRect.width / 2.0f;
		Vector3 textPos = mText.position;
		textPos.x = buttonx;
		mText.position = textPos;
		float textHeight = mBgRect.y + (240 - 48) * mHDh;
		textPos = mText.position;
		textPos.y = -textHeight;
		mText.position = textPos;
		
		// Label, life icons and revive price share one anchor 65 relative units off the button
		// row. The right-aligned label ends at the center and the left-aligned icons begin there,
		// while the centered price text replaces both when no free lives remain.
		mFreeLivesText = UI.CreateText(mFont, UI.gFontColor, "0", mBgRect.x + mBgRect.width / 2.0f, -mRestartButton.position.y - UI.getRelative(65), 1.0f, mMainZ - 1);
		mFreeLivesText.setAlignMode ( UITextAlignMode.Right, UITextVerticalAlignMode.Middle );
		
		mLivesNumText = mFont.addTextInstance("0", mBgRect.x + mBgRect.width / 2.0f, -mRestartButton.position.y - UI.getRelative(65), 1.0f, mMainZ - 1);
		mLivesNumText.setAlignMode ( UITextAlignMode.Left, UITextVerticalAlignMode.Middle );
		
		mReviveText = UI.CreateText(mFont, UI.gFontColor, "0", mBgRect.x + mBgRect.width / 2.0f, -mRestartButton.position.y - UI.getRelative(65), 1.0f, mMainZ - 1);
		mReviveText.setAlignMode ( UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		
		mFreeLivesText.text = Txt.Get(TextID.FREE_LIVES) + " :  ";
		// The price is written only here in Start, so a later change to Game.gLifePrice does not
		// show on this screen.
		mReviveText.text = Txt.Get(TextID.REVIVE_PRICE) + " : " + Game.gLifePrice + Txt.GetCoinCharacter(false);
		// Every widget starts hidden; Activate shows them.
		Deactivate();
	}
	
	/// <summary>
	/// Escape, the Android back key, acts as the menu button only while this frame is the active
	/// one and the exit button is showing.
	/// </summary>
	public override void Update()
	{
		//android back button
		if (Input.GetKeyDown(KeyCode.Escape) && (The == Gui_Frame.gActiveFrame && mExitButton != null && !mExitButton.hidden))
			onExitButton();
	}
	
	/// <summary>
	/// Free lives come first. With none left, a revive costs Game.gLifePrice coins, and that amount
	/// is added to LevelStatistics.gReviveSpentCntr. Without enough coins the shop opens instead.
	/// </summary>
	public override void onRestartButton()
	{
		int lifenum = GetFreeLivesNum();
		
		if(0 < lifenum)
		{
			Game.The.RestartButton();
		}
		else
		{
			int smbcoins = Smashball.GetCoins();
			
			if(smbcoins >= Game.gLifePrice)
			{
				Game.The.RestartButton();
				Smashball.AddCoin( -Game.gLifePrice, true );
				
				LevelStatistics.gReviveSpentCntr += Game.gLifePrice;
			}
			else
			{
				onShopButton();
			}
				
		}
	}
	
	public override void onShopButton()
	{
		// Without a store instance the tap does nothing and this screen stays up.
		if(Menu_Store.The)
		{
			Deactivate();
			// The flag is set before Show, and the store opens on its coin products.
			Menu_Store.The.mFromRestart = true;
			Menu_Store.The.Show(true, StoreProductType.COINS);
		}
	}
	
	public override void onExitButton()
	{
		Deactivate();
		// The flag is set before Activate so the confirmation dialog is marked as opened from the
		// death screen.
		Gui_AreYouSure.The.mFromRestart = true;
		Gui_AreYouSure.The.Activate();
	}
	
	/// <summary>
	/// Trace: with gNumOfFreeLives 3 and gLives 2 this returns 3 + 2 - 2 = 3. Zero or less means no
	/// free revive.
	/// </summary>
	public virtual int GetFreeLivesNum()
	{
		return Game.gNumOfFreeLives + 2 - LevelStatistics.gLives;
	}
	
	public override void Activate()
	{
		// When the lives count equals Gui_Reminder.gShowLives and the reminder's mShowIt is set,
		// English and Japanese players get the reminder instead. In that case no analytics event
		// is sent and nothing here is shown; other languages fall through.
		if(LevelStatistics.gLives == Gui_Reminder.gShowLives && Gui_Reminder.The && Gui_Reminder.The.mShowIt)
			if (UI.gLanguage == Language.ENG || UI.gLanguage == Language.JAP)
		{
			Gui_Reminder.The.Activate();
			return;
		}
		
		GameAnalytics.ReportG("player_died");
		base.Activate();
		
		mLivesNumText.clear();		
		
		int lifenum = GetFreeLivesNum();
		
		if(0 < lifenum)
		{
			mFreeLivesText.hidden = false;
			mLivesNumText.hidden = false;
			mReviveText.hidden = true;
			
			// Up to five lives show as repeated life icons, each padded by spaces; six or more
			// show the number. For example, 3 gives three icons and 7 gives "7".
			string lifenumtext = string.Empty;
			
			if(5 < lifenum)
				lifenumtext += lifenum;
			else
				for (int i = 0; i < lifenum; ++i)
					lifenumtext += " " + Txt.GetLifeCharacter() + " ";
			mLivesNumText.text = lifenumtext;
		}
		else
		{
			mFreeLivesText.hidden = true;
			mLivesNumText.hidden = true;
			mReviveText.hidden = false;
		}
		
		mHeadlineText.hidden = false;
		mRestartButton.hidden = false;
		mExitButton.hidden = false;
		
		if(mShopButton != null)
			mShopButton.hidden = false;
		
		mText.hidden = false;
	}
	
	public override void Deactivate()
	{
		mFreeLivesText.hidden = true;
		mLivesNumText.hidden = true;
		mReviveText.hidden = true;
		mRestartButton.hidden = true;
		mExitButton.hidden = true;
		
		if(mShopButton != null)
			mShopButton.hidden = true;
			
		mText.hidden = true;
	
		// This runs on every hide, including the hand-offs to the store and the confirmation
		// dialog. Pause(false) is called only when a game exists and its mGameTime is non-zero.
		if(Game.The && Game.The.mGameTime != 0)
			Game.The.Pause(false);
		base.Deactivate();
	}
}
