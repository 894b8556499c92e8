// Stand-in for prime31 UIToolkit's UITouchableSprite and UIButton: sprites the owning UIToolkit hit-tests against the touches each frame.
using System;
using UnityEngine;

public abstract class UITouchableSprite : UISprite
{
	protected bool _highlighted;
	protected int _touchOffset;

	internal UITouchableSprite( UISpriteManager kit, string file, float xPos, float yPos, int depth ) : base( kit, file, xPos, yPos, depth ) {}

	public virtual bool highlighted
	{
		get { return _highlighted; }
		set { _highlighted = value; }
	}

	public bool disabled { get; set; }
	public bool inactive { get; set; }

	public void setTouchOffsets( int offset )
	{
		_touchOffset = offset;
	}

	internal bool hostTouchable { get { return hostAlive && !hidden && !disabled && !inactive; } }

	internal Rect hostTouchRect
	{
		get
		{
			var r = hostRect;
			return new Rect( r.x - _touchOffset, r.y - _touchOffset, r.width + 2 * _touchOffset, r.height + 2 * _touchOffset );
		}
	}

	internal bool hitTest( Vector2 point )
	{
		if( !hostTouchable )
			return false;
		var r = hostTouchRect;
		return point.x >= r.x && point.x <= r.x + r.width && point.y >= r.y && point.y <= r.y + r.height;
	}

	internal virtual void onTouchBegan() { highlighted = true; }
	internal virtual void onTouchMoved( bool inside ) { highlighted = inside; }
	internal virtual void onTouchEnded( bool inside ) { highlighted = false; }
}

public class UIButton : UITouchableSprite
{
	public event Action<UIButton> onTouchDown;
	public event Action<UIButton> onTouchUpInside;

	/// <summary>
	/// highlightedFile is dropped, so highlighting never changes the drawn image as it does in the
	/// real UIButton.
	/// </summary>
	internal UIButton( UISpriteManager kit, string file, string highlightedFile, float xPos, float yPos, int depth ) : base( kit, file, xPos, yPos, depth )
	{
	}

	public static UIButton create( UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos )
	{
		return create( manager, filename, highlightedFilename, xPos, yPos, 1 );
	}

	public static UIButton create( UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth )
	{
		return new UIButton( manager, filename, highlightedFilename, xPos, yPos, depth );
	}

	internal override void onTouchBegan()
	{
		base.onTouchBegan();
		if( onTouchDown != null )
			onTouchDown( this );
	}

	internal override void onTouchEnded( bool inside )
	{
		base.onTouchEnded( inside );
		if( inside )
			raiseTouchUpInside();
	}

	protected virtual void raiseTouchUpInside()
	{
		if( onTouchUpInside != null )
			onTouchUpInside( this );
	}

	internal override string hostKind { get { return "button"; } }
}
