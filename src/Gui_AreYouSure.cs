/*
 * Asks a yes/no question whose title, text and Yes action depend on mType, which must be set
 * before Start runs. Yes either exits through the game or, for a reset, wipes progress and reloads
 * the current scene through the loading screen. No or Escape closes the dialog and hands control
 * back to the game or to the options menu. Activate takes focus from the options menu, and
 * Deactivate clears mFromRestart and hides every widget.
 */
using UnityEngine;

[System.Serializable]
public class Gui_AreYouSure : Gui_Frame
{
    [System.NonSerialized]
    public static Gui_AreYouSure The;

    public enum AreYouSureType
    {
        RESET_GAME,
        EXIT_MENU

    };

    public UITextButton mYesButton;
    public UITextButton mNoButton;
    public TextBase mQuestion;
    public AreYouSureType mType;

    /// <summary>
    /// When true, No on the exit question reopens the restart frame; Deactivate resets it to false
    /// each time.
    /// </summary>
    public bool mFromRestart = false;

    // ----------------------------------------------------------------
    public override void Start()
    {
        The = this;

        // The two checks cover both enum values, so exactly one title is used.
        if (mType == AreYouSureType.EXIT_MENU)
            SetupFrame(9, 5, Txt.Get(TextID.EXIT_GAME), 16, 8);

        if (mType == AreYouSureType.RESET_GAME)
            SetupFrame(9, 5, Txt.Get(TextID.RESET_CAPTION), 16, 8);

        mYesButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_YES), 0, 0);
        mYesButton.centerize();
        // Yes sits 120 scaled units right of screen centre and No the same distance left, both 240
        // scaled units below the frame top.
        mYesButton.position = new Vector3(Screen.width / 2 + 120 * mHDw, mYesButton.position.y, mYesButton.position.z);
        mYesButton.position = new Vector3(mYesButton.position.x, -mBgRect.y - 240 * mHDh, mYesButton.position.z);
        mYesButton.position = new Vector3(mYesButton.position.x, mYesButton.position.y, mMainZ - 1);
        mYesButton.onTouchUpInside += sender => onYesButton();

        mNoButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_NO), 0, 0);
        mNoButton.centerize();
        mNoButton.position = new Vector3(Screen.width / 2 - 120 * mHDw, mNoButton.position.y, mNoButton.position.z);
        mNoButton.position = new Vector3(mNoButton.position.x, -mBgRect.y - 240 * mHDh, mNoButton.position.z);
        mNoButton.position = new Vector3(mNoButton.position.x, mNoButton.position.y, mMainZ - 1);
        mNoButton.onTouchUpInside += sender => onNoButton();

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
		
        // Setup fills the question for mType before Deactivate hides everything until the next
        // Activate.
        Setup();
        Deactivate();
    }

    // ----------------------------------------------------------------
    public virtual void Setup()
    {           
        mQuestion.clear();
            if (mType == AreYouSureType.EXIT_MENU)
                mQuestion.text = Txt.Get(TextID.DO_YOU_EXIT);
            if (mType == AreYouSureType.RESET_GAME)
                mQuestion.text = Txt.Get(TextID.DO_YOU_RESET);
    }

    // ----------------------------------------------------------------
    public override void onYesButton()
    {
        // Exit closes the dialog first, then hands the decision to the game.
        if (mType == AreYouSureType.EXIT_MENU)
        {
            Deactivate();
            Game.The.ExitGameYesNo();
        }
        else
            if (mType == AreYouSureType.RESET_GAME)
            {
                // The current scene name is saved before MasterReset so the loading screen can
                // reopen that same scene afterwards.
                Menu_Options.The.mSceneToGo = Application.loadedLevelName;
                Game.MasterReset();
                Deactivate();
                Gui_Loading.The.Activate(Menu_Options.The.mSceneToGo, string.Empty);
            }        
    }

    // ----------------------------------------------------------------
    public override void Update()
    {
        // Escape counts as No only while this dialog is the active frame.
        if (Input.GetKeyDown(KeyCode.Escape) && The == gActiveFrame)
            onNoButton();
    }

    // ----------------------------------------------------------------
    public override void onNoButton()
    {
		// Read before Deactivate, because Deactivate sets mFromRestart to false and the restart
		// check below would then never pass.
		bool lRestart = mFromRestart;
        Deactivate();

        if (mType == AreYouSureType.EXIT_MENU)
        {
            // Closing the exit question re-enables the rune indicator and unpauses the game, each
            // only if it exists.
            if (Indicator.gRune) Indicator.gRune.enabled = true;

            if (Game.The)
                Game.The.Pause(false);
			if (lRestart)
				  Gui_Restart.The.Activate();
        }
        else
            if (mType == AreYouSureType.RESET_GAME)
                Menu_Options.The.GainFocus();
    }

    // ----------------------------------------------------------------
    public override void Activate()
    {
        base.Activate();

        mYesButton.hidden = false;
        mNoButton.hidden = false;
        mQuestion.hidden = false;

        // Paired with the GainFocus in onNoButton for the reset question.
        if (Menu_Options.The)
            Menu_Options.The.LostFocus();
    }

    // ----------------------------------------------------------------
    public override void Deactivate()
    {
        mFromRestart = false;
        mYesButton.hidden = true;
        mNoButton.hidden = true;
        mQuestion.hidden = true;
        
        base.Deactivate();
    }
}
