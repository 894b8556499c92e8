/*
 * Runs a real-money coin purchase dialog. Setup must come first: it checks the product data held
 * by BuyListenerBase, writes the question text, picks a BuyContext, and returns false when no
 * dialog should open. Activate shows buttons according to that context. Buy starts a Google in-app
 * purchase, and one of the SeriousBuy* handlers later shows the outcome; the success handler also
 * credits coins and records revenue. Continue/OK closes or toggles the frame and may chain to a
 * special offer. Deactivate resets the pending product and reopens Gui_Restart when mFromReset is
 * set.
 */
using UnityEngine;

[System.Serializable]
public class Gui_SeriousBuy : Gui_Frame
{
	[System.NonSerialized]
	public static string gBuyProduct = string.Empty;
	
	[System.NonSerialized]
	public static Gui_SeriousBuy The;
	
	public TextBase mQuestion;
	public TextBase mThanks;
	
	/// <summary>
	/// Coin count of the product chosen by Setup. It is kept after the purchase starts so the
	/// outcome handlers can report it, and Deactivate resets it to 0.
	/// </summary>
	public int mNumOfCoins = 0;
	
	/// <summary>
	/// Non-empty only between a successful Setup and either the Buy tap or Deactivate.
	/// </summary>
	public string mProductID = string.Empty;
	/// <summary>
	/// The last bought product, used by onContinueButton to look up a follow-up special offer.
	/// </summary>
	public string mSuccessBuyProductID = string.Empty;
	
	/// <summary>
	/// When set, Deactivate reopens Gui_Restart and clears the flag.
	/// </summary>
	public bool mFromReset = false;
	
	public UITextButton mBuyButton;
	public UITextButton mContinueButton;
	public UITextButton mOKButton;
	
	/// <summary>
	/// Chosen by Setup; Activate uses it to decide which buttons show.
	/// </summary>
	public BuyContext mBuyContext;
	
	// Use this for initialization
	public override void Start ()
	{
		The = this;
		
		// A mismatch is only logged; setup continues either way.
		if(gameObject.name != "GUI - seriousbuy")
			Debug.Log("error : serious buy gameObject name is not appropriate!");
		
		SetupFrame(9, 5, Txt.Get(TextID.SHOP), 16, 8);
		
		mBuyButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_BUY), 0, 0);
		mBuyButton.centerize();
		// Buy sits 120 scaled units right of screen center and Cancel the same distance left, both
		// 240 scaled units below the background top. OK takes the center and is shown in place of
		// the pair.
		float buttonx = Screen.width / 2 + 120 * mHDw;
		Vector3 bButtonPos = mBuyButton.position;
		bButtonPos.x = buttonx;
		mBuyButton.position = bButtonPos;
		float ybutton = -mBgRect.y - 240 * mHDh;
		bButtonPos = mBuyButton.position;
		bButtonPos.y = ybutton;
		mBuyButton.position = bButtonPos;
		int zbutton = mMainZ - 1;
		bButtonPos = mBuyButton.position;
		bButtonPos.z = zbutton;
		mBuyButton.position = bButtonPos;
		mBuyButton.onTouchUpInside += sender => onBuyButton();
		
		mContinueButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_CANCEL), 0, 0);
		mContinueButton.centerize();
		buttonx = Screen.width / 2 - 120 * mHDw;
		Vector3 cButtonPos = mContinueButton.position;
		cButtonPos.x = buttonx;
		mContinueButton.position = cButtonPos;
		ybutton = -mBgRect.y - 240 * mHDh;
		cButtonPos = mContinueButton.position;
		cButtonPos.y = ybutton;
		mContinueButton.position = cButtonPos;
		zbutton = mMainZ - 1;
		cButtonPos = mContinueButton.position;
		cButtonPos.z = zbutton;
		mContinueButton.position = cButtonPos;
		mContinueButton.onTouchUpInside += sender => onContinueButton();
		
		mOKButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_OK), 0, 0);
		mOKButton.centerize();
		buttonx = Screen.width / 2;
		Vector3 oButtonPos = mOKButton.position;
		oButtonPos.x = buttonx;
		mOKButton.position = oButtonPos;
		ybutton = -mBgRect.y - 240 * mHDh;
		oButtonPos = mOKButton.position;
		oButtonPos.y = ybutton;
		mOKButton.position = oButtonPos;
		zbutton = GuiHandler.gGUIZ;
		oButtonPos = mOKButton.position;
		oButtonPos.z = zbutton;
		mOKButton.position = oButtonPos;
		// OK shares Cancel's handler, so either one closes the frame the same way.
		mOKButton.onTouchUpInside += sender => onContinueButton();
		zbutton = mMainZ - 1;
		oButtonPos = mOKButton.position;
		oButtonPos.z = zbutton;
		mOKButton.position = oButtonPos;
		mOKButton.client.transform.parent = gameObject.transform;
		
		mQuestion = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2, mBgRect.y + 150 * mHDh, 0.9f, mMainZ - 1);
		mQuestion.setAlignMode ( UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		
		mQuestion.client.transform.parent=gameObject.transform;
		
		// The thanks text shares the question's position; the success handler hides the question
		// when it shows the thanks.
		mThanks = UI.CreateText(mFont, UI.gFontColor, string.Empty, Screen.width / 2, mBgRect.y + 150 * mHDh, 0.9f, mMainZ - 1);
		mThanks.setAlignMode ( UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		mThanks.text = Txt.Get( TextID.THANKS );
		zbutton = mMainZ - 1;
		Vector3 thanksPosition = mThanks.position;
		thanksPosition.z = zbutton;
		mThanks.position = thanksPosition;
		mThanks.client.transform.parent = gameObject.transform;
		
		mNumOfCoins = 0;
		
		Deactivate();
	}
	
	public override void onBuyButton()
	{
		Debug.Log("serious buy started...");
		
		// An empty product ID, left by Deactivate or a previous tap, makes the tap do nothing.
		// This means one Setup allows one purchase request.
		if(mProductID != string.Empty)
		{
			mQuestion.hidden = false;
			mQuestion.clear();
			mQuestion.text = Txt.Get( TextID.PENDING );
			
			mBuyButton.hidden = true;
			mContinueButton.hidden = true;
			
			GoogleIAB.purchaseProduct(mProductID);
			Debug.Log("serious buy on android started...");
			
			mProductID = string.Empty;
		}
	}
	
	/// <summary>
	/// Each failure handler closes an open special offer, makes sure this frame is showing, and
	/// leaves only OK visible with the reason text. It then reports the outcome along with
	/// mNumOfCoins.
	/// </summary>
	public virtual void SeriousBuyFailed()
	{
		if(Gui_SpecialOffer.The && Gui_SpecialOffer.The.IsActive())
			Gui_SpecialOffer.The.Deactivate();
		
		if(!IsActive())
			Activate();
		
		mOKButton.hidden = false;
		mBuyButton.hidden = true;
		mContinueButton.hidden = true;
			
		mQuestion.hidden = false;
		mQuestion.clear();
		mQuestion.text = Txt.Get( TextID.PURCH_FAIL );
		
		GameAnalytics.ReportE("purchase", string.Empty, "fail", mNumOfCoins);
	}
	
	public virtual void SeriousBuyCancelled()
	{
		if(Gui_SpecialOffer.The && Gui_SpecialOffer.The.IsActive())
			Gui_SpecialOffer.The.Deactivate();
		
		if(!IsActive())
			Activate();
		
		mOKButton.hidden = false;
		mBuyButton.hidden = true;
		mContinueButton.hidden = true;
			
		mQuestion.hidden = false;
		mQuestion.clear();
		mQuestion.text = Txt.Get( TextID.PURCH_CANCEL );
		
		GameAnalytics.ReportE("purchase", string.Empty, "cancel", mNumOfCoins);
	}
	
	public virtual void SeriousBuyValidationFailed()
	{
		if(Gui_SpecialOffer.The && Gui_SpecialOffer.The.IsActive())
			Gui_SpecialOffer.The.Deactivate();
		
		if(!IsActive())
			Activate();
		
		mOKButton.hidden = false;
		mBuyButton.hidden = true;
		mContinueButton.hidden = true;
			
		mQuestion.hidden = false;
		mQuestion.clear();
		mQuestion.text = Txt.Get( TextID.PURCH_VALIDFAIL );
		
		GameAnalytics.ReportE("purchase", string.Empty, "valid_fail", mNumOfCoins);
	}
	
	public virtual void SeriousBuySuccess( string aID )
	{
		// The coin count comes from the product ID passed in. A count of 0 or less only logs and
		// changes nothing else.
		int numofcoins = BuyListenerBase.GetProductCoinNum(aID);
		
		if(0 < numofcoins)
		{
			Smashball.AddCoin(numofcoins, true);
			
			if(Gui_SpecialOffer.The && Gui_SpecialOffer.The.IsActive())
				Gui_SpecialOffer.The.Deactivate();
			
			if(!IsActive())
				Activate();
			
			mOKButton.hidden = false;
			mBuyButton.hidden = true;
			mContinueButton.hidden = true;
			
			// The question is hidden so the thanks text, drawn at the same spot, stands alone.
			mQuestion.hidden = true;
			
			mThanks.hidden = false;
			
			//gameanalytics
			float price = 0;
			
			string tempprice = BuyListenerBase.The.GetProductPrice(aID);
			if(BuyListenerBase.The && !string.IsNullOrEmpty(tempprice) && tempprice != string.Empty)
				price = float.Parse(BuyListenerBase.The.GetProductPrice(aID));
			
			if(Game.The)
			{
				// Spending statistics are updated only while a game instance exists.
				LevelStatistics.gRealMoneySpent += price;
				LevelStatistics.gCoinsPurchased += numofcoins;
			}
			
			string itemid = numofcoins + "_coin_pkg_purchase";
			// Revenue is reported in hundredths and truncated: a price of 2.5 gives 250.
			int quantity = (int)(100*price);
			GameAnalytics.ReportE("purchase", "bundle_purchase", itemid, (int)(100*price));
			
			GameAnalytics.RevenueTracking( quantity , aID );
			
			// Stored so onContinueButton can offer a follow-up deal for this product.
			mSuccessBuyProductID = aID;
		}
		else
			Debug.Log("SeriousBuySuccess with mNumOfCoins : " + numofcoins);
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		//android back button
		if (Input.GetKeyDown(KeyCode.Escape) && (The == Gui_Frame.gActiveFrame))
			onContinueButton();
	}
	
	public override void onContinueButton()
	{
		// Read before Activate or Deactivate, since both hide the thanks text. Visible thanks
		// means a purchase has just succeeded.
		bool specialoffer = false;
			specialoffer = !mThanks.hidden;
		
		// In a game, the paused flag decides: paused closes the frame, otherwise it opens. Outside
		// a game the call toggles visibility.
		if(Game.The)
		{
			if(Game.mPaused)
				Deactivate();
			else
				Activate();
		}
		else
		{
			if(!IsActive())
				Activate();
			else
				Deactivate();
		}
		
		if(specialoffer && Gui_SpecialOffer.The)
		{
			string offerstr = BuyListenerBase.GetSpecialOfferForProduct(mSuccessBuyProductID);
			// The offer opens only when its Setup accepts the offer string for the bought product.
			if(Gui_SpecialOffer.The.Setup(offerstr))
				Gui_SpecialOffer.The.Activate();
		}
	}

	public override void Activate()
	{
		base.Activate();
		
		// NOT_ENOUGH and NO_CONNECTION show only OK, and CONNECTING shows no button at all. Any
		// other context offers Buy and Cancel.
		if(mBuyContext ==  BuyContext.NOT_ENOUGH)
		{
			mContinueButton.hidden = true;
			mBuyButton.hidden = true;
			mOKButton.hidden = false;
			mThanks.hidden = true;
		}
		else if(mBuyContext ==  BuyContext.CONNECTING)
		{
			mContinueButton.hidden = true;
			mBuyButton.hidden = true;
			mOKButton.hidden = true;
			mThanks.hidden = true;
		}
		else if(mBuyContext ==  BuyContext.NO_CONNECTION)
		{
			mContinueButton.hidden = true;
			mBuyButton.hidden = true;
			mOKButton.hidden = false;
			mThanks.hidden = true;
		}
		else
		{
			mContinueButton.hidden = false;
			mBuyButton.hidden = false;
			mOKButton.hidden = true;
			mThanks.hidden = true;
		}
		
		mQuestion.hidden = false;
		
		// Enabled menus behind the dialog lose focus here, and Deactivate gives it back.
		if(Menu_LevelSelect.The && Menu_LevelSelect.The.enabled)
			Menu_LevelSelect.The.LostFocus();
		
		if(Menu_Store.The && Menu_Store.The.enabled)
			Menu_Store.The.LostFocus();
	}
	
	public override void Deactivate()
	{
		// Focus is returned only while some frame is still recorded as active. The check runs
		// before base.Deactivate.
		if(Gui_Frame.gActiveFrame)
		{
			if(Menu_LevelSelect.The && Menu_LevelSelect.The.enabled)
				Menu_LevelSelect.The.GainFocus();
			
			if(Menu_Store.The && Menu_Store.The.enabled)
				Menu_Store.The.GainFocus();
		}
		
		mContinueButton.hidden = true;
		mBuyButton.hidden = true;
		mOKButton.hidden = true;
		
		mQuestion.hidden = true;
		mThanks.hidden = true;
		
		mProductID = string.Empty;
		mNumOfCoins = 0;
		
		base.Deactivate();
		
		// This runs after base.Deactivate, so the death screen is activated once this frame has
		// closed.
		if(mFromReset)
		{
			Gui_Restart.The.Activate();
			mFromReset = false;
		}
	}
	
	/// <summary>
	/// Returns false when no dialog should open. True means mQuestion and mBuyContext are ready for
	/// Activate, though the result may be a message-only state rather than a purchase. A negative
	/// index names no product.
	/// </summary>
	public virtual bool Setup(int aStoreKitIndex, BuyContext aBuyContext)
	{
		if(!BuyListenerBase.The)
		{
			Common.Log("BuyListenerBase not found! in editor mode press 'M' button for coins!");
			return false;
		}
		
		string id = string.Empty;
		
		if(aStoreKitIndex >= 0)
			id = BuyListenerBase.gProductIDs[aStoreKitIndex];
		
		// Once the list has arrived, a product the store does not list is shown as no connection.
		if(BuyListenerBase.The.mProductListReceived && !BuyListenerBase.The.IsProduct(id))
		{
			mQuestion.clear();
			mQuestion.text = Txt.Get(TextID.NO_INTERNET);
			
			mBuyContext = BuyContext.NO_CONNECTION;
			mQuestion.hidden = false;
			return true;
		}
		
		if( !BuyListenerBase.The.mProductListReceived || BuyListenerBase.The.GetProductsNum() == 0 )
		{
			// Without product data, these four contexts open nothing. Other contexts get a message
			// instead: NOT_ENOUGH when the list arrived but is empty, and CONNECTING while it is
			// still awaited.
			if(aBuyContext == BuyContext.AUTOPOP || aBuyContext == BuyContext.MENU_BUTTON || aBuyContext == BuyContext.GAME_BUTTON || aBuyContext == BuyContext.STORE)
			{
				Common.Log("missing product data! " + aBuyContext);
				return false;
			}
			
			mQuestion.clear();
				
			if(BuyListenerBase.The.mProductListReceived)
			{
				mQuestion.text = Txt.Get(TextID.NOT_ENOUGH_S);
				mBuyContext = BuyContext.NOT_ENOUGH;
			}
			else
			{
				mQuestion.text = Txt.Get(TextID.CONNECTING);
				mBuyContext = BuyContext.CONNECTING;
			}
			
			mQuestion.hidden = false;
			return true;
		}

		// Past the list checks, a call with no product has nothing to offer.
		if(aStoreKitIndex < 0)
			return false;
		
		string pricestr = BuyListenerBase.The.GetProductFormattedPrice( id , Txt.SysFontUse());
		// A null price, an empty price, or a single-space formatted price each show an error text
		// under NO_CONNECTION, so only OK appears.
		if( BuyListenerBase.The.GetProductPrice( id ) == null )
		{
			Common.Log("product price is null for id : " + id);
			mQuestion.clear();
			mQuestion.text = "Error :\nproduct price is null!";
			
			mBuyContext = BuyContext.NO_CONNECTION;
			mQuestion.hidden = false;
			return true;
		}
		if( BuyListenerBase.The.GetProductPrice( id ) == string.Empty )
		{
			Common.Log("product price is empty string for id : " + id);
			mQuestion.clear();
			mQuestion.text = "Error :\nproduct price is empty string!";
			
			mBuyContext = BuyContext.NO_CONNECTION;
			mQuestion.hidden = false;
			return true;
		}
		if(pricestr == " ")
		{
			Common.Log("GetProductFormattedPrice error");
			mQuestion.clear();
			
			mQuestion.text = "Error :\ninvalid formatted price!";
			
			mBuyContext = BuyContext.NO_CONNECTION;
			mQuestion.hidden = false;
			return true;
		}
		
		// Coin counts are indexed in step with gProductIDs: index 2 pairs gProductIDs[2] with
		// gCoinNums[2].
		int numofcoins = BuyListenerBase.gCoinNums[aStoreKitIndex];
		
		if(pricestr == " " || numofcoins <= 0)
		{
			
			Common.Log("invalid data from BuyListener formatted string : " + pricestr + " coin num : "+numofcoins);
			return false;
		}
		
		Common.Log("serious buy gui setup real money : " + pricestr + " coins : "+numofcoins);
		
		// Only a fully valid product stores the caller's context and product ID, which enables
		// Buy.
		mBuyContext = aBuyContext;
		
		mProductID = id;
		mNumOfCoins = numofcoins;
		
		mQuestion.clear();
		mQuestion.text = Txt.Make(TextID.Q_MONEY, mNumOfCoins, pricestr);
		mQuestion.hidden = false;
		return true;
	}
}
