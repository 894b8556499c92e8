// The game's own text base: what UITextInstance and SysFontTextInstance share; glyphs have a fixed width.
using UnityEngine;

public abstract class TextBase : UIObject {
	/// <summary>
	/// Never null: the constructor and the text setter both turn null into an empty string.
	/// </summary>
	protected string mText = string.Empty;
	protected float mScale = 1.0f;
	protected UITextAlignMode mAlignMode;
	protected UITextVerticalAlignMode mVerticalAlignMode;

	//-----------------------------------------------------------------
	protected TextBase(UISpriteManager aKit, string aText, float aX, float aY, float aScale, int aDepth, Color aColor, UITextAlignMode aAlign, UITextVerticalAlignMode aVAlign) : base(aKit) {
		mText = aText ?? string.Empty;
		mScale = aScale;
		mAlignMode = aAlign;
		mVerticalAlignMode = aVAlign;
		color = aColor;
		// Callers give y positive downwards; it is stored negated, and hostRect negates it back.
		// The depth goes into z.
		_clientTransform.position = new Vector3(aX, -aY, aDepth);
	}

	public virtual string text {
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}

	public virtual float scale {
		get { return mScale; }
		set { mScale = value; }
	}

	public virtual UITextAlignMode alignMode {
		get { return mAlignMode; }
		set { mAlignMode = value; }
	}

	public virtual UITextVerticalAlignMode verticalAlignMode {
		get { return mVerticalAlignMode; }
		set { mVerticalAlignMode = value; }
	}

	public virtual void clear() {
		mText = string.Empty;
	}

	public virtual void setAlignMode(UITextAlignMode aAlign, UITextVerticalAlignMode aVAlign) {
		mAlignMode = aAlign;
		mVerticalAlignMode = aVAlign;
	}

	/// <summary>
	/// Only alpha changes; the colour's RGB stays as it was.
	/// </summary>
	public virtual void setAlpha(float aAlpha) {
		Color c = color;
		c.a = aAlpha;
		color = c;
	}

	//-----------------------------------------------------------------
	// pixel size of the text at scale 1
	public virtual Vector2 getSize() {
		// An empty text has zero size without splitting.
		if (mText.Length == 0) return new Vector2(0, 0);
		// Removing \r first keeps CRLF text from counting an extra glyph per line.
		string[] lines = mText.Replace("\r", string.Empty).Split('\n');
		int longest = 0;
		foreach (string line in lines) {
			if (line.Length > longest) longest = line.Length;
		}
		// Each glyph has a fixed width, so "AB\nCDEF" is 4 glyphs wide and 2 lines high, times
		// glyphWidth/glyphHeight and hdScale.
		return new Vector2(longest * UI.glyphWidth * UI.hdScale, lines.Length * UI.glyphHeight * UI.hdScale);
	}

	internal override Rect hostRect {
		get {
			Vector2 size = getSize();
			Vector3 s = localScale;
			// Abs of the local scale keeps the rect size positive for a mirrored object.
			float w = size.x * mScale * Mathf.Abs(s.x);
			float h = size.y * mScale * Mathf.Abs(s.y);
			Vector3 p = _clientTransform.position;
			float x = p.x;
			float y = -p.y;
			// The rect starts left of the anchor by the alignment, e.g. Center with w = 100 at x =
			// 300 starts at 250.
			if (mAlignMode == UITextAlignMode.Center) x -= w / 2;
			else if (mAlignMode == UITextAlignMode.Right) x -= w;
			// Coord2D is centred vertically like Middle.
			if (mVerticalAlignMode == UITextVerticalAlignMode.Middle || mVerticalAlignMode == UITextVerticalAlignMode.Coord2D) y -= h / 2;
			else if (mVerticalAlignMode == UITextVerticalAlignMode.Bottom) y -= h;
			return new Rect(x, y, w, h);
		}
	}

	internal override string hostKind {
		// Reports "text" only when _hostOwner is null; otherwise null.
		get { return _hostOwner == null ? "text" : null; }
	}

	internal override string hostLabel {
		get { return mText; }
	}
}
