/*
 * Runs a bounty quest dialog built on Gui_Frame, with one bounty picked at random when the dialog
 * is created. Start lays out Accept and Play buttons, a description text, a quest-state line and a
 * hidden "Quest Accepted" label, then closes the dialog. Accepting the quest picks a hideout and
 * sets the game's quest state to ACTIVE. QuestComplete pays the reward while the quest is active
 * and swaps in the after-text. Activate pauses the game; Play either resumes it through the pause
 * menu or reopens the dialog.
 */
using System;


using System.Collections.Generic;

using UnityEngine;

[Serializable]

public class Gui_Quest : Gui_Frame {

    public UITextButton mAcceptButton;

    public UITextButton mPlayButton;



    public UISprite mMap;

    public UITextInstance mAccepted;



    public UITextInstance mQuestDesc;



    [NonSerialized]

    public static List<String> gBountyNames = new List<String>(new String[]{

        "Wild Bill",

        "Lizzy"});



    [NonSerialized]

    public static List<String> gBountyDesription = new List<String>(new String[]{

        "Wild Bill was partial to robbin' banks\nand killin' people.",

        "Lizzie Borden took an axe and\ngave her mother forty whacks."});



    [NonSerialized]

    public static List<String> gBountyAfterDesription = new List<String>(new String[]{

        "RIP Wild Bill!  He is probably why\nthey called it the wild west.",

        "And when she saw what she had done,\nshe gave her father forty-one.\nYou whacked her good!"});



    [NonSerialized]

    public static List<int> gBountyReward = new List<int>(new int[] {

            50,

            100,

            200,

        50

    });



    public UITextInstance mActualQuestState;

    /// <summary>
    /// Index into the bounty tables, drawn in Start from the range of the description list, so it
    /// also indexes the name, after-text and reward lists.
    /// </summary>
    public int gQuestIndex;



    [NonSerialized]

    public static Gui_Quest The;







    /// <summary>
    /// The singleton is set in both Awake and Start, so The is valid before Start and before this
    /// dialog's own layout exists.
    /// </summary>
    public override void Awake() { The = this; }

    public override void Start() {

            The = this;



        SetupFrame(13, 10, "Quest", 24, 12);



        // Random.Range with int arguments excludes the upper bound, so with two descriptions the
        // index is 0 or 1.
        gQuestIndex = UnityEngine.Random.Range(0, gBountyDesription.Count); 



        mAcceptButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_ACCEPT), 0, 0);

        mAcceptButton.centerize();



        // The two buttons sit 240 units (scaled by mHDw) either side of the screen centre, on the
        // same row near the bottom of the frame rectangle.
        float lX = Screen.width / 2 - 240 * mHDw;

        float lY = -mBgRect.y - mBgRect.height + 100 * mHDh;

        int lZ = mMainZ - 1;



        Vector3 lPos = mAcceptButton.position;

        lPos.x = lX;

        mAcceptButton.position = lPos;



        lPos = mAcceptButton.position;

        lPos.y = lY;

        mAcceptButton.position = lPos;



        lPos = mAcceptButton.position;

        lPos.z = lZ;

        mAcceptButton.position = lPos;



        mAcceptButton.onTouchUpInside += sender => onAcceptButton();





        mPlayButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_PLAY), 0, 0);

        mPlayButton.centerize();



        lX = Screen.width / 2 + 240 * mHDw;

        lY = -mBgRect.y - mBgRect.height + 100 * mHDh;

        lZ = mMainZ - 1;



        lPos = mPlayButton.position;

        lPos.x = lX;

        mPlayButton.position = lPos;



        lPos = mPlayButton.position;

        lPos.y = lY;

        mPlayButton.position = lPos;



        lPos = mPlayButton.position;

        lPos.z = lZ;

        mPlayButton.position = lPos;



        mPlayButton.onTouchUpInside += sender => onContinueButton();



        mQuestDesc = mFont.addTextInstance(String.Empty, 

            Screen.width / 2, 

            mBgRect.y + mBgRect.height - 400 * mHDh, 

            1.0f, 

            mMainZ - 1);

        mQuestDesc.alignMode = UITextAlignMode.Center;

        mQuestDesc.verticalAlignMode = UITextVerticalAlignMode.Center;



        mQuestDesc.clear();

        mQuestDesc.text = gBountyDesription[gQuestIndex];



        mActualQuestState = mFont.addTextInstance(String.Empty, 

            Screen.width / 2, 

            mBgRect.y + mBgRect.height - 200 * mHDh, 

            1.0f, 

            mMainZ - 1);

        mActualQuestState.alignMode = UITextAlignMode.Center;

        mActualQuestState.verticalAlignMode = UITextVerticalAlignMode.Center;









        mAccepted = mFont.addTextInstance("Quest Accepted", 

            Screen.width / 2 - 320 * mHDw, 

            mBgRect.y + mBgRect.height - 100 * mHDh, 

            1.0f, 

            mMainZ - 1);



        mAccepted.hidden = true;



        Deactivate();

    }

    

    /// <summary>
    /// Coins for the chosen bounty, read from the same index as the texts.
    /// </summary>
    public virtual int GetReward() {

        return gBountyReward[gQuestIndex];

    }



    /// <summary>
    /// When the game is paused, Play resumes through the pause menu and closes this dialog.
    /// Otherwise the button reopens the dialog, which pauses the game again.
    /// </summary>
    public override void onContinueButton() {

        if(Game.mPaused) {

            Gui_PauseMenu.StartOrResume();

            Deactivate();

        }

        else

            Activate();

    }



    /// <summary>
    /// Accepting hides the button, shows the confirmation, asks the hideout singleton to pick a
    /// hideout, and marks the quest ACTIVE. WantedEnemyHideOut.The and Game.The must exist at that
    /// point.
    /// </summary>
    public virtual void onAcceptButton() {

        mAcceptButton.hidden = true;

        mAccepted.hidden = false;



        WantedEnemyHideOut.The.SelectHideOut();



        Game.The.mQuestState = QuestState.ACTIVE;



        mActualQuestState.hidden = false;

        mActualQuestState.clear();

        mActualQuestState.text = "Quest state : Active";

        mNameFont = new UIText(GuiHandler.The.mToolkit, "story_font", "story_font.png");

    }



    public UIText mNameFont;



    /// <summary>
    /// The reward is paid only while the quest state is ACTIVE, and this method leaves that state
    /// unchanged. The after-text and the "Completed" line are hidden here; Activate unhides the
    /// description, and also the state line when gFirstTimeInfo is false, so they appear the next
    /// time the dialog opens.
    /// </summary>
    public virtual void QuestComplete() {
        if(Game.The.mQuestState == QuestState.ACTIVE) Smashball.AddCoin(GetReward(), true);

        mQuestDesc.clear();

        mQuestDesc.text = gBountyAfterDesription[gQuestIndex];

        mQuestDesc.hidden = true;



        mActualQuestState.clear();

        mActualQuestState.text = "Quest state : Completed";

        mActualQuestState.hidden = true;



    }



    public override void Activate() {

        base.Activate();

        

        mPlayButton.hidden = false;

        mQuestDesc.hidden = false;



        // The pause menu's first-time flag decides between offering the Accept button and showing
        // the current quest state line.
        if(Gui_PauseMenu.gFirstTimeInfo) {

            mAcceptButton.hidden = false;

            mAccepted.hidden = true;

            mActualQuestState.hidden = true;

        }

        else {

            mAcceptButton.hidden = true;

            mAccepted.hidden = true;

            mActualQuestState.hidden = false;

        }



        if(Game.The) {

            Game.The.UpdateRuneIndicator();

            Game.The.Pause(true);

        }

    }



    /// <summary>
    /// Child elements are hidden before base.Deactivate runs, and the rune indicator is re-enabled
    /// whenever the dialog closes.
    /// </summary>
    public override void Deactivate() {



        mPlayButton.hidden = true;

        mAcceptButton.hidden = true;

        mAccepted.hidden = true;

        mActualQuestState.hidden = true;

        mQuestDesc.hidden = true;



        if(Indicator.gRune)

            Indicator.gRune.enabled = true;



        base.Deactivate();

    }



    public override void OnDestroy() {

            The = null;

    }



}
