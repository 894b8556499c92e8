// Stand-in for prime31 UIToolkit's UIProgressBar: a bar sprite holding a value in 0..1; with resizeTextureOnChange its drawn width follows the value.
using UnityEngine;

public class UIProgressBar : UISprite
{
	public bool resizeTextureOnChange;
	private float _value;

	internal UIProgressBar( UISpriteManager kit, string file, float xPos, float yPos, int depth ) : base( kit, file, xPos, yPos, depth ) {}

	public static UIProgressBar create( UIToolkit manager, string bar, int xPos, int yPos, int depth )
	{
		return new UIProgressBar( manager, bar, xPos, yPos, depth );
	}

	public float getValue()
	{
		return _value;
	}

	public void setValue( float value )
	{
		_value = Mathf.Clamp01( value );
	}

	internal override string hostKind { get { return "progress"; } }

	internal override float hostDrawnWidth { get { return resizeTextureOnChange ? _width * _value : _width; } }

	internal override string hostLabel { get { return _file + " " + _value.ToString( "0.00", System.Globalization.CultureInfo.InvariantCulture ); } }
}
