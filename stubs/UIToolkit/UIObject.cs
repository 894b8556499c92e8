// Stand-in for prime31 UIToolkit's UIObject: an element whose client GameObject's transform holds its position, scale and rotation.
using UnityEngine;

public class UIObject
{
	protected GameObject _client;
	protected Transform _clientTransform;
	protected Color _color = Color.white;
	protected bool _hidden;
	internal UISpriteManager _kit;
	internal UIObject _hostOwner;

	internal UIObject( UISpriteManager kit )
	{
		_client = new GameObject( GetType().Name );
		_clientTransform = _client.transform;
		_kit = kit;
		if( kit != null )
		{
			_clientTransform.parent = kit.transform;
			kit._elements.Add( this );
		}
	}

	public GameObject client { get { return _client; } }

	public virtual Vector3 position
	{
		get { return _clientTransform.position; }
		set { _clientTransform.position = value; }
	}

	public virtual Vector3 localScale
	{
		get { return _clientTransform.localScale; }
		set { _clientTransform.localScale = value; }
	}

	public virtual Vector3 eulerAngles
	{
		get { return _clientTransform.eulerAngles; }
		set { _clientTransform.eulerAngles = value; }
	}

	public virtual Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public virtual bool hidden
	{
		get { return _hidden; }
		set { _hidden = value; }
	}

	internal bool hostAlive { get { return _client != null && _kit != null; } }

	// drawn area in UIToolkit screen space: origin top-left, y down, pixels
	internal virtual Rect hostRect { get { var p = position; return new Rect( p.x, -p.y, 0, 0 ); } }

	// "text", "button", "sprite" or null when the element is listed through its owner
	internal virtual string hostKind { get { return null; } }

	internal virtual string hostLabel { get { return string.Empty; } }

	internal virtual void hostRemove()
	{
		if( _kit != null )
			_kit._elements.Remove( this );
		if( _client != null )
			Object.Destroy( _client );
	}
}
