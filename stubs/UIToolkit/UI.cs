// Stand-in for prime31 UIToolkit's UI: the library's half of the class (instance, firstToolkit, playSound); the game's half is src/UI/UI.cs.
using UnityEngine;

public partial class UI : MonoBehaviour
{
	public static UI instance;
	private static UIToolkit _firstToolkit;
	private AudioSource _audioSource;

	internal const float spriteSize = 64f;
	internal const float glyphWidth = 16f;
	internal const float glyphHeight = 24f;

	internal static float hdScale { get { return isHD() ? 2f : 1f; } }

	public static UIToolkit firstToolkit
	{
		get
		{
			if( _firstToolkit == null )
			{
				var kits = Object.FindObjectsOfType( typeof( UIToolkit ) );
				_firstToolkit = kits.Length > 0 ? (UIToolkit)kits[0] : null;
			}
			return _firstToolkit;
		}
		set { _firstToolkit = value; }
	}

	partial void onAwake();

	protected virtual void Awake()
	{
		instance = this;
		onAwake();
	}

	protected AudioSource audioSource
	{
		get
		{
			if( _audioSource == null )
			{
				_audioSource = (AudioSource)gameObject.GetComponent( typeof( AudioSource ) );
				if( _audioSource == null )
					_audioSource = (AudioSource)gameObject.AddComponent( typeof( AudioSource ) );
			}
			return _audioSource;
		}
	}

	public void playSound( AudioClip clip )
	{
		if( clip == null )
			return;
		var source = audioSource;
		source.clip = clip;
		source.Play();
	}
}
