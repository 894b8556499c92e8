// The game's own one-image button: a UIButton drawn with the same file whether highlighted or not.
using UnityEngine;

public class UISimpleButton : UIButton {
	//-----------------------------------------------------------------
	public UISimpleButton(UIToolkit aToolkit, string aFile, int aX, int aY, int aDepth)
		: base(aToolkit, aFile, aFile, aX, aY, aDepth) {
	}

	public static UISimpleButton create(UIToolkit aToolkit, string aFile, int aX = 0, int aY = 0, int aDepth = 1) {
		return new UISimpleButton(aToolkit, aFile, aX, aY, aDepth);
	}
}
