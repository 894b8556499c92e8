/*
 * Fades a shockwave's material by lowering _MulVal from 1 at 4 per second, and destroys or
 * deactivates the object once its idle animation stops.
 */
using UnityEngine;

[System.Serializable]
public class BoomShockwave : MonoBehaviour
{
	public Renderer mRenderer;
	
	public float mAlpha;
	
	public bool mDestroyWhenOver;
	
	public BoomShockwave ()
	{
	}
	
	public virtual void  Start ()
	{
	}
	
	public virtual void  Update ()
	{
		if (!gameObject.animation ["idle"].enabled) {
			if (mDestroyWhenOver)
				Destroy (gameObject);
			else
				gameObject.SetActiveRecursively (false);
		}
		
		mRenderer.material.SetFloat ("_MulVal", mAlpha);
		mAlpha -= 4 * Time.deltaTime;
	}
	
	public virtual void  OnEnable ()
	{
		mAlpha = 1;
		gameObject.animation ["idle"].speed = 2.5f;
	}
}
