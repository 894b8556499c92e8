// The game's half of UI: the 1024x768 design space, fonts' colours, text creation, the UI camera and the button click.
using UnityEngine;

[System.Serializable]
public partial class UI : MonoBehaviour {
	[System.NonSerialized]	public static Color gFontColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	[System.NonSerialized]	public static Color gStoryFontColor = new Color(0.95f, 0.9f, 0.8f, 1.0f);
	[System.NonSerialized]	public static Color gBrightFontColor = new Color(1.0f, 1.0f, 0.85f, 1.0f);
	/// <summary>
	/// Set in onAwake from the stored language.
	/// </summary>
	[System.NonSerialized]	public static Language gLanguage;

	public int textButtonTouchOffset = 20;
	bool mCameraEnabled = true;

	partial void onAwake() {
		// The modulo keeps a stored int within the eleven Language values for non-negative inputs,
		// e.g. 13 gives 2 (ITA).
		gLanguage = (Language)(Txt.GetLanguage() % 11);
	}

	//-----------------------------------------------------------------
	// design space 1024x768, scaled to the screen
	public static float getW(float aX) {
		// Scales from the 1024-wide design space, e.g. on a 2048-pixel screen getW(512) = 1024.
		return aX * Screen.width / 1024.0f;
	}

	public static float getH(float aY) {
		return aY * Screen.height / 768.0f;
	}

	public static float getRelative(float aValue) {
		// Uses the smaller ratio so a design length fits both axes, e.g. 1920x1080 gives
		// min(1.875, 1.40625) = 1.40625.
		return aValue * System.Math.Min(Screen.width / 1024.0f, Screen.height / 768.0f);
	}

	public static bool isHD() {
		// HD when the shorter screen side is at least twice the 768 design height.
		return System.Math.Min(Screen.width, Screen.height) >= 1536;
	}

	//-----------------------------------------------------------------
	public static TextBase CreateText(UIText aFont, Color aColor, string aText, float aX, float aY, float aScale, int aDepth, bool aFlag) {
		// This overload fixes Left/Top alignment and passes aHeadline as false.
		return CreateText(false, aFont, aColor, aText, aX, aY, aScale, aDepth, UITextAlignMode.Left, UITextVerticalAlignMode.Top, aFlag);
	}

	public static TextBase CreateText(UIText aFont, Color aColor, string aText, float aX, float aY, float aScale, int aDepth = 0, UITextAlignMode aAlign = UITextAlignMode.Left, UITextVerticalAlignMode aVAlign = UITextVerticalAlignMode.Top, bool aFlag = false) {
		return CreateText(false, aFont, aColor, aText, aX, aY, aScale, aDepth, aAlign, aVAlign, aFlag);
	}

	// aHeadline: titles; y is positive downwards like UIText.addTextInstance
	public static TextBase CreateText(bool aHeadline, UIText aFont, Color aColor, string aText, float aX, float aY, float aScale, int aDepth, UITextAlignMode aAlign = UITextAlignMode.Left, UITextVerticalAlignMode aVAlign = UITextVerticalAlignMode.Top, bool aFlag = false) {
		// The font choice is made on each call, so texts created after a language change use that
		// language's font.
		if (Txt.SysFontUse()) {
			// The bitmap font's material is passed so SysFontTextInstance can draw with the
			// toolkit that owns it; the constructor shown does not use aHeadline or aFlag.
			return new SysFontTextInstance(aHeadline, aFont.manager.material, aText, aX, aY, aScale, aDepth, aColor, aAlign, aVAlign, aFlag);
		}
		// The bitmap path does not use aHeadline or aFlag.
		return aFont.addTextInstance(aText, aX, aY, aScale, aDepth, aColor, aAlign, aVAlign);
	}

	//-----------------------------------------------------------------
	public bool isAudioSilent() {
		// Silent means nothing is playing on this object's audioSource.
		return !audioSource.isPlaying;
	}

	public bool isCameraEnabled() {
		return mCameraEnabled;
	}

	// shows or hides every toolkit at once (the UI camera); the elements keep their own hidden state
	public void Show(bool aShow) {
		// Only the flag is stored here; elements keep their own hidden state.
		mCameraEnabled = aShow;
	}

	public void playButtonSound() {
		// The clip is loaded from Resources by name on every call.
		playSound((AudioClip)Resources.Load("menubutton", typeof(AudioClip)));
	}
}
