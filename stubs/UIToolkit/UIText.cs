// Stand-in for prime31 UIToolkit's UIText, UITextInstance and the alignment enums: a font on a toolkit whose text instances keep text, alignment and size (fixed-width glyphs).
using UnityEngine;

public enum UITextAlignMode
{
	Left,
	Center,
	Right,
	LEFT = Left,
	left = Left,
	LowerLeft = Left,
	CENTER = Center,
	CENTERED = Center,
	center = Center,
	Middle = Center,
	RIGHT = Right
}

public enum UITextVerticalAlignMode
{
	Top,
	Middle,
	Bottom,
	Coord2D,
	top = Top,
	MIDDLE = Middle,
	Center = Middle,
	CENTER = Middle,
	center = Middle
}

public class UIText
{
	private UIToolkit _manager;

	public UIText( UIToolkit manager, string fontFilename, string textureFilename )
	{
		_manager = manager;
	}

	public UIToolkit manager { get { return _manager; } }

	public UITextInstance addTextInstance( string text, float xPos, float yPos, float scale, int depth )
	{
		return addTextInstance( text, xPos, yPos, scale, depth, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Top );
	}

	public UITextInstance addTextInstance( string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode )
	{
		return new UITextInstance( this, text, xPos, yPos, scale, depth, color, alignMode, verticalAlignMode );
	}
}

public class UITextInstance : TextBase
{
	public Color[] colors;

	internal UITextInstance( UIText parentText, string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode )
		: base( parentText.manager, text, xPos, yPos, scale, depth, color, alignMode, verticalAlignMode )
	{
		colors = new Color[] { color };
	}

	// a top-aligned text keeps its position in addTextInstance's space, y down from the screen's top (the credits
	// page scrolls its texts so); the other modes in sprite space, y up, as the sprites they are placed beside
	public override Vector3 position
	{
		get { var p = base.position; if( verticalAlignMode == UITextVerticalAlignMode.Top ) p.y = -p.y; return p; }
		set { if( verticalAlignMode == UITextVerticalAlignMode.Top ) value.y = -value.y; base.position = value; }
	}

	public override Color color
	{
		get { return base.color; }
		set
		{
			base.color = value;
			colors = new Color[] { value };
		}
	}

	public void setColorForAllLetters( Color color )
	{
		this.color = color;
	}
}
