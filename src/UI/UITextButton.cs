// The game's own text button: a UIButton whose caption is a text in the button font, centred on it; it clicks when pressed.
using System;
using UnityEngine;

/// <summary>
/// Keeps mLabel at the button's centre: every override here that moves, resizes, centres or
/// rescales the button calls PlaceLabel after the base change.
/// </summary>
public class UITextButton : UIButton {
	public TextBase mLabel;

	// the sender is the text button itself (Menu_Lang.onLangButton(UITextButton))
	public new event Action<UITextButton> onTouchUpInside;

	//-----------------------------------------------------------------
	public UITextButton(bool aHeadline, bool aFlag, UIText aFont, UIToolkit aToolkit, string aText, float aX, float aY, int aDepth)
		: base(aToolkit, "textbutton", "textbutton", aX, aY, aDepth) {
		// The label starts at 0,0 with a depth one less than the button's; FitToLabel then calls
		// the overridden setSize, which runs PlaceLabel and gives the label its real position.
		mLabel = UI.CreateText(aHeadline, aFont, Color.white, aText, 0, 0, 1.0f, aDepth - 1, UITextAlignMode.Center, UITextVerticalAlignMode.Middle, aFlag);
		mLabel._hostOwner = this;
		// Parenting the label's GameObject to the button's makes it follow the button's transform
		// in Unity.
		mLabel.client.transform.parent = client.transform;
		// Without a UI instance, the touch offsets are left as the base class set them.
		if (UI.instance != null) setTouchOffsets(UI.instance.textButtonTouchOffset);
		FitToLabel();
	}

	public static UITextButton create(UIText aFont, UIToolkit aToolkit, string aText, float aX = 0, float aY = 0, int aDepth = 1, bool aFlag = false) {
		return new UITextButton(false, aFlag, aFont, aToolkit, aText, aX, aY, aDepth);
	}

	public static UITextButton create(bool aHeadline, bool aFlag, UIText aFont, UIToolkit aToolkit, string aText, float aX, float aY, int aDepth) {
		return new UITextButton(aHeadline, aFlag, aFont, aToolkit, aText, aX, aY, aDepth);
	}

	//-----------------------------------------------------------------
	public string text {
		get { return mLabel != null ? mLabel.text : string.Empty; }
		// Clears the old caption before setting the new one, then refits so the button's width
		// follows the new text.
		set {
			mLabel.clear();
			mLabel.text = value;
			FitToLabel();
		}
	}

	// caption plus a glyph of margin on each side, two lines high
	void FitToLabel() {
		Vector2 size = mLabel.getSize() * mLabel.scale;
		// Only the width depends on the caption, and the height is always two glyphs. For example,
		// a label 100 wide at scale 1, with glyphs 16 by 24 and hdScale 1, gives a button 132 by
		// 48.
		setSize(size.x + 2 * UI.glyphWidth * UI.hdScale, 2 * UI.glyphHeight * UI.hdScale);
	}

	void PlaceLabel() {
		// An override reached while mLabel is still unassigned returns here and places nothing.
		if (mLabel == null) return;
		Rect r = hostRect;
		// hostRect is y-down screen space and positions are y-up, so the centre's y is negated; z
		// is one below the button's.
		mLabel.position = new Vector3(r.x + r.width / 2, -(r.y + r.height / 2), position.z - 1);
	}

	public override void setSize(float aWidth, float aHeight) {
		base.setSize(aWidth, aHeight);
		PlaceLabel();
	}

	public override void centerize() {
		base.centerize();
		PlaceLabel();
	}

	public override Vector3 position {
		get { return base.position; }
		set {
			base.position = value;
			PlaceLabel();
		}
	}

	public override Vector3 localScale {
		get { return base.localScale; }
		set {
			base.localScale = value;
			if (mLabel != null) mLabel.localScale = value;
			PlaceLabel();
		}
	}

	public override bool hidden {
		get { return base.hidden; }
		set {
			base.hidden = value;
			if (mLabel != null) mLabel.hidden = value;
		}
	}

	public override Color color {
		get { return base.color; }
		set {
			base.color = value;
			// Only the alpha is passed on, so the label keeps its own RGB.
			if (mLabel != null) mLabel.setAlpha(value.a);
		}
	}

	public void setAlpha(float aAlpha) {
		Color c = color;
		c.a = aAlpha;
		color = c;
	}

	//-----------------------------------------------------------------
	protected override void raiseTouchUpInside() {
		// Order: the click sound, then the base event, then this class's event with the button as
		// sender. Because the event is declared with new, subscribers reached through a UIButton
		// reference get the base event instead.
		if (UI.instance != null) UI.instance.playButtonSound();
		base.raiseTouchUpInside();
		if (onTouchUpInside != null) onTouchUpInside(this);
	}

	/// <summary>
	/// The caption is what UIScreen lists and matches in Press.
	/// </summary>
	internal override string hostLabel {
		get { return text; }
	}

	internal override void hostRemove() {
		// The label is removed before the button.
		if (mLabel != null) mLabel.hostRemove();
		base.hostRemove();
	}
}
