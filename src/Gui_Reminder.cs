/*
 * Shows an "upgrade skills" reminder frame with an OK button, a skills button and a text line. OK,
 * or Escape while this frame is the active frame, closes it and opens the restart screen. The
 * skills button closes it, opens the skills screen, and sets mToSkills. Update then opens the
 * restart screen once no frame is active.
 */
using System;



using UnityEngine;



[Serializable]

public class Gui_Reminder : Gui_Frame {

    public UITextButton mOKButton;

    

    public TextBase mText;





    public UIButton mSkill;



    [NonSerialized]

    public static int gShowLives = 3;



    /// <summary>
    /// Set true when Start finishes and cleared by every Activate; nothing in this class reads it.
    /// </summary>
    public bool mShowIt;



    [NonSerialized]

    public static Gui_Reminder The;



    public override void Start() {

            The = this;



        SetupFrame(11, 6 , Txt.Get(TextID.UPGRADE_SKILLS), 22, 12);



        // The OK button is centred on the frame's x and placed UI.getRelative(300) below the
        // frame's y, using the negated y that the button positions use.
        Vector2 lButtonPos = new Vector2(

            mBgRect.x + mBgRect.width / 2, 

            -mBgRect.y - UI.getRelative(300));



        mOKButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_OK), 0, 0);



        mOKButton.centerize();

        Vector3 lPos = mOKButton.position;

        lPos.x = lButtonPos.x;

        mOKButton.position = lPos;



        lPos = mOKButton.position;

        lPos.y = lButtonPos.y;

        mOKButton.position = lPos;

        

        lPos = mOKButton.position;

        lPos.z = mMainZ - 1;

        mOKButton.position = lPos;

        // Parenting the button to this object keeps it attached to the reminder's transform.
        mOKButton.client.transform.parent = transform;



        mOKButton.onTouchUpInside += sender => onOKButton();



        mSkill = UIButton.create(mToolkit, "progress.png", "progress.png", 0, mMainZ - 1);



        mSkill.centerize();

        lPos = mSkill.position;

        lPos.x = Screen.width / 2 - UI.getRelative(200);

        mSkill.position = lPos;



        lPos = mSkill.position;

        lPos.y = -Screen.height / 2;

        mSkill.position = lPos;

        lPos = mSkill.position;

        lPos.z = mMainZ - 1;

        mSkill.position = lPos;

        mSkill.onTouchUpInside += sender => onSkillGui();



        // The skills button is placed left of centre at mid-screen height and enlarged by 1.2 on
        // every axis.
        mSkill.localScale = new Vector3(1.2f, 1.2f, 1.2f);



        mText = UI.CreateText(mFont, UI.gFontColor, String.Empty, 

            Screen.width / 2 +  UI.getRelative(-120), 

            mBgRect.y  + UI.getRelative(190), 

            0.85f, mMainZ - 1);



            mText.setAlignMode(UITextAlignMode.Left, UITextVerticalAlignMode.Center);

        mText.clear();





        mText.text = Txt.Get(TextID.UPGRADE_SKILLS_TEXT);



        mShowIt = true;





        Deactivate();

    } 



    public override void Update() {

        if(Input.GetKeyDown(KeyCode.Escape) && The == Gui_Frame.gActiveFrame)

            onOKButton();
        // Once the skills screen has been opened from here and no frame is active any more, the
        // restart screen is opened exactly once.
        if(mToSkills && Gui_Frame.gActiveFrame == null) { mToSkills = false; Gui_Restart.The.Activate(); }

    }



    public override void ShowItems(bool aShow) {

        mOKButton.hidden = !aShow;

        mSkill.hidden = !aShow;

        mText.hidden = !aShow;

    }



    public override void onOKButton() {

        Debug.Log("onOKButton");



        Deactivate();

        Gui_Restart.The.Activate();

    }



    bool mToSkills;
    /// <summary>
    /// Setting enabled to true keeps Update running after Deactivate, so it can see the skills
    /// screen close and follow with the restart screen.
    /// </summary>
    public virtual void onSkillGui() {
        Deactivate(); mToSkills = enabled = true; Gui_Skills.The.Activate();
    }



    public override void Activate() {

        mShowIt = false;

        base.Activate();



        ShowItems(true);

    }



    public override void Deactivate() {

        ShowItems(false);



        base.Deactivate();

    }

}
