/*
 * A modal purchase-confirmation frame. Setup stores a price and product kind and writes the
 * matching question, and the Buy button checks the coin balance before it either shows a
 * not-enough message or carries out the purchase and closes. Buy and Cancel serve the question,
 * while OK stands alone for the message states set by NotEnough and SkillFull. Activate and
 * Deactivate toggle these widgets and move focus away from, or back to, the level-select and store
 * menus when those exist. The static The points at the last started instance.
 */
using UnityEngine;

[System.Serializable]
public class Gui_StoreBuy : Gui_Frame
{
    [System.NonSerialized]
	public static new Gui_StoreBuy The;
	
	public UITextButton mBuyButton;
	public UITextButton mContinueButton;
	public UITextButton mOKButton;
	
	public TextBase mQuestion;
	
	public Gui_Buy.ProductType mBuyProduct;
	public int mPrice = 0;
	
	public override void Start()
    {				           
        The = this;
        // Setup :
        SetupFrame( 9, 5, Txt.Get( TextID.BUY ), 16, 8 );
		
		// Buy Button :
		mBuyButton = UITextButton.create( mButtonFont, mToolkit, Txt.Get( TextID.BUTTON_BUY ), 0, 0 );
		mBuyButton.centerize(); 
		Vector3 lBuyPos = mBuyButton.position;
		// Buy sits 120 scaled units right of centre, Cancel the same distance left and OK at
		// centre, all on one y, so the visibility set in Activate, NotEnough or SkillFull decides
		// which buttons appear.
		lBuyPos.x = (Screen.width/2 + 120*mHDw );
		lBuyPos.y = (-mBgRect.y -240*mHDh);
		lBuyPos.z = (mMainZ-1);
		mBuyButton.position = lBuyPos;
		mBuyButton.onTouchUpInside += sender => onBuyButton(); 
		        
		// Continue Button : 
		mContinueButton = UITextButton.create( mButtonFont, mToolkit, Txt.Get( TextID.BUTTON_CANCEL ), 0, 0 );
		mContinueButton.centerize(); 
		Vector3 lContinuePos = mContinueButton.position;
		lContinuePos.x = (Screen.width/2 - 120*mHDw );
		lContinuePos.y = (-mBgRect.y -240*mHDh);
		lContinuePos.z = (mMainZ-1);
		mContinueButton.position = lContinuePos;
		mContinueButton.onTouchUpInside += sender => onContinueButton();
		        
        
		// OK Button : 
		mOKButton = UITextButton.create( mButtonFont, mToolkit, Txt.Get( TextID.BUTTON_OK ), 0, 0 );
		mOKButton.centerize(); 
		Vector3 lOKPos = mOKButton.position;
		lOKPos.x = Screen.width/2;
		lOKPos.y = (-mBgRect.y -240*mHDh);
		lOKPos.z = (mMainZ-1);
		mOKButton.position = lOKPos;
		// OK reuses onContinueButton, which closes the frame while it is active.
		mOKButton.onTouchUpInside += sender => onContinueButton();
		        
        
		// Text : 
		mQuestion = UI.CreateText( mFont, UI.gFontColor, string.Empty, Screen.width/2, mBgRect.y + 150*mHDh, 0.9f, mMainZ-1 );
        mQuestion.alignMode = UITextAlignMode.Center;
        mQuestion.verticalAlignMode = UITextVerticalAlignMode.Middle;
		mQuestion.clear();
		mQuestion.hidden = true;
        mQuestion.client.transform.parent = gameObject.transform;
		
		        
        // Deactivate : 
		Deactivate();
	}
    /// <summary>
    /// Only LEVEL, RUNE and STORE set a question; any other kind leaves the text cleared. Setup
    /// neither opens the frame nor resets the buttons.
    /// </summary>
    public override void Setup( int aPrice, Gui_Buy.ProductType aProduct )
	{
		mPrice = aPrice;
		mBuyProduct = aProduct;
		
		mQuestion.clear();
		if(mBuyProduct == Gui_Buy.ProductType.LEVEL)
			mQuestion.text = Txt.Make( TextID.Q_UNLOCK_LEVEL, mPrice );
		if(mBuyProduct == Gui_Buy.ProductType.RUNE)
			mQuestion.text = Txt.Make( TextID.Q_NEXT_RUNE, mPrice );
		if(mBuyProduct == Gui_Buy.ProductType.STORE)
			mQuestion.text = Txt.Make( TextID.Q_PRODUCT, mPrice );
	}
	
	public override void NotEnough()
	{
		mQuestion.clear();
		if(mBuyProduct == Gui_Buy.ProductType.LEVEL)
		    mQuestion.text = Txt.Get( TextID.NOT_ENOUGH_S );
		else
			mQuestion.text = Txt.Get( TextID.NOT_ENOUGH_L );
		
		// The Buy and Cancel pair is swapped for the lone OK button, which closes the frame.
		mBuyButton.hidden = true;
		mContinueButton.hidden = true;
		mOKButton.hidden = false;
	}
	
	public override void SkillFull()
	{
		mQuestion.clear();
		mQuestion.text = Txt.Get( TextID.IS_MAXIMIZED );
		
		mBuyButton.hidden = true;
		mContinueButton.hidden = true;
		mOKButton.hidden = false;
	}
	
	public override void onBuyButton()
	{
		bool lBuy = false;
		
		// With 50 coins and a price of 80, NotEnough runs and the frame stays open. Otherwise
		// coins are deducted only where lBuy is set.
		int lCoins = Smashball.GetCoins();
		
		if(lCoins < mPrice)
			NotEnough();
		else
		{
			if(mBuyProduct == Gui_Buy.ProductType.LEVEL)
			{
				Debug.Log("unlock level!");
				lBuy = true;
				Menu_LevelSelect.The.EarlyUnlockLevel();
			}
			
			if(mBuyProduct == Gui_Buy.ProductType.RUNE)
			{
				RuneArea lRuneArea = Game.The.FindNextRuneArea();
				// A missing or inactive next rune area aborts the purchase: lBuy stays false and
				// no coins are taken, but the frame still closes.
				if(lRuneArea && lRuneArea.gameObject.active)
				{
					Debug.Log("buy rune!");
					lBuy = true;
					lRuneArea.BuyRune();
					// The rune spending is tallied and LevelStatistics.gCorrectGame is cleared for
					// this level.
					LevelStatistics.gRuneSpentCntr += mPrice;
					LevelStatistics.gCorrectGame = false;
				}
				else
				   Debug.Log("rune buy failed!");
				
			}
			
			// STORE purchases go to Menu_Store.Buy and leave lBuy false, so no coins are deducted
			// here.
			if(mBuyProduct == Gui_Buy.ProductType.STORE)
				Menu_Store.The.Buy();
			
			if(lBuy)
				Smashball.AddCoin(-mPrice, true);
			
			Deactivate();	
		}		
	}
	
	public override void Update()
	{
		// Escape is ignored unless this instance is the global active frame.
		if(Input.GetKeyDown(KeyCode.Escape) && The == Gui_Frame.gActiveFrame)
			onContinueButton();
	}
	
	public override void onContinueButton()
	{
		// This acts as a toggle, opening the frame if it is closed and closing it otherwise;
		// Cancel, OK and Escape all route here.
		if(!IsActive())
			Activate();
		else
			Deactivate();
	}
	
	public override void Activate()
	{
		base.Activate();
		
		mContinueButton.hidden = false;
		mBuyButton.hidden = false;
		
		mQuestion.hidden = false;
		
		mOKButton.hidden = true;

        // The null checks let the frame work when either menu has no instance.
        if(Menu_LevelSelect.The)
            Menu_LevelSelect.The.LostFocus();
        if(Menu_Store.The)
            Menu_Store.The.LostFocus();
	}
	public override void Deactivate()
	{
		// OBJECTS :
		// if focus is given back : 
		if(Gui_Frame.gActiveFrame)
		{
			if(Menu_LevelSelect.The)
			    Menu_LevelSelect.The.GainFocus();
			if(Menu_Store.The)
		        Menu_Store.The.GainFocus();
		}

			
		mContinueButton.hidden = true;
		mBuyButton.hidden = true;
		
		mQuestion.hidden = true;
		
		mOKButton.hidden = true;
		
		base.Deactivate();
	}
}
