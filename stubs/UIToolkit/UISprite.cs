// Stand-in for prime31 UIToolkit's UISprite and UISpriteAnimation: an image of a fixed placeholder size (64 px, 128 px in HD) until setSize.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation
{
	public string[] files;
	public int currentFrame;

	/// <summary>
	/// frameTime is ignored and frames never advance by themselves; only setAnimationFrame changes
	/// the frame, unlike the real class, which plays them.
	/// </summary>
	public UISpriteAnimation( float frameTime, string[] files )
	{
		this.files = files;
	}
}

public class UISprite : UIObject
{
	public UIToolkit manager;
	protected float _width;
	protected float _height;
	protected bool gameObjectOriginInCenter;
	internal string _file;
	private List<UISpriteAnimation> _animations;

	internal UISprite( UISpriteManager kit, string file, float xPos, float yPos, int depth ) : base( kit )
	{
		manager = kit as UIToolkit;
		_file = file;
		// A fixed placeholder size replaces the atlas frame size the real UISprite reads for its
		// file.
		_width = _height = UI.spriteSize * UI.hdScale;
		position = new Vector3( xPos, -yPos, depth );
	}

	public float width { get { return _width; } }
	public float height { get { return _height; } }

	public virtual void setSize( float width, float height )
	{
		_width = width;
		_height = height;
	}

	public virtual void centerize()
	{
		if( gameObjectOriginInCenter )
			return;
		var s = localScale;
		var p = position;
		p.x += _width * Mathf.Abs( s.x ) / 2;
		p.y -= _height * Mathf.Abs( s.y ) / 2;
		gameObjectOriginInCenter = true;
		position = p;
	}

	public UISpriteAnimation addSpriteAnimation( float animationFrameTime, params string[] filenames )
	{
		if( _animations == null )
			_animations = new List<UISpriteAnimation>();
		var anim = new UISpriteAnimation( animationFrameTime, filenames );
		_animations.Add( anim );
		return anim;
	}

	public int getAnimationFrame( int animation )
	{
		return _animations[animation].currentFrame;
	}

	public void setAnimationFrame( int animation, int frame )
	{
		var anim = _animations[animation];
		anim.currentFrame = frame;
		_file = anim.files[frame];
	}

	internal virtual float hostDrawnWidth { get { return _width; } }

	internal override Rect hostRect
	{
		get
		{
			var s = localScale;
			float w = hostDrawnWidth * Mathf.Abs( s.x ), h = _height * Mathf.Abs( s.y );
			if( System.Math.Abs( System.Math.Sin( eulerAngles.z * System.Math.PI / 180.0 ) ) > 0.7071 )
			{
				float t = w; w = h; h = t;
			}
			var p = position;
			float x = p.x, y = -p.y;
			if( gameObjectOriginInCenter )
			{
				x -= w / 2;
				y -= h / 2;
			}
			return new Rect( x, y, w, h );
		}
	}

	internal override string hostKind { get { return "sprite"; } }
	internal override string hostLabel { get { return _file; } }
}
