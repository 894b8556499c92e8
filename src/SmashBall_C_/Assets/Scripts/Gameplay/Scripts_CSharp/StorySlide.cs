/*
 * Holds one story slide's settings: start zoom and zoom change, pan direction and start position,
 * fade in and out times, and display time. The defaults are zoom 1, fades of 1.4 and a time of 6;
 * Start and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class StorySlide : MonoBehaviour
{
	public float mStartZoom;

	public float mZoomChange;

	public Vector2 mMoveDir;

	public Vector2 mStartPos;

	public float mFadeInTime;

	public float mFadeOutTime;

	public float mTime;

	public StorySlide()
	{
		mStartZoom = 1f;
		mFadeInTime = 1.4f;
		mFadeOutTime = 1.4f;
		mTime = 6f;
	}

	public virtual void Start()
	{
	}

	public virtual void Main()
	{
	}
}
