using UnityEngine;

[System.Serializable]
public class MenuMusicPlayer : MonoBehaviour
{
	virtual public void Main()
	{
	}
	
	// Use this for initialization
	virtual public void Start ()
	{
		
	}
	
	// Update is called once per frame
	virtual public void  Update ()
	{
		// Plays menu music once loading ends, then disables itself.
		if(!Application.isLoadingLevel)
		{
			Audio.PlayMenuMusic();
			this.enabled = false;		
		}
	}
}
