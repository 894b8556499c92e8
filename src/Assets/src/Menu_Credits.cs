/*
 * Shows a scrolling credits screen: a message, a signature and two side-by-side columns of names
 * and titles that move together. They are framed by gradient strips, a title, a separator, and
 * Back and mail buttons. Awake publishes the instance through The. Start builds every element from
 * Menu_StartScreen's fonts and ends hidden, so Menu_StartScreen.The must already be set. Show
 * toggles visibility and the menu background, MoveY moves the message and re-stacks the other
 * texts under it, and Update applies drag scrolling, inertia and a spring-back within mMinScrollY
 * and mMaxScrollY.
 */
using UnityEngine;
using Time = UnityEngine.Time;
using Mathf = UnityEngine.Mathf;
using Screen = UnityEngine.Screen;
using System;

[System.Serializable]
public class Menu_Credits : MonoBehaviour
{
	[System.NonSerialized]
	public static Menu_Credits The;

	public UITextButton mExitButton;
	public UITextButton mMailButton;
	public UIToolkit mToolkit;
	public UIToolkit mGradientToolkit;
	public TextBase mCreditsText;
	public UISprite mSeparator;

	public UIText mFont;
	public UIText mButtonFont;
	public Vector2 mCenter;

	public float mGainFocusTime;
	public TextBase mMessage;
	public TextBase mSign;
	public TextBase mList;
	public TextBase mInfo;
	public UISprite mLeftGradient;
	public UISprite mRightGradient;
	public float mScrollSpeed = 0;
	/// <summary>
	/// Starting y of the message, a sixth of the screen width; it is negated when system fonts are
	/// used.
	/// </summary>
	public float mMessageY;
	/// <summary>
	/// Text sizes already multiplied by their scale, used both to stack the texts and to bound
	/// scrolling.
	/// </summary>
	public Vector3 mMessageSize;
	public Vector3 mSignSize;
	public Vector3 mNamesSize;
	/// <summary>
	/// Scroll bounds for mMessage.position.y, set at the end of Start.
	/// </summary>
	public float mMinScrollY;
	public float mMaxScrollY;

	public virtual void Awake()
	{
		Menu_Credits.The = this;
	}

	public virtual void Start()
	{
		mFont = Menu_StartScreen.The.mFont;
		mButtonFont = Menu_StartScreen.The.mButtonFont;
		mCenter.x = Screen.width / 2;
		mCenter.y = Screen.height / 2;
		mMessageY = Screen.width / 6;
	    float s = 0.63f;
		float hs = 0.65f;
	    // Narrow screens shrink all four text blocks to scale 0.5.
	    if (Gui_Frame.IsNarrow())
	    {
		s = hs = 0.5f;
	    }
		mLeftGradient = mGradientToolkit.addSprite("map_gradient_left.png",0,0);
		mRightGradient = mGradientToolkit.addSprite("map_gradient_right.png",0,0);
		mLeftGradient.centerize();
		mRightGradient.centerize();
		mMessage = UI.CreateText(mFont,UI.gFontColor,string.Empty,mCenter.x - UI.getW(420), mMessageY, s);
		mMessage.setAlignMode(UITextAlignMode.left, UITextVerticalAlignMode.top);
		mMessage.clear();
		mMessage.text = Txt.Get(TextID.CREDITS_MSG);
		// getSize is multiplied by s here, so the stacking offsets below are in on-screen units.
		mMessageSize = (Vector3)(mMessage.getSize() * s);
		mSign = UI.CreateText(mFont,UI.gFontColor,string.Empty,mCenter.x + UI.getW(200), mMessageY + mMessageSize.y + UI.getH(60), s);
		mSign.setAlignMode(UITextAlignMode.left, UITextVerticalAlignMode.top);
		mSign.clear();
		mSign.text = Txt.Get(TextID.CREDITS_SINCERELY);
		mSignSize = (Vector3)(mSign.getSize() * s);
		mList = UI.CreateText(mFont,UI.gFontColor,string.Empty,mCenter.x - UI.getW(420), mMessageY + mMessageSize.y + mSignSize.y + UI.getH(60) + UI.getH(60), hs);
		mList.setAlignMode(UITextAlignMode.left, UITextVerticalAlignMode.top);
		mList.clear();
		mList.text = Txt.Get(TextID.CREDITS_NAMES);
		// mInfo sits at screen centre at the same height as mList, forming a second column beside
		// it.
		mInfo = UI.CreateText(mFont,UI.gFontColor,string.Empty,mCenter.x + UI.getRelative(0), mMessageY + mMessageSize.y + mSignSize.y + UI.getH(60) + UI.getH(60), hs);
		mInfo.setAlignMode(UITextAlignMode.left, UITextVerticalAlignMode.top);
		mInfo.clear();
		mInfo.text = Txt.Get(TextID.CREDITS_TITLES);
		mNamesSize = (Vector3)(mList.getSize() * hs);
		mGainFocusTime = 0;
		float hMulti = 2f;
		float vMulti = 2f;
		// HD screens stretch the gradients further, most of all vertically (4 instead of 2).
		if(UI.isHD())
		{
			hMulti = 2.2f;
			vMulti = 4f;
		}
		Vector3 scale = mLeftGradient.localScale;
		scale.x = mLeftGradient.localScale.x * hMulti;
		mLeftGradient.localScale = scale;
		scale = mLeftGradient.localScale;
		scale.y = mLeftGradient.localScale.y * vMulti;
		mLeftGradient.localScale = scale;
		scale = mRightGradient.localScale;
		scale.x = mRightGradient.localScale.x * hMulti;
		mRightGradient.localScale = scale;
		scale = mRightGradient.localScale;
		scale.y = mRightGradient.localScale.y * vMulti;
		mRightGradient.localScale = scale;
	// Both gradients are turned 90 degrees and centred horizontally. The right one is placed near
	// the top edge and the left one near the bottom, each offset by half the sprite width.
	Vector3 angles = mRightGradient.eulerAngles;
	angles.z = 90;
	mRightGradient.eulerAngles = angles;
	Vector3 pos = mRightGradient.position;
	pos.x = Screen.width / 2;
	mRightGradient.position = pos;
	pos = mRightGradient.position;
	pos.y = UI.getRelative(-64) - UI.getRelative(mRightGradient.width/2);
	mRightGradient.position = pos;

	angles = mLeftGradient.eulerAngles;
	angles.z = 90;
	mLeftGradient.eulerAngles = angles;
	pos = mLeftGradient.position;
	pos.x = Screen.width / 2;
	mLeftGradient.position = pos;
	pos = mLeftGradient.position;
	pos.y = -Screen.height + UI.getRelative(64) + UI.getRelative(mLeftGradient.width/2); 
	mLeftGradient.position = pos;
		mCreditsText = UI.CreateText(true,Menu_StartScreen.The.mFrameFont,UI.gFontColor, string.Empty,mCenter.x,UI.getH(90),1,-4);
		mCreditsText.setAlignMode(UITextAlignMode.center, UITextVerticalAlignMode.center);
		mCreditsText.clear();
		mCreditsText.text = Txt.Get(TextID.CREDITS);
		mSeparator = mGradientToolkit.addSprite("separator.png",0,0);
		mSeparator.centerize();
		pos = mSeparator.position;
		pos.x = mCenter.x;
		mSeparator.position = pos;
		pos = mSeparator.position;
		pos.y = UI.getH(-120);
		mSeparator.position = pos;
		pos = mSeparator.position;
		pos.z = -4;
		mSeparator.position = pos;
		mSeparator.hidden = false;
		mExitButton = UITextButton.create(mButtonFont,mToolkit,Txt.Get(TextID.BUTTON_BACK),0,0);
		mExitButton.centerize();
		pos = mExitButton.position;
		pos.x = mCenter.x;
		mExitButton.position = pos;
		pos = mExitButton.position;
		pos.y = -Screen.height + UI.getH(80);
		mExitButton.position = pos;
		pos = mExitButton.position;
		pos.z = -4;
		mExitButton.position = pos;
		mExitButton.onTouchUpInside += sender => onExitButton();
		mMailButton = UITextButton.create(mButtonFont,mToolkit,Txt.Get(TextID.CREDITS_MAIL),0,0);
		mMailButton.centerize();
		pos = mMailButton.position;
		pos.x = mCenter.x - UI.getW(300);
		mMailButton.position = pos;
		pos = mMailButton.position;
		pos.y = -Screen.height + UI.getH(80);
		mMailButton.position = pos;
		pos = mMailButton.position;
		pos.z = -4;
		mMailButton.position = pos;
		mMailButton.onTouchUpInside += sender => onMailButton();
		// Everything starts hidden; the screen is opened through Show(true).
		Show(false);
		// With system fonts, positions run in the negative direction, so both bounds are mirrored,
		// matching the f = -1 in MoveY.
		if (Txt.SysFontUse())
		{
		    mMaxScrollY = -mMessageY + mMessageSize.y + mSignSize.y + mNamesSize.y;
		    mMinScrollY = -mMessageY;
		}
		else
		{
		    mMaxScrollY = mMessageY + mMessageSize.y + mSignSize.y + mNamesSize.y;
		    mMinScrollY = mMessageY;
		}
	}

	//-----------------------------

	public virtual void Show(bool aShow)
	{
		// Opening resets the message to its start height and re-lays out the other texts through
		// MoveY(0).
		if(aShow == true)
		{
			this.enabled = true;
		    if (Txt.SysFontUse())
		    {
			Vector3 pos = mMessage.position;
			pos.y = -mMessageY;
			mMessage.position = pos;
		    }
		    else
		    {
			Vector3 pos = mMessage.position;
			pos.y = mMessageY;
			mMessage.position = pos;
		    }
			MoveY(0);
		}
		else
		{
			this.enabled = false;
		}
		mExitButton.hidden = !aShow;
		mMailButton.hidden = !aShow;
		mCreditsText.hidden = !aShow;
		mSeparator.hidden = !aShow;
		mLeftGradient.hidden = !aShow;
		mRightGradient.hidden = !aShow;
		mMessage.hidden = !aShow;
		mSign.hidden = !aShow;
		mList.hidden = !aShow;
		mInfo.hidden = !aShow;
		if (aShow)
		    Gui_MenuBG.The.Activate();
		else
		    Gui_MenuBG.The.Deactivate();
	}

	//-----------------------------

	public virtual void MoveY(float aY)
	{
		Vector3 pos = mMessage.position;
		// aY is a per-frame amount at 60 fps; multiplying by Time.deltaTime * 60 keeps scroll
		// speed independent of frame rate.
		pos.y += aY * Time.deltaTime * 60;
		mMessage.position = pos;
		float f = 1;
		if (Txt.SysFontUse())
			f = -1;
		pos = mSign.position;
		// Sign, list and info are placed from the message's position on every call, so moving the
		// message scrolls them all; f flips the direction for system fonts.
		pos.y = mMessage.position.y + f * (mMessageSize.y + UI.getH(60));
		mSign.position = pos;
		pos = mList.position;
		pos.y = mMessage.position.y + f * (mMessageSize.y + mSignSize.y + UI.getH(60) + UI.getH(60));
		mList.position = pos;
		pos = mInfo.position;
		pos.y = mMessage.position.y + f * (mMessageSize.y + mSignSize.y + UI.getH(60) + UI.getH(60));
		mInfo.position = pos;
	}

	//-----------------------------

	public virtual void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)
			&& this.enabled)
		{
			onExitButton();
		}
		// After GainFocus, touch input on the toolkit comes back only once 0.1 s has passed.
		if(mGainFocusTime > 0)
		{
			mGainFocusTime -= Time.deltaTime;
			if(mGainFocusTime <= 0)
			{
				mGainFocusTime = 0;
				mToolkit.checkTouchInput = true;
			}
		}
		
		// listen for input
		bool isInputEnabled = !Common.IsPossibleSelection();
		float speedOverride = 0;
		if (isInputEnabled)
		{
			// Outside the bounds, inertia stops and the text springs back at 20 times the
			// overshoot; e.g. 10 px over at 60 fps gives MoveY(200/60 ≈ 3.3), which moves it 3.3
			// px this frame.
			if (mMessage.position.y < mMinScrollY)
			{
			    mScrollSpeed = 0;
			    speedOverride = Mathf.Abs(mMessage.position.y - mMinScrollY);
			    speedOverride *= 20;
				MoveY(speedOverride * Time.deltaTime);
			}
			if (mMessage.position.y > mMaxScrollY)
			{
			    mScrollSpeed = 0;
			    speedOverride = Mathf.Abs (mMessage.position.y - mMaxScrollY);
			    speedOverride *= 20;
				MoveY(-speedOverride * Time.deltaTime);
			}
			// Within 2 px of the top bound, inertia is cancelled.
			if (Mathf.Abs(mMessage.position.y - mMinScrollY) < 2)
			mScrollSpeed = 0;
		}
		// Drag and inertia run only when no spring-back happened this frame.
		if (speedOverride == 0)
		{
			Vector2 point = Common.GetTouchPos(0);
			float p = Screen.height / 5f;
			// Only touches in the middle three fifths of the screen height scroll; e.g. height
			// 1080 gives p 216, so y at or below 216 or at or above 864 returns early, which also
			// skips inertia.
			if (point.y <= p || point.y >= p * 4)
			return;
			Vector2 delta = Common.GetInputDelta(0);
			if (Mathf.Abs(delta.y) > 2)
			{
				// A drag moves the text directly, and its delta becomes the inertia speed.
				MoveY(delta.y);
				mScrollSpeed = delta.y;
			}
			else
			{
				// Without a drag, the last speed is eased towards 0 through Common.Approach and
				// keeps moving the text.
				mScrollSpeed = Common.Approach(mScrollSpeed,0,25);
				MoveY(mScrollSpeed);
			}
		}
	}

	//-----------------------------

	public virtual void onExitButton()
	{
		// Back, by button or Escape, hides the credits and opens the options menu.
		Show(false);
		Menu_Options.The.Show(true);
	}

	//-----------------------------

	public virtual void onMailButton()
	{
		Debug.Log("send email");
		// Opens the device's mail handler through a mailto link with a fixed recipient and
		// subject.
		Application.OpenURL("mailto:publishing@publisher.example?subject=[Android]Publishing%20Inquiry%20from%20SmashSpin%20Rage");
	}

	//-----------------------------

	public virtual void OnDestroy()
	{
	}

	public virtual void LostFocus()
	{
		// Touch input stops at once on losing focus; GainFocus restores it after the delay counted
		// down in Update.
		mToolkit.checkTouchInput = false;
	}

	public virtual void GainFocus()
	{
		mGainFocusTime = 0.1f;
	}

	public virtual void Main()
	{
	}
}
