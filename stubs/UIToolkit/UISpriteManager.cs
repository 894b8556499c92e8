// Stand-in for prime31 UIToolkit's UISpriteManager and UIToolkit: own their elements; a UIToolkit hit-tests the touches (or the mouse) each frame.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteManager : MonoBehaviour
{
	public Material material = newMaterial();
	internal List<UIObject> _elements = new List<UIObject>();

	private static Material newMaterial()
	{
		var m = new Material();
		m.color = Color.white;
		return m;
	}

	public UISprite addSprite( string name )
	{
		return addSprite( name, 0, 0, 1 );
	}

	public UISprite addSprite( string name, int xPos, int yPos )
	{
		return addSprite( name, xPos, yPos, 1 );
	}

	public UISprite addSprite( string name, int xPos, int yPos, int depth )
	{
		return new UISprite( this, name, xPos, yPos, depth );
	}

	public UISprite addSprite( string name, float xPos, float yPos )
	{
		return addSprite( name, xPos, yPos, 1 );
	}

	public UISprite addSprite( string name, float xPos, float yPos, int depth )
	{
		return new UISprite( this, name, xPos, yPos, depth );
	}

	internal void hostPrune()
	{
		_elements.RemoveAll( e => e.client == null );
	}
}

public class UIToolkit : UISpriteManager
{
	private bool _checkTouchInput = true;
	private string _textureName;
	private readonly Dictionary<int, UITouchableSprite> _touched = new Dictionary<int, UITouchableSprite>();

	public bool checkTouchInput
	{
		get { return _checkTouchInput; }
		set { _checkTouchInput = value; }
	}

	public string textureName
	{
		get { return string.IsNullOrEmpty( _textureName ) ? gameObject.name + ".png" : _textureName; }
		set { _textureName = value; }
	}

	public void setupTexture()
	{
		string file = textureName;
		int dot = file.LastIndexOf( '.' );
		if( dot > 0 )
			file = file.Substring( 0, dot );
		material.mainTexture = (Texture)Resources.Load( file, typeof( Texture2D ) );
	}

	public void removeElement( UISprite sprite )
	{
		if( sprite != null )
			sprite.hostRemove();
	}

	protected virtual void Awake()
	{
		if( UI.firstToolkit == null )
			UI.firstToolkit = this;
	}

	protected virtual void Update()
	{
		hostPrune();
		if( !_checkTouchInput )
		{
			foreach( var t in _touched.Values )
				t.highlighted = false;
			_touched.Clear();
			return;
		}

		if( Input.touchCount > 0 )
		{
			var touches = Input.touches;
			for( int i = 0; i < touches.Length; i++ )
				lookAtTouch( i, touches[i].phase, touches[i].position );
		}
		else
		{
			Vector2 mouse = Input.mousePosition;
			if( Input.GetMouseButtonDown( 0 ) )
				lookAtTouch( 0, TouchPhase.Began, mouse );
			else if( Input.GetMouseButtonUp( 0 ) )
				lookAtTouch( 0, TouchPhase.Ended, mouse );
			else if( Input.GetMouseButton( 0 ) )
				lookAtTouch( 0, TouchPhase.Moved, mouse );
		}
	}

	private void lookAtTouch( int id, TouchPhase phase, Vector2 unityPosition )
	{
		var point = new Vector2( unityPosition.x, Screen.height - unityPosition.y );
		if( phase == TouchPhase.Began )
		{
			var touchable = buttonAt( point );
			_touched.Remove( id );
			if( touchable != null )
			{
				_touched[id] = touchable;
				touchable.onTouchBegan();
			}
			return;
		}

		UITouchableSprite tracked;
		if( !_touched.TryGetValue( id, out tracked ) )
			return;
		if( phase == TouchPhase.Ended || phase == TouchPhase.Canceled )
		{
			_touched.Remove( id );
			tracked.onTouchEnded( phase == TouchPhase.Ended && tracked.hitTest( point ) );
		}
		else
			tracked.onTouchMoved( tracked.hitTest( point ) );
	}

	// topmost: nearest to the camera (smallest z), then the latest added
	internal UITouchableSprite buttonAt( Vector2 point )
	{
		UITouchableSprite best = null;
		float bestZ = 0;
		for( int i = 0; i < _elements.Count; i++ )
		{
			var t = _elements[i] as UITouchableSprite;
			if( t == null || !t.hitTest( point ) )
				continue;
			float z = t.position.z;
			if( best == null || z <= bestZ )
			{
				best = t;
				bestZ = z;
			}
		}
		return best;
	}
}
