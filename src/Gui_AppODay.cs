/*
 * Shows a one-time bonus panel with a claim button, an open-box picture and a line giving the
 * bonus amount. Start builds the widgets and leaves the frame hidden. Activate shows the widgets
 * and takes focus from level select. Claiming saves the bonus to prefs, adds the same number of
 * coins and closes the frame.
 */
using UnityEngine;

[System.Serializable]
public class Gui_AppODay : Gui_Frame
{
    [System.NonSerialized]
    public static Gui_AppODay The;

    public UITextButton mClaimButton;
    public TextBase mInfo;
    public UISprite mOpenedBox;
    public UIToolkit mPicToolkit;

	/// <summary>
	/// Amount shown in the info text and paid out on claim; as a public serialized field, any value
	/// set in the Inspector replaces 600.
	/// </summary>
	public int gAppODayBonus = 600;

    public float mLastTime = 0.0f;

    // ----------------------------------------------------------------
    public override void Start()
    {
        The = this;
        SetupFrame(11, 6, Txt.Get(TextID.APPODAY), 22, 12);
		
	    // Sprite y runs negative downward, so the frame top is negated and 300 scaled units are
	    // subtracted to put the button below it, centred across the frame.
	    Vector2 center = new Vector2(mBgRect.x + mBgRect.width/ 2,
                                     -mBgRect.y - UI.getRelative(300.0f));

        mClaimButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_CLAIM), 0, 0); 
        mClaimButton.centerize();
        // Each assignment rebuilds the whole position to change one axis: x, then y, then z one
        // step in front of the frame's main depth.
        mClaimButton.position = new Vector3(center.x, mClaimButton.position.y, mClaimButton.position.z);
        mClaimButton.position = new Vector3(mClaimButton.position.x, center.y, mClaimButton.position.z);
        mClaimButton.position = new Vector3(mClaimButton.position.x, mClaimButton.position.y, mMainZ - 1);
        mClaimButton.client.transform.parent = gameObject.transform;
        mClaimButton.onTouchUpInside += sender => onClaimButton();

		mOpenedBox = mPicToolkit.addSprite("reward_box_open.png", 0, 0);
		mOpenedBox.centerize();
		// The box sits 200 scaled units left of screen centre, at half the screen height in the
		// negative-downward sprite space.
		mOpenedBox.position = new Vector3(Screen.width / 2 - UI.getRelative(200.0f), mOpenedBox.position.y, mOpenedBox.position.z);
	    mOpenedBox.position = new Vector3(mOpenedBox.position.x, -Screen.height / 2, mOpenedBox.position.z);
	    mOpenedBox.position = new Vector3(mOpenedBox.position.x, mOpenedBox.position.y, mMainZ - 1);

		// Text y is given as mBgRect.y plus an offset, without the negation used for sprite
		// positions.
		mInfo = UI.CreateText(
			mFont,UI.gFontColor,string.Empty,	
                      Screen.width / 2 + UI.getRelative(80.0f), 
				mBgRect.y + UI.getRelative(190.0f), 
			0.85f, 
			mMainZ - 1);

        mInfo.setAlignMode(UITextAlignMode.LowerLeft, UITextVerticalAlignMode.Center);
        mInfo.clear();
		mInfo.text = Txt.Make(TextID.E_APPODAY_BONUS, gAppODayBonus);

        Deactivate();
    }
	
    // ----------------------------------------------------------------
    public override void Update()
    {
        mLastTime = Time.realtimeSinceStartup;
    }

    // ----------------------------------------------------------------
    public override void ShowItems(bool aShow)
    {
        mClaimButton.hidden = !aShow;
		mOpenedBox.hidden = !aShow;
        mInfo.hidden = !aShow;
    }

    // ----------------------------------------------------------------
    public virtual void onClaimButton()
    {       
 		// Stores the paid amount under the prefs key, then adds the same amount (600 by default)
 		// as coins before the frame closes.
 		Prefs.SetInt("app_o_day_bonus", gAppODayBonus);
		Smashball.AddCoin(gAppODayBonus, true);

        Deactivate();
    }

    // ----------------------------------------------------------------
    public override void Activate()
    {
        base.Activate();
		if (Menu_LevelSelect.The) Menu_LevelSelect.The.LostFocus();
        ShowItems(true);
    }

    // ----------------------------------------------------------------
    public override void Deactivate()
    {

        ShowItems(false);
        // Focus returns to level select only while gActiveFrame is set and level select exists;
        // base.Deactivate runs last, after this check and the hiding.
        if (gActiveFrame && Menu_LevelSelect.The)
            Menu_LevelSelect.The.GainFocus();

        base.Deactivate();
    }
}
