/*
 * Holds a story index and two lists, Vector2 text times and story strings. Both lists are created
 * in the constructor, so they are never null at construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StorySlideShowText : MonoBehaviour
{
	public int mStoryIndex;

	public List<Vector2> mTextTimes;

	public List<string> mStoryTexts;

	public StorySlideShowText()
	{
		mTextTimes = new List<Vector2>();
		mStoryTexts = new List<string>();
	}

	public virtual void Start()
	{
	}

	public virtual void Main()
	{
	}
}
