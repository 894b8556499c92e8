/*
 * Shows a confirm dialog that offers one store product for real money. Start builds the Yes/No
 * buttons and two text lines, then hides the frame. Setup checks a store id against
 * BuyListenerBase's product list and, if every check passes, stores the id and fills the question
 * with the coin count and formatted price. onYesButton then starts a Google Play purchase for that
 * id and clears it. Activate and Deactivate show or hide every widget and move focus away from or
 * back to Menu_Store, so Setup must succeed before Yes does anything.
 */
using UnityEngine;

[System.Serializable]
public class Gui_SpecialOffer : Gui_Frame
{
	[System.NonSerialized]
	public static Gui_SpecialOffer The;
	
	public UITextButton	mYesButton;
	public UITextButton	mNoButton;
	
	public TextBase	mQuestion;
	public TextBase	mLimitedSale;
	
	public string	mSpecialOfferStoreID;
	
	public override void Start(){
		
		The = this;
		
		base.SetupFrame(12, 7, Txt.Get(TextID.BEST_VALUE), 24, 14);
		
		mYesButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_YES), 0, 0);
		mYesButton.centerize();
		Vector3 pos = mYesButton.position;
		// The two buttons sit 180 units (scaled by mHDw) either side of the screen centre. Their
		// row is taken from the background rect's bottom edge plus 90 relative units, and they are
		// one z step in front of the frame.
		pos.x = Screen.width/2 + 180*mHDw;
		pos.y = -mBgRect.y - mBgRect.height + UI.getRelative(90);
		pos.z = mMainZ - 1;
		mYesButton.position = pos;
		mYesButton.onTouchUpInside += delegate { onYesButton(); };
		
		mNoButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_NO), 0, 0);
		mNoButton.centerize();
		pos = mNoButton.position;
		pos.x = Screen.width/2 - 180*mHDw;
		pos.y = -mBgRect.y - mBgRect.height + UI.getRelative(90);
		pos.z = mMainZ - 1;
		mNoButton.position = pos;
		mNoButton.onTouchUpInside += delegate { onNoButton(); };
		
		//compose question
		mLimitedSale = UI.CreateText(mFont, UI.gFontColor, string.Empty, 
					Screen.width/2, Screen.height/2 - UI.getRelative(65), 1f, mMainZ - 1);
		mLimitedSale.setAlignMode(UITextAlignMode.CENTERED, UITextVerticalAlignMode.CENTER);
		mLimitedSale.client.transform.parent = gameObject.transform;
		mLimitedSale.clear();
		mLimitedSale.text = Txt.Get(TextID.LIMITED_SALE);
		
		mQuestion = UI.CreateText(mFont, UI.gFontColor, string.Empty, 
					Screen.width/2, Screen.height/2 + UI.getRelative(15), 0.9f, mMainZ - 1);
		mQuestion.setAlignMode(UITextAlignMode.CENTERED, UITextVerticalAlignMode.CENTER);
		mQuestion.client.transform.parent = gameObject.transform;
		
		// An empty id means no offer is prepared, and onYesButton ignores taps until Setup stores
		// one.
		mSpecialOfferStoreID = string.Empty;
		
		// The frame starts hidden, so a caller must run Setup and then Activate to show a working
		// offer.
		Deactivate();
	}
	
	public override void onYesButton(){
		
		Debug.Log("special offer serious buy started...");
		
		// Setup is the only place that fills mSpecialOfferStoreID, so this branch only runs after
		// all its checks have passed.
		if(mSpecialOfferStoreID != string.Empty)
		{				
			mQuestion.hidden = false;
			mQuestion.clear();
			mQuestion.text = Txt.Get(TextID.PENDING);
				
			mLimitedSale.hidden = true;
			
			mYesButton.hidden = true;
			mNoButton.hidden = true;
			
			GoogleIAB.purchaseProduct(mSpecialOfferStoreID);
			Debug.Log("special offer serious buy on android started...");
			// Clearing the id right after the purchase call turns repeated Yes taps into no-ops
			// until Setup runs again. The buttons are already hidden and the question shows the
			// pending text.
			mSpecialOfferStoreID = string.Empty;
		}
	}
	
	public override void onNoButton(){
		// When a Game instance exists, No and Escape follow its pause state: the frame hides while
		// the game is paused and shows otherwise. Without a Game they simply toggle visibility.
		if ( Game.The )
		{
			if ( Game.mPaused )
				Deactivate();
			else
				Activate();
		}
		else
			if ( IsActive() == false )
				Activate();
			else
				Deactivate();
	}
	
	public override void Update()
	{
		// Escape only acts while this dialog is the active frame, so it cannot close the offer
		// from behind another frame.
		if( Input.GetKeyDown( KeyCode.Escape ) && The == Gui_Frame.gActiveFrame )
			onNoButton( );
	}
	
	public  override void Activate()
	{
		base.Activate();
		mYesButton.hidden = false;
		mNoButton.hidden = false;
		mQuestion.hidden = false;
		mLimitedSale.hidden = false;
		
		// The store menu loses focus while the offer is visible. Deactivate hands focus back to
		// it.
		if( Menu_Store.The && Menu_Store.The.enabled )
			Menu_Store.The.LostFocus();
	}
	
	public override void Deactivate()
	{
		// Focus returns to the store only if some frame is active. This check runs before
		// base.Deactivate changes the frame state.
		if( Gui_Frame.gActiveFrame && Menu_Store.The && Menu_Store.The.enabled )
			Menu_Store.The.GainFocus();
		mYesButton.hidden = true;
		mNoButton.hidden = true;
		mQuestion.hidden = true;
		mLimitedSale.hidden = true;
		base.Deactivate();
	}
	
	public  virtual bool Setup(string aStoreID)
	{
		if( (aStoreID == null) || (aStoreID == string.Empty) )
		{
			return false;
		}
		
		if( !BuyListenerBase.The )
		{
			Common.Log("BuyListenerBase not found! in editor mode press 'M' button for coins!" );
			return false;
		}
		
		// The product lookup is skipped while the list has not arrived. The next check rejects
		// that case anyway, and it also rejects an empty list.
		if(BuyListenerBase.The.mProductListReceived)
		{
			if (!BuyListenerBase.The.IsProduct(aStoreID))
			{
				Common.Log("special offer product not found : " + aStoreID);
				return false; 
			}
		}
		
		if( !BuyListenerBase.The.mProductListReceived || BuyListenerBase.The.GetProductsNum() == 0 ){
			Common.Log("special offer productlist not received or num of products is 0");
			return false;
		}
		
		string price = BuyListenerBase.The.GetProductFormattedPrice(aStoreID, Txt.SysFontUse());
		
		if(BuyListenerBase.The.GetProductPrice(aStoreID) == null)
		{
			Common.Log("special offer product price is null for id : " + aStoreID);
			return false;
		}
		
		if(BuyListenerBase.The.GetProductPrice(aStoreID) == string.Empty)
		{
			Common.Log("special offer product price is empty string for id : " + aStoreID);
			return false;
		}
		
		float fPrice = float.Parse(BuyListenerBase.The.GetProductPrice(aStoreID));
		// A single-space formatted price is treated as a failed price lookup.
		if(price == " ")
		{
			Common.Log("special offer GetProductFormattedPrice error");
			return false;
		}
		
		int coinsNum = BuyListenerBase.GetProductCoinNum(aStoreID);
		
		if(price == " " || coinsNum <= 0)
		{
			Common.Log("special offer invalid data from BuyListener formatted string : " + price + " coin num : " + coinsNum);
			return false;
		}

		Common.Log("special offer gui setup real money : " + price + " coins : " + coinsNum);
		mSpecialOfferStoreID = aStoreID;
		
		mQuestion.clear();
		// The question is built from the coin count and the formatted price, e.g. a product worth
		// 500 coins at its local price string.
		mQuestion.text = Txt.Make(TextID.Q_MONEY, coinsNum, price);
		mQuestion.hidden = false;
		return true;
	}
}
