/*
 * Runs a coin purchase dialog for one of five product kinds. A caller passes price and kind to
 * Setup, which writes the question. Activate then shows Buy and Cancel, pauses the game and takes
 * focus from level select and the store. onBuyButton checks the coins and, for skill packs,
 * whether every skill is already maxed; on either failure the frame stays open with a message and
 * only OK. Otherwise it applies the product, takes the coins when the purchase went through and
 * closes, reopening the skill screen for skill packs.
 */
using UnityEngine;

[System.Serializable]
public class Gui_Buy : Gui_Frame
{
    [System.NonSerialized]
    public static Gui_Buy The;

    public UITextButton mBuyButton;
    public UITextButton mContinueButton;
    public UITextButton mOKButton;
    public TextBase mQuestion;

    public enum ProductType
    {
        LEVEL,
        RUNE,
        STORE,

        ONE_SKILL,
        TEN_SKILL,
    };

    public ProductType mBuyProduct;
    /// <summary>
    /// Coins asked for the current product; only Setup sets it, so Setup must run before Buy is
    /// pressed.
    /// </summary>
    public int mPrice;

    // ----------------------------------------------------------------
    public override void Start()
    {
        The = this;
        
        SetupFrame(9, 5, Txt.Get(TextID.BUY), 16, 8);

        mBuyButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_BUY), 0, 0);
        mBuyButton.centerize();
        // Buy sits 120 scaled units right of centre, Cancel 120 left and OK centred, all at the
        // same height 240 scaled units below the frame top.
        mBuyButton.position = new Vector3(Screen.width / 2 + 120 * mHDw, mBuyButton.position.y, mBuyButton.position.z);
        mBuyButton.position = new Vector3(mBuyButton.position.x, -mBgRect.y - 240 * mHDh, mBuyButton.position.z);
        mBuyButton.position = new Vector3(mBuyButton.position.x, mBuyButton.position.y, mMainZ - 1);
        mBuyButton.onTouchUpInside += sender => onBuyButton();

        mContinueButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_CANCEL), 0, 0);
        mContinueButton.centerize();
        mContinueButton.position = new Vector3(Screen.width / 2 - 120 * mHDw, mContinueButton.position.y, mContinueButton.position.z);
        mContinueButton.position = new Vector3(mContinueButton.position.x, -mBgRect.y - 240 * mHDh, mContinueButton.position.z);
        mContinueButton.position = new Vector3(mContinueButton.position.x, mContinueButton.position.y, mMainZ - 1);
        mContinueButton.onTouchUpInside += sender => onContinueButton();

        mOKButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_OK), 0, 0);
        mOKButton.centerize();
        mOKButton.position = new Vector3(Screen.width / 2, mOKButton.position.y, mOKButton.position.z);
        mOKButton.position = new Vector3(mOKButton.position.x, -mBgRect.y - 240 * mHDh, mOKButton.position.z);
        mOKButton.position = new Vector3(mOKButton.position.x, mOKButton.position.y, mMainZ - 1);
        // OK shares the Cancel handler, so it closes the frame the same way Cancel does.
        mOKButton.onTouchUpInside += sender => onContinueButton();              

        mQuestion = UI.CreateText( 
			mFont,UI.gFontColor,string.Empty,
			(float)(Screen.width / 2),					// position x 
			mBgRect.y + 150 * mHDh, 									// position y 
            0.9f,   // scale
			mMainZ-1);

        mQuestion.setAlignMode(UITextAlignMode.LowerLeft, UITextVerticalAlignMode.Center);        
        mQuestion.clear();
        mQuestion.hidden = true;
        mQuestion.client.transform.parent = gameObject.transform;
        Deactivate();
    }

    // ----------------------------------------------------------------
    public override void Setup(int aPrice, ProductType aProduct)
    {
        // Each product kind picks its own question text with the price filled in.
        mPrice = aPrice;
        mBuyProduct = aProduct;

        mQuestion.clear();

        if (mBuyProduct == ProductType.LEVEL)
            mQuestion.text = Txt.Make(TextID.Q_UNLOCK_LEVEL, mPrice);

        if (mBuyProduct == ProductType.RUNE)
            mQuestion.text = Txt.Make(TextID.Q_NEXT_RUNE, mPrice);

        if (mBuyProduct == ProductType.STORE)
            mQuestion.text = Txt.Make(TextID.Q_PRODUCT, mPrice);

        if (mBuyProduct == ProductType.ONE_SKILL)
            mQuestion.text = Txt.Make(TextID.Q_ONE_SKILL, mPrice);

        if (mBuyProduct == ProductType.TEN_SKILL)
            mQuestion.text = Txt.Make(TextID.Q_TEN_SKILL, mPrice);
    }

    // ----------------------------------------------------------------
    public override void NotEnough()
    {
        mQuestion.clear();

        // A level purchase gets the NOT_ENOUGH_S text and every other kind gets NOT_ENOUGH_L.
        if (mBuyProduct == ProductType.LEVEL)
            mQuestion.text = Txt.Get(TextID.NOT_ENOUGH_S);            
        else            
            mQuestion.text = Txt.Get(TextID.NOT_ENOUGH_L);         
        
        // Swaps Buy and Cancel for the single OK button, which closes the frame.
        mBuyButton.hidden = true;
        mContinueButton.hidden = true;
        mOKButton.hidden = false;
    }

    // ----------------------------------------------------------------
    public override void SkillFull()
    {
        mQuestion.clear();
        mQuestion.text = Txt.Get(TextID.IS_MAXIMIZED);

        mBuyButton.hidden = true;
        mContinueButton.hidden = true;
        mOKButton.hidden = false;
    }

    // ----------------------------------------------------------------
    public override void onBuyButton()
    {
        bool done = false;
        int coins = Smashball.GetCoins();

        // For example, 50 coins against a price of 100 shows the shortfall message and charges
        // nothing.
        if (coins < mPrice)
        {
            NotEnough();            
        }
        else
        {
            if (mBuyProduct == ProductType.ONE_SKILL
                || mBuyProduct == ProductType.TEN_SKILL)
            {
                int damage = Smashball.GetActualSkillLevel(SkillType.DAMAGE);
                int hp = Smashball.GetActualSkillLevel(SkillType.HEALTH);
                int thunder = Smashball.GetActualSkillLevel(SkillType.THUNDER);

                // Skill packs are refused only when all three skills are at their maximum; one
                // skill below its maximum is enough to allow buying points.
                if (damage >= Smashball.GetSkillMax(SkillType.DAMAGE)
                    && hp >= Smashball.GetSkillMax(SkillType.HEALTH)
                    && thunder >= Smashball.GetSkillMax(SkillType.THUNDER))
                {
                    SkillFull();
                    return;
                }
            }

            if (mBuyProduct == ProductType.LEVEL)
            {
                Debug.Log("unlock level!");
                done = true;
                Menu_LevelSelect.The.EarlyUnlockLevel();                
            }

            if (mBuyProduct == ProductType.RUNE)
            {
                RuneArea r = Game.The.FindNextRuneArea();
                // A rune is sold only if a next rune area exists and its object is active;
                // otherwise done stays false and no coins are taken.
                if (r != null && r.gameObject.active)
                {
                    Debug.Log("buy rune!");
					done = true;
	                r.BuyRune();
					// Records the rune spend in the statistics and clears
					// LevelStatistics.gCorrectGame.
					LevelStatistics.gRuneSpentCntr += mPrice;
					LevelStatistics.gCorrectGame = false;
                }
                else
                    Debug.Log("rune buy failed!");
            }

            // Store purchases never set done, so this method takes no coins for them.
            if (mBuyProduct == ProductType.STORE)
                Menu_Store.The.Buy();

            if (mBuyProduct == ProductType.ONE_SKILL)
            {
                Smashball.AddCommonSkillPoints(1);
                GuiHandler.The.RefreshSkillWarning();
                // Both skill packs add the full price to the skill spend counter and refresh the
                // skill warning.
                LevelStatistics.gSkillPointSpentCntr += mPrice;
                done = true;
            }

            if (mBuyProduct == ProductType.TEN_SKILL)
            {
                Smashball.AddCommonSkillPoints(10);
                GuiHandler.The.RefreshSkillWarning();
                LevelStatistics.gSkillPointSpentCntr += mPrice;
                done = true;
            }

            // For example, TEN_SKILL at 90 with 120 coins adds ten points and leaves 30 coins.
            if (done)
                Smashball.AddCoin(-mPrice, true);

            // Reached after every successful check, whether or not done was set, so the frame
            // closes in each case.
            Deactivate();

            // The skill screen opens only after Deactivate has run, so this frame has already
            // hidden its widgets and returned focus.
            if (mBuyProduct == ProductType.ONE_SKILL
                || mBuyProduct == ProductType.TEN_SKILL)  
                      GuiHandler.The.onSkillGui();
        }
    }

    // ----------------------------------------------------------------
    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && The == gActiveFrame)
            onContinueButton();
    }

    // ----------------------------------------------------------------
    public override void onContinueButton()
    {
        // When a Game exists, the pause state marks whether the dialog is open, since Activate
        // pauses the game. Without a Game the call toggles on IsActive.
        if (Game.The)
        {
            if (Game.mPaused)
                Deactivate();
            else    
                Activate();
        }
        else
        {
            if (!IsActive())
                Activate();
            else
                Deactivate();              
        }
    }

    // ----------------------------------------------------------------
    public override void Activate()
    {
        base.Activate();
        mContinueButton.hidden = false;
        mBuyButton.hidden = false;
        mQuestion.hidden = false;
        // Resets the buttons to Buy and Cancel, undoing any earlier shortfall or full-skills
        // state.
        mOKButton.hidden = true;

        // Each caller that may be on screen is paused or loses focus only if it exists.
        if (Game.The)
            Game.The.Pause(true);

        if (Menu_LevelSelect.The)
            Menu_LevelSelect.The.LostFocus();

        if (Menu_Store.The)
            Menu_Store.The.LostFocus();
    }

    // ----------------------------------------------------------------
    public override void Deactivate()
    {
        // Focus returns to level select and the store only while gActiveFrame is set, checked
        // before base.Deactivate runs.
        if (gActiveFrame)
        {
            if (Menu_LevelSelect.The)
                Menu_LevelSelect.The.GainFocus();

            if (Menu_Store.The)
                Menu_Store.The.GainFocus();
        }

        mContinueButton.hidden = true;
        mBuyButton.hidden = true;
        mQuestion.hidden = true;
        mOKButton.hidden = true;

        // The game is unpaused only once its game time has moved off zero.
        if (Game.The && Game.The.mGameTime != 0)
            Game.The.Pause(false);

        base.Deactivate();
    }
}
