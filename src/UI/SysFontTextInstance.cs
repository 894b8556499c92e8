// The game's own system-font text: used instead of the bitmap font when Txt.SysFontUse(); drawn with a toolkit's material.
using UnityEngine;

public class SysFontTextInstance : TextBase {
	//-----------------------------------------------------------------
	public SysFontTextInstance(bool aHeadline, Material aMaterial, string aText, float aX, float aY, float aScale, int aDepth, Color aColor, UITextAlignMode aAlign, UITextVerticalAlignMode aVAlign, bool aFlag)
		: base(FindToolkit(aMaterial), aText, aX, aY, aScale, aDepth, aColor, aAlign, aVAlign) {
	}

	//-----------------------------------------------------------------
	static UISpriteManager FindToolkit(Material aMaterial) {
		// Picks the toolkit whose material matches the bitmap font's. A null or unmatched material
		// falls back to UI.firstToolkit.
		if (aMaterial != null) {
			// Searches every UIToolkit in the scene on each creation.
			foreach (Object o in Object.FindObjectsOfType(typeof(UIToolkit))) {
				UIToolkit kit = (UIToolkit)o;
				if (kit.material == aMaterial) return kit;
			}
		}
		return UI.firstToolkit;
	}
}
