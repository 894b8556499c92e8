/*
 * Shows a notice frame with an OK button and a message, but only when the device info string
 * contains the checked model marker; otherwise Start returns and nothing is built. Activate and
 * Deactivate wrap the base frame behaviour with a focus hand-off to the start screen, and closing
 * the notice also unpauses a running game.
 */
using System;
using UnityEngine;




[Serializable]

public class Gui_Info : Gui_Frame
{
    [NonSerialized]
    public static Gui_Info The = null;


    public UITextButton mOKButton;

    public UITextInstance mInfo;


    public virtual void Start()
    {
        string deviceInfo = NativeCodeConnection.GetDeviceInfo();
        // On other devices The, mInfo and mOKButton stay unset.
        if(!deviceInfo.Contains("iPad1"))
        {
            return;
        }


        The = this;
        SetupFrame(10, 5, Txt.Get(TextID.SORRY), 10, 5);

        Vector2 pos = new Vector2();

        pos.x = mBgRect.x + mBgRect.width / 2;
        // The OK button sits centered, 240 pixels below the frame top, with y negated for the
        // downward-negative sprite positions.
        pos.y = -mBgRect.y - 240;

        mOKButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_OK), 0, 0);
        mOKButton.centerize();
        Vector3 buttonPos = mOKButton.position;
        buttonPos.x = pos.x;
        mOKButton.position = buttonPos;
        buttonPos = mOKButton.position;
        buttonPos.y = pos.y;
        mOKButton.position = buttonPos;
        buttonPos = mOKButton.position;
        buttonPos.z = mMainZ-1;
        mOKButton.position = buttonPos;
        mOKButton.client.transform.parent = gameObject.transform;
        mOKButton.onTouchUpInside += sender => onOKButton();

        mInfo = mFont.addTextInstance(string.Empty, Screen.width / 2, mBgRect.y + 155, 0.9f, mMainZ-1);
        mInfo.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        mInfo.clear();
        mInfo.text = Txt.Get(TextID.NEED_BETTER);

        Activate();
    }


    public virtual void onOKButton()
    {
        Deactivate();
    }


    public override void Activate()
    {
        if(Menu_StartScreen.The)
        {
            Menu_StartScreen.The.LostFocus();
        }

        base.Activate();

        mInfo.hidden = false;
        mOKButton.hidden = false;
    }

    public override void Deactivate()
    {
        if(Menu_StartScreen.The)
        {
            Menu_StartScreen.The.GainFocus();
        }

        mInfo.hidden = true;
        mOKButton.hidden = true;

        // Unpauses only when a game has already been running, that is, when mGameTime is non-zero.
        if(Game.The != null && Game.The.mGameTime != 0)
        {
            Game.The.Pause(false);
        }

        base.Deactivate();
    }
}
