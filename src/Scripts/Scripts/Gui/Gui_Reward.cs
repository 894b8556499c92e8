/*
 * A one-button reward popup. Start builds the OK button and an info text and hides them. Activate
 * takes focus from the start menu while showing them, and OK or Deactivate gives that focus back
 * and hides them again.
 */
using UnityEngine;

[System.Serializable]
public class Gui_Reward : Gui_Frame
{
	[System.NonSerialized]
	public static Gui_Reward The;
	
	public UITextInstance mInfo;
	
	public UITextButton mOKButton;
	
	public override void Start()
	{
		The = this;
		
		//bg, headline
		SetupFrame(10, 5, "Reward", 10, 5);
		
		Vector2 bPos;
		bPos.x = mBgRect.x + mBgRect.width / 2.0f;
		// The OK button sits 240 units below the background top; the offset is not scaled by mHDh
		// here.
		bPos.y = -mBgRect.y - 240;
		
		mOKButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_OK), 0, 0);
		mOKButton.centerize();
		float titleX = bPos.x;
		Vector3 titlePosition = mOKButton.position;
		titlePosition.x = titleX;
		mOKButton.position = titlePosition;
		float titleY = bPos.y;
		titlePosition = mOKButton.position;
		titlePosition.y = titleY;
		mOKButton.position = titlePosition;
		int titleZ = mMainZ - 1;
		titlePosition = mOKButton.position;
		titlePosition.z = titleZ;
		mOKButton.position = titlePosition;
		mOKButton.client.transform.parent = gameObject.transform;
		mOKButton.onTouchUpInside += sender => onOKButton();
		
		mInfo = mFont.addTextInstance(string.Empty, Screen.width / 2, mBgRect.y + 155, 0.9f, mMainZ - 1);
		mInfo.alignMode = UITextAlignMode.Center;
		mInfo.verticalAlignMode = UITextVerticalAlignMode.Middle;
		mInfo.clear();
		
		mInfo.text = "awarded placeholder text!";
		
		Deactivate();
	}
	
	public override void onOKButton()
	{
		Deactivate();
	}
	
	public override void Activate()
	{
		if(Menu_StartScreen.The)
			Menu_StartScreen.The.LostFocus();
		
		base.Activate();
		mInfo.hidden = false;
		mOKButton.hidden = false;
	}
	
	public override void Deactivate()
	{
		if(Menu_StartScreen.The)
			Menu_StartScreen.The.GainFocus();
		
		mInfo.hidden = true;
		mOKButton.hidden = true;
		
		// As in Gui_Restart, Pause(false) is called on close only when a game exists with non-zero
		// game time.
		if(Game.The && Game.The.mGameTime != 0)
			Game.The.Pause(false);
		
		base.Deactivate();
	}
}
