/*
 * Builds and drives one entry of the store carousel: a ball skin, a coin pack or a free-coin
 * offers entry. Setup creates every sprite, label and button through Menu_Store's toolkits, stores
 * layout offsets relative to the background sprite and takes the next slot from
 * Menu_Store.mProductCntr, which fixes both its index and its horizontal place. Actualize decides
 * which widgets show from saved prefs, while SetPos, SetX and MoveX move the whole group, keeping
 * only entries next to the menu's center index on screen. Button handlers act only when this entry
 * is the resting center. Paid records a bought skin, charges coins and then equips it.
 */
using UnityEngine;

[System.Serializable]
public partial class Product {
    public UISprite     mTexture;
    public UISprite     mShot;
    public UISprite     mSeal;
    public UISprite     mFrame;
    public UISprite     mGears;
    public string       mTitleName;
    public float        mPrice;
    public string       mInfo;
    public int          mIndex;
    public int          mStoreKitIndex;

    public Vector3      mPosition;
    public TextBase     mProductNameText;
    public TextBase     mDesc;
    public TextBase     mPriceText;
    public UISprite     mSeparator;

    public Vector3 mTitleNamePos;
    public Vector3 mSeparatorPos;
    public Vector3 mEquipPos;
    public Vector3 mBuyPos;
    public Vector3 mShotPos;
    public Vector3 mDescPos;
    public Vector3 mPriceTextPos;
    public Vector3 mSealPos;
    public Vector3 mFramePos;
    public Vector3 mGearsPos;
    public Vector3 mInfoPopPos;

    /// <summary>
    /// Becomes true only as the last step of Setup, so it stays false when the first constructor
    /// rejects the type or Setup never finishes.
    /// </summary>
    public bool mValid = false;
    public UITextButton mEquip;
    public TextBase     mEquippedText;
    public UITextButton mBuyOrUnlock;
    /// <summary>
    /// Depth of the background sprite; every other widget is created at mGUIZ - 1, one step away
    /// from it.
    /// </summary>
    public int          mGUIZ = -2;

    public StoreProductType          mType;
    public UISimpleButton            mInfoPopButton;
    public Gui_Pop                   mInfoPop;
    public bool                      mVisible;
    public bool                      mUnlockable;
    public float                     mBgScale;

	/// <summary>
	/// Builds coin packs and the offers entry from a picture name and store index; any other type
	/// only logs, leaving every widget null.
	/// </summary>
	public Product(string aPictureName, StoreProductType aType, int aStoreKitIndex, bool aUnlockable) {

		if (aType == StoreProductType.COINS) {
            string desc = Txt.Get(TextID.COINS_DESC); 
            // aStoreKitIndex indexes gCoinNums, so it must be inside that array; the title is the
            // coin count followed by the localized caption.
            string title = BuyListenerBase.gCoinNums[aStoreKitIndex] + " " + Txt.Get(TextID.COINS_CAPTION);
            // The info string " " becomes the coin pack's first price text until StoreKitRefresh
            // replaces it with the store's formatted price.
            Setup(title, desc, 0, aPictureName, aType, " ", aStoreKitIndex, aUnlockable);
       
		}
	    else if (aType == StoreProductType.TAPJOY) {
    	    string title = "Get Free Coins";
            string desc = Txt.Get(TextID.COINS_DESC); 
       		Setup(title, desc, 0, aPictureName, aType, " ", aStoreKitIndex, aUnlockable);
	    }
		else Common.Log("invalid product init");


	}

    public Product(string aTitleName, string aDesc, float aPrice, string aPictureName,
        StoreProductType aType, string aInfo, int aStoreKitIndex, bool aUnlockable) {
        Setup(aTitleName, aDesc, aPrice, aPictureName, aType, aInfo, aStoreKitIndex, aUnlockable);
	}
	
	/// <summary>
	/// Must run while Menu_Store.The and its toolkits, font and center already exist, because every
	/// widget and the position come from there.
	/// </summary>
	public virtual void Setup(string aTitleName, string aDesc, float aPrice, string aPictureName,
			StoreProductType aType, string aInfo, int aStoreKitIndex, bool aUnlockable){
		
        mTitleName = aTitleName;
		mPrice = aPrice;
		mType = aType;
		mInfo = aInfo;
		mStoreKitIndex = aStoreKitIndex;
        mUnlockable = aUnlockable;
		mBgScale = 1;
        UIToolkit toolStoreBg = Menu_Store.The.mStoreBgToolkit;
        UIToolkit toolStore = Menu_Store.The.mStoreToolkit;
        // Only the background comes from the store background toolkit; picture, frame, seal and
        // gears use mStoreToolkit, while separator and buttons use mToolkit.
        mTexture = toolStoreBg.addSprite("store.png", 0, 0, mGUIZ);
        mTexture.centerize();
		mBgScale = 1;
		// On narrow frames mBgScale 0.8 shrinks picture, frame, seal and phone offsets, while the
		// background itself shrinks to 0.725; on other phones only the background shrinks to 0.9.
		if (Gui_Frame.IsNarrow()) {
			mBgScale = 0.8f;
			mTexture.localScale *= 0.725f;
		}
        else if (NativeCodeConnection.IsPhone()) mTexture.localScale *= .9f;
		Vector2 pos = Menu_Store.The.mCenter;
		pos.y += 20;
		// Each product sits one slot further right; for example, with mIconX 400 and a gap of 100,
		// product counter 2 sits 1000 to the right of center.
		pos.x += Menu_Store.The.mProductCntr*(Menu_Store.The.mIconX + Menu_Store.The.mPixelsBetweenLevels);
        mShot = toolStore.addSprite(aPictureName + ".png", 0, 0, mGUIZ - 1);
        mShot.centerize();
		mShot.localScale *= mBgScale;
		BallSkinConfig ballSkinConfig = null;
		if(mType == StoreProductType.BALLSKIN) { 
			// The skin config is read only for ball skins; later it names the gear sprite and
			// fills the stats text when GetDesc gives nothing.
			ballSkinConfig = GameConfig.GetBallSkinConfig(aInfo);
            mFrame = toolStore.addSprite("store_selection.png", 0, 0, mGUIZ - 1);
            mFrame.centerize();
            mFrame.hidden = true;
			mFrame.localScale *= mBgScale;
            mSeal = toolStore.addSprite("store_seal.png", 0, 0, mGUIZ - 1);
            mSeal.centerize();
			mSeal.localScale *= mBgScale;
            // The gear picture is chosen by the skin's max gear, for example a max gear of 3 loads
            // store_gear_3.png.
            mGears = toolStore.addSprite("store_gear_" + ballSkinConfig.mMaxGear.ToString() + ".png", 0, 0, mGUIZ - 1);
            mGears.centerize();
            mGears.hidden = true;
            if (NativeCodeConnection.IsPhone()) mFrame.localScale *= .9f;
		}

		// All these offsets are relative to the background sprite and are applied in SetPos; phone
		// values scale with mBgScale, so a narrow phone puts the picture at -208 * 0.8 = -166.4.
		if(NativeCodeConnection.IsPhone()) {
			mShotPos.x = -208*mBgScale;
			mShotPos.y = 10*mBgScale;
			mSealPos.x = -215*mBgScale;
			mSealPos.y = -70*mBgScale;
			mTitleNamePos.x = 120*mBgScale;
			mTitleNamePos.y = 135*mBgScale;
			mInfoPopPos.x   = 300*mBgScale;
			mInfoPopPos.y   = 135*mBgScale;
			mSeparatorPos.x = 120*mBgScale;
			mSeparatorPos.y = 105*mBgScale;
			mPriceTextPos.x = 120*mBgScale;
			mPriceTextPos.y = -60*mBgScale;
			mDescPos.x = 120*mBgScale;
			mDescPos.y = 25*mBgScale;
			// Ball skin text is left-aligned (see the align mode below), so its anchor moves left
			// to start beside the gears.
			if(mType == StoreProductType.BALLSKIN) mDescPos.x=40*mBgScale;			
			mGearsPos.x = -20*mBgScale;
			mGearsPos.y = 25*mBgScale;
			mFramePos.x = -212*mBgScale;
			mFramePos.y = 13*mBgScale;
			mEquipPos.x = 120*mBgScale;
			mEquipPos.y = -110*mBgScale;
			mEquipPos.z = -2*mBgScale;
		}
		else {
		    // Non-HD screens keep the buttons to the right under the text; HD centers them under
		    // the card at y -360.
		    if (!UI.isHD()) {
				mShotPos.x = -225;
				mShotPos.y = 10;
				mSealPos.x = -235;
				mSealPos.y = -70;
				mTitleNamePos.x = 120;
				mTitleNamePos.y = 150;
				mInfoPopPos.x   = 320;
				mInfoPopPos.y   = 150;
				mSeparatorPos.x = 120;
				mSeparatorPos.y = 120;
				mPriceTextPos.x = 120;
				mPriceTextPos.y = -40;
				mDescPos.x = 120;
				mDescPos.y = 40;
				if(mType == StoreProductType.BALLSKIN) mDescPos.x=60;
				mGearsPos.x = -10;
				mGearsPos.y = 42;
				mFramePos.x = -235;
				mFramePos.y = 13;
				mEquipPos.x = 120;
				mEquipPos.y = -100;
				mEquipPos.z = -2;
			}
			else{
				mShotPos.x = -225;
				mShotPos.y = 10;
				mSealPos.x = -235;
				mSealPos.y = -70;
				mFramePos.x = -235;
				mFramePos.y = 13;
				mEquipPos.x = 0;
				mEquipPos.y = -360;
				mEquipPos.z = -2;
				mTitleNamePos.x = 120;
				mTitleNamePos.y = 130;
				mInfoPopPos.x   = 325;
				mInfoPopPos.y   = 130;
				mSeparatorPos.x = 120;
				mSeparatorPos.y = 80;
				mPriceTextPos.x = 120;
				mPriceTextPos.y = -120;
				mDescPos.x = 120;
				mDescPos.y = -8;
				if(mType == StoreProductType.BALLSKIN) mDescPos.x=40;
				mGearsPos.x = -30;
				mGearsPos.y = -8;
			}
		}
		// Buy and equip share one place; Actualize shows at most one of them for ball skins.
		mBuyPos = mEquipPos;
		
		// Title scale is 0.8 on HD, 0.9 on phones and 1 elsewhere.
		if(UI.isHD())mProductNameText = UI.CreateText(true, Menu_Store.The.mFont,UI.gFontColor,aTitleName,0,0, 0.8f, mGUIZ-1, UITextAlignMode.Center, UITextVerticalAlignMode.Center, false);
		else if (NativeCodeConnection.IsPhone()) mProductNameText = UI.CreateText(true, Menu_Store.The.mFont, UI.gFontColor, aTitleName, 0, 0, .9f, mGUIZ - 1, UITextAlignMode.Center, UITextVerticalAlignMode.Center, false);
		else mProductNameText = UI.CreateText(true, Menu_Store.The.mFont, UI.gFontColor, aTitleName, 0, 0, 1f, mGUIZ - 1, UITextAlignMode.Center, UITextVerticalAlignMode.Center, false);
		// Only ball skins get an "equipped" label, which is why the other methods test it for
		// null.
		if(mType==StoreProductType.BALLSKIN)
            mEquippedText = UI.CreateText(Menu_Store.The.mFont, UI.gFontColor, Txt.Get(TextID.EQUIPPED), 0, 0, 1f, mGUIZ - 1, UITextAlignMode.Center, UITextVerticalAlignMode.Center, false);
		
        mSeparator = Menu_Store.The.mToolkit.addSprite("separator.png", 0, 0, mGUIZ - 1);
        mSeparator.centerize();
        mSeparator.hidden = false;
		if(UI.isHD()) mSeparator.localScale*=0.8f;
        mDesc = UI.CreateText(Menu_Store.The.mFont, UI.gFontColor, string.Empty, 0, 0, 1, mGUIZ - 1, false);
		if(mType == StoreProductType.BALLSKIN) mDesc.setAlignMode(UITextAlignMode.Left, UITextVerticalAlignMode.Center);
        else mDesc.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Center);
		// Text from GetDesc wins; failing that, ball skins list their max health, damage and
		// electric skills one per line, and other types keep empty text.
		string desc = GetDesc(aDesc);

		if(desc != string.Empty){
			mDesc.clear();
			mDesc.text = desc;
		}
		else if(mType == StoreProductType.BALLSKIN){
			mDesc.clear();
			mDesc.text = Txt.Get(TextID.MAX_HEALTH) + " : " + ballSkinConfig.mSkillHealthMax.ToString() + "\n" +
				Txt.Get(TextID.MAX_DAMAGE) + " : " + ballSkinConfig.mSkillDamageMax.ToString() + "\n" +
					Txt.Get(TextID.MAX_ELECTRIC) + " : " + ballSkinConfig.mSkillSpinMax.ToString();

		}
        if (UI.isHD()) mDesc.localScale *= .45f;
		else if(Gui_Frame.IsNarrow())mDesc.localScale*=0.6f;
		else mDesc.localScale*=0.65f;
        mPriceText = UI.CreateText(Menu_Store.The.mFont, UI.gFontColor, string.Empty, 0, 0, 1, mGUIZ - 1, false);
        mPriceText.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Center);
        
        mPriceText.clear();
		// Ball skins show their coin price plus the coin character, for example 250 followed by
		// that character; coin and offers entries show aInfo. The text starts hidden and Actualize
		// decides.
		string strPrice = string.Empty;
		if(mType == StoreProductType.BALLSKIN){
			strPrice = mPrice.ToString();
			strPrice += Txt.GetCoinCharacter(false);
		}
		if (mType == StoreProductType.COINS || mType == StoreProductType.TAPJOY)
		    strPrice = aInfo;
		mPriceText.text = strPrice;
        mPriceText.hidden = true;
		
		if(mType == StoreProductType.BALLSKIN){
      	    mEquip = UITextButton.create(Menu_Store.The.mButtonFont, Menu_Store.The.mToolkit, Txt.Get(TextID.BUTTON_EQUIP), 0, 0, mGUIZ - 1, false);

            mEquip.centerize();
            mEquip.onTouchUpInside += sender => onEquipButton();
		}     
        // The button label is offers for the offers entry, unlock for unlockable products and buy
        // for the rest.
        if(mType == StoreProductType.TAPJOY)
        {
            mBuyOrUnlock = UITextButton.create(Menu_Store.The.mButtonFont, Menu_Store.The.mToolkit, Txt.Get(TextID.BUTTON_OFFERS), 0, 0, mGUIZ - 1, false);
        }
        else
        if (mUnlockable)
        {
            mBuyOrUnlock = UITextButton.create(Menu_Store.The.mButtonFont, Menu_Store.The.mToolkit, Txt.Get(TextID.BUTTON_UNLOCK), 0, 0, mGUIZ - 1, false);
        }
        else
        {
            mBuyOrUnlock = UITextButton.create(Menu_Store.The.mButtonFont, Menu_Store.The.mToolkit, Txt.Get(TextID.BUTTON_BUY), 0, 0, mGUIZ - 1, false);
        }
        mBuyOrUnlock.centerize();
        mBuyOrUnlock.onTouchUpInside += sender => onBuyOrUnlockButton();

        // A popup exists only when the menu has one for this info key; then the info button is
        // made and set as the popup's owner.
        mInfoPop = Menu_Store.The.GetInfoPop(aInfo);
        if (mInfoPop)
        {
            mInfoPopButton = UISimpleButton.create(Menu_Store.The.mToolkit, "progress_info.png", 0, 0, mGUIZ - 1);
            mInfoPopButton.centerize();
            mInfoPopButton.onTouchUpInside += sender => onInfoButton();
            // Widens the info button's touch area by 35 beyond the small icon.
            mInfoPopButton.setTouchOffsets(35);
            mInfoPop.mOwner = mInfoPopButton;
        }

        // mVisible must already be true so the SetPos below can hide the new widgets with
        // SetVisible(false). That SetPos runs before mIndex is assigned, so its range test uses
        // the default index of 0.
        mVisible = true;
        Actualize();
		SetPos(pos);
		// Index equals the counter before the increment, so entries are numbered 0, 1, 2 in
		// creation order, matching the slot used for their x position.
		mIndex = Menu_Store.The.mProductCntr;
		Menu_Store.The.mProductCntr++;
		mValid = true;
    }
    public virtual void onInfoButton() {
        // Toggles the popup by whether its GameObject is active.
        if (!mInfoPop.gameObject.active) mInfoPop.Activate();
        else mInfoPop.Deactivate();
    }
    /// <summary>
    /// Sets every widget's hidden flag at once, ignoring the per-state choices Actualize made;
    /// optional widgets are null-checked.
    /// </summary>
    public virtual void Show(bool aShow) {
        mTexture.hidden = !aShow;
		mProductNameText.hidden	= !aShow;
		mSeparator.hidden = !aShow;
        if (mEquip != null) mEquip.hidden = !aShow;
        if (mEquippedText != null) mEquippedText.hidden = !aShow;
        mBuyOrUnlock.hidden = !aShow;
		mShot.hidden = !aShow;
		mDesc.hidden = !aShow;
		mPriceText.hidden = !aShow;
        if (mInfoPopButton != null) mInfoPopButton.hidden = !aShow;
        if (mGears != null) mGears.hidden = !aShow;
        if (mSeal != null) mSeal.hidden = !aShow;
        if (mFrame != null) mFrame.hidden = !aShow;

	}
    /// <summary>
    /// A ball skin counts as owned when it is free and not unlockable, or when its info key is
    /// saved as "gotit". The owned and selected skin shows the equipped label and frame. An owned
    /// skin that is not selected shows equip only if the menu allows it. A skin not yet owned shows
    /// buy or unlock, its seal, and its price unless it is unlockable.
    /// </summary>
    public virtual void Actualize() {
		if(mType == StoreProductType.BALLSKIN){
			string state = Prefs.GetString(mInfo,string.Empty);
			
			if((mPrice == 0 && !mUnlockable) || state == "gotit") {
				
			    // The selected skin is saved under my_ballskin and defaults to original.
			    string selectedSkin = Prefs.GetString("my_ballskin", "original");
				if(selectedSkin == mInfo){
					mEquippedText.hidden = false;
					mEquip.hidden = true;
					mBuyOrUnlock.hidden = true;
					if(mSeal != null) mSeal.hidden = true;
					mPriceText.hidden = true;
                    if (mFrame != null) mFrame.hidden = false;
				}
				else {
					mEquippedText.hidden = true;
					if(Menu_Store.The.IsEqupAvailable()) mEquip.hidden = false;
					else mEquip.hidden = true;
					mBuyOrUnlock.hidden = true;
					mPriceText.hidden = true;
                    if (mSeal != null) mSeal.hidden = true;
                    if (mFrame != null) mFrame.hidden = true;
				}
			}else{
				mEquippedText.hidden = true;
                mFrame.hidden = true;
                mEquip.hidden = true;
				mBuyOrUnlock.hidden = false;
				if(!mUnlockable) mPriceText.hidden = false;
				else mPriceText.hidden = true;
                if (mSeal != null) mSeal.hidden = false;
                if (mFrame != null) mFrame.hidden = true;
			}
		}
		else if(mType ==  StoreProductType.COINS){
			mBuyOrUnlock.hidden = false;
			mPriceText.hidden = false;
            if (mSeal != null) mSeal.hidden = false;
            if (mFrame != null) mFrame.hidden = true;
		}
	}
    /// <summary>
    /// Runs only when the buy listener exists and knows the product ID at mStoreKitIndex; the price
    /// text is then replaced with the store's formatted price.
    /// </summary>
    public virtual void StoreKitRefresh(){ 
		if(BuyListenerBase.The && BuyListenerBase.The.IsProduct(BuyListenerBase.gProductIDs[mStoreKitIndex])){
			string productID = BuyListenerBase.gProductIDs[mStoreKitIndex];
			string price = BuyListenerBase.The.GetProductFormattedPrice(productID,Txt.SysFontUse());
			// Reset to the origin, keeping depth; the next SetPos puts it back beside the card.
			mPriceText.position = new Vector3(0, 0, mPriceText.position.z);
			mPriceText.clear();
			mPriceText.text = price;
		}
	}
    /// <summary>
    /// Only ball skins react. Ownership is saved first so ActualizeProducts already sees the skin
    /// as owned. Non-unlockable skins then cost their price, for example 250 calls AddCoin(-250).
    /// </summary>
    public virtual void Paid(){
		if(mType == StoreProductType.BALLSKIN){
			Prefs.SetString(mInfo,"gotit");
			Prefs.Save();
			Menu_Store.The.ActualizeProducts();
			if(!mUnlockable)Smashball.AddCoin((int)-mPrice, true);
            Debug.Log("product paid : " + mTitleName);
			BallSkinConfig config = GameConfig.GetBallSkinConfig(mInfo);
			int maxHealth = 0;
			// Each skill is stored as the sum of its first two limits when its max is at least 2,
			// otherwise 0; for example limits 3 and 5 give 8.
			if(config.mSkillHealthMax >= 2) maxHealth = config.mSkillHealthLimits[0] + config.mSkillHealthLimits[1];
			int maxDamage = 0;
			if(config.mSkillDamageMax >= 2) maxDamage = config.mSkillDamageLimits[0] + config.mSkillDamageLimits[1];
			int maxSpin = 0;
			if(config.mSkillSpinMax >= 2) maxSpin = config.mSkillSpinLimits[0] + config.mSkillSpinLimits[1];
			Prefs.SetInt(mInfo + "_skill_health",maxHealth);
			Prefs.SetInt(mInfo + "_skill_damage",maxDamage);
			// Spin skill values are saved under the _skill_gear key.
			Prefs.SetInt(mInfo + "_skill_gear",maxSpin);
			string skinName = string.Empty;
			// Maps known skin keys to analytics item names; other keys report an empty name.
			if(mInfo=="cramp") skinName = "the_smooth_smasher";
			else if(mInfo=="box_v2") skinName = "the_spikey";
			else if(mInfo=="cube") skinName = "the_cube";
			GameAnalytics.ReportE("purchase", "vg_purchase",
			                     	skinName, (int) mPrice);
			// Equips the bought skin, which only takes effect when this entry is the resting
			// center.
			onEquipButton();
		}
	}
    /// <summary>
    /// Hides by moving every widget 2000 units down and shows by moving them 2000 back up, so the
    /// hidden flags set by Actualize survive scrolling. The early return keeps repeated calls from
    /// stacking shifts, and mVisible only changes once the background exists.
    /// </summary>
    public virtual void SetVisible(bool aVisible)
    {
	    if (mVisible == aVisible) return;
	    float dest = 2000;
	    if (!aVisible) 
		    dest = -2000;
  
	    if (mTexture != null)
	    {
		    mTexture.position += Vector3.up * dest;
		    mProductNameText.position += Vector3.up * dest;
		    mSeparator.position += Vector3.up * dest;
		    if (mEquip != null) 
			    mEquip.position += Vector3.up * dest;
		    if (mEquippedText != null) 
			    mEquippedText.position += Vector3.up * dest;
		    mBuyOrUnlock.position += Vector3.up * dest;
		    mShot.position += Vector3.up * dest;
		    mDesc.position += Vector3.up * dest;
		    mPriceText.position += Vector3.up * dest;
		    if (mGears != null) 
			    mGears.position += Vector3.up * dest;
		    if (mSeal != null) 
			    mSeal.position += Vector3.up * dest;
		    if (mFrame != null)
			    mFrame.position += Vector3.up * dest;
		    if (mInfoPopButton != null)
			    mInfoPopButton.position += Vector3.up * dest;
		    mVisible = aVisible;
	    }
    }

	/// <summary>
	/// mPosition keeps y minus Screen.height, the same value given to the background. Only entries
	/// within one slot of the menu's center index are placed; for example, center 4 keeps 3, 4 and
	/// 5 and hides the rest. Every widget goes to the background's position plus its offset,
	/// keeping its own depth.
	/// </summary>
	public virtual void SetPos(Vector2 aPos) {    
		mPosition.x = aPos.x;
		mPosition.y = aPos.y - Screen.height;
        var index = Menu_Store.The.mCenterIndex;
        if (index != mIndex && index != mIndex + 1 && index != mIndex - 1)
            SetVisible(false);
		else{
			SetVisible(true);
		    if (mTexture != null) {
			    mTexture.position = new Vector3(aPos.x, aPos.y - Screen.height, mTexture.position.z);
				mProductNameText.position = new Vector3(mTexture.position.x + mTitleNamePos.x, mTexture.position.y + mTitleNamePos.y, mProductNameText.position.z);
				mSeparator.position = new Vector3(mTexture.position.x + mSeparatorPos.x, mTexture.position.y + mSeparatorPos.y, mSeparator.position.z);

                if(mEquip != null){
					mEquip.position = new Vector3(mTexture.position.x + mEquipPos.x, mTexture.position.y + mEquipPos.y, mEquip.position.z);
                }
				if(mEquippedText != null){
					mEquippedText.position = new Vector3(mTexture.position.x + mEquipPos.x, mTexture.position.y + mEquipPos.y, mEquippedText.position.z);
				}
				mBuyOrUnlock.position = new Vector3(mTexture.position.x + mBuyPos.x, mTexture.position.y + mBuyPos.y, mBuyOrUnlock.position.z);
				// On HD the buttons fade with distance from center: alpha = 1 - distance / 500, so
				// 250 away gives 0.5 and 500 or more gives 0.
				if(UI.isHD()){
					float val = Mathf.Abs(aPos.x-Menu_Store.The.mCenter.x);
					
					val = Mathf.Clamp(val,-500,500);
					if(!mBuyOrUnlock.hidden) {
						// RGB is reset to white while the current alpha is kept before the new
						// alpha is set.
						mBuyOrUnlock.color = new Color(1, 1, 1, mBuyOrUnlock.color.a);
						mBuyOrUnlock.setAlpha(1f-val/500f);
					}
					if(mEquip != null && !mEquip.hidden) {
						mEquip.color = new Color(1, 1, 1, mEquip.color.a);
						mEquip.setAlpha(1f-val/500f);
					}
					if(mEquippedText != null && !mEquippedText.hidden) {
						float a = 1f-val/500f;
						mEquippedText.setAlpha(a);
					}

				}

			    mShot.position = new Vector3(mTexture.position.x + mShotPos.x, mTexture.position.y + mShotPos.y, mShot.position.z);
				mDesc.position = new Vector3(mTexture.position.x + mDescPos.x, mTexture.position.y + mDescPos.y, mDesc.position.z);
				mPriceText.position = new Vector3(mTexture.position.x + mPriceTextPos.x, mTexture.position.y + mPriceTextPos.y, mPriceText.position.z);
			    if (mGears != null) {
                    mGears.position = new Vector3(mTexture.position.x + mGearsPos.x, mTexture.position.y + mGearsPos.y, mGears.position.z);
			    }
				if(mSeal!= null){
					mSeal.position = new Vector3(mTexture.position.x + mSealPos.x, mTexture.position.y + mSealPos.y, mSeal.position.z);
				}
			    if (mFrame != null) {
					mFrame.position = new Vector3(mTexture.position.x + mFramePos.x, mTexture.position.y + mFramePos.y, mFrame.position.z);
			    }                
				if(mInfoPopButton != null){
					mInfoPopButton.position = new Vector3(mTexture.position.x + mInfoPopPos.x, mTexture.position.y + mInfoPopPos.y, mInfoPopButton.position.z);
                    // The popup is centered at the info button's x minus the popup's own x offset,
                    // and 40 relative units below the button.
                    mInfoPop.SetCenter((int)(mInfoPopButton.position.x - mInfoPop.GetXOffset()), (int)(mInfoPopButton.position.y - UI.getRelative(40)));
				}
            }
		}
    }
    /// <summary>
    /// Adds Screen.height back so the subtraction in SetPos gives the same y again; only x changes.
    /// </summary>
    public virtual void SetX(float aX){
		Vector2 newPos = mPosition;
		newPos.y += Screen.height;
		newPos.x = aX;
		SetPos(newPos);
	}
    /// <summary>
    /// Relative scroll step; it also closes this entry's popup if it is the active one, so it
    /// doesn't stay at the old spot.
    /// </summary>
    public virtual void MoveX(float aX){
		
		SetX(mPosition.x+aX);
		if(mInfoPop && Gui_Pop.gActivePop == mInfoPop)mInfoPop.Deactivate();
	}
    public virtual float GetX(){
		return mPosition.x;
	}
    /// <summary>
    /// Ignored unless this entry is the carousel's resting center, so taps on side cards do
    /// nothing.
    /// </summary>
    public virtual void onEquipButton(){
		int restingIndex = Menu_Store.The.GetRestingCenterIndex();	
		if(restingIndex != mIndex) return;
		if(mType == StoreProductType.BALLSKIN) {
			// The ign_cube skin is marked owned when equipped.
			if(mInfo == "ign_cube") Prefs.SetString(mInfo,"gotit");
			Menu_Store menu = Menu_Store.The;
			if(menu.IsEqupAvailable()){
				// In game, with a ball present and a checkpoint dock index of 0 or more, the
				// current ball is erased and the menu is told to rebuild it with the new skin.
				if(menu.mInGame && Game.The && Game.The.mBallPrefab != null && Smashball.The != null && CheckPoint.gDockIndex >= 0){
					Game.The.EraseBall();
					menu.mRecreateBall = true;
				}
				mEquip.hidden = true;
				Prefs.SetString("my_ballskin",mInfo);
				Prefs.Save();
				// Refreshes every product so the old selection loses its equipped state.
				menu.ActualizeProducts();
			}
		}
	}
    public virtual void onBuy2Button(){}
    /// <summary>
    /// Ignored unless this entry is the resting center and no frame is open; an open frame is
    /// logged.
    /// </summary>
    public virtual void onBuyOrUnlockButton(){
		
		int restingIndex = Menu_Store.The.GetRestingCenterIndex();	
		
		if(restingIndex != mIndex) return;    
	
		if (Gui_Frame.gActiveFrame != null) {
			Debug.Log(Gui_Frame.gActiveFrame);
			return;
		}


		if (mUnlockable) {
            // Unlockable products open a numeric keyboard and store it on the menu, which reads
            // the entered code.
            Menu_Store.The.mKeyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.NumbersAndPunctuation, true, false, false, false, string.Empty);
        }
		else{
			// Ball skins toggle a purchase dialog for their coin price, using Gui_StoreBuy when it
			// exists and Gui_Buy otherwise.
			if(mType == StoreProductType.BALLSKIN) {
                if (Gui_StoreBuy.The)
                {
                    if (Gui_StoreBuy.The.IsActive())
                    {
                        Gui_StoreBuy.The.Deactivate();
                    }
                    else
                    {
                        Gui_StoreBuy.The.Setup((int)mPrice, Gui_Buy.ProductType.STORE);
                        Gui_StoreBuy.The.Activate();
                    }
                }
                else
                {
                    if (Gui_Buy.The.IsActive())
                    {
                        Gui_Buy.The.Deactivate();
                    }
                    else
                    {
                        Gui_Buy.The.Setup((int)mPrice, Gui_Buy.ProductType.STORE);
                        Gui_Buy.The.Activate();
                    }
                }
			}

			if (mType == StoreProductType.COINS)
            {
				// A second press while the purchase dialog is open continues it; otherwise the
				// dialog opens only if Setup accepts the store index, with a game-button context
				// when the store was opened in game.
				if(Gui_SeriousBuy.The.IsActive()) {
					 Gui_SeriousBuy.The.onContinueButton();
				}
                else{
                    BuyContext context = BuyContext.STORE; 
                    if(Menu_Store.The.mInGame) context = BuyContext.GAME_BUTTON;
                    if (Gui_SeriousBuy.The.Setup(mStoreKitIndex, context)) Gui_SeriousBuy.The.Activate();
				}
			}

	        if (mType == StoreProductType.TAPJOY)
	        {
		        // The offers entry opens the Tapjoy offer wall.
		        TapjoyPlugin.ShowOffers();
	        }
		}
    }
}
