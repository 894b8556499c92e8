/*
 * Runs a horizontally swiping banner carousel drawn with GUITextures. Start collects the objects
 * named Banner0 to Banner9, hides them and parks the first one at the centre. mState drives
 * everything: Update waits 2 s in state 10, fades all banners in over 1 s in state 9, and in idle
 * state 0 auto-advances every 5 s. OnGUI handles dragging and tapping, and animates the scroll in
 * states 2 (rightward) and 4 (leftward). Only mBanner is on screen at a time, and ScrollOver ends
 * a scroll by snapping it to mCenterX and returning to state 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Mathf = UnityEngine.Mathf;
using Screen = UnityEngine.Screen;
using KeyCode = UnityEngine.KeyCode;
using Input = UnityEngine.Input;
using Time = UnityEngine.Time;
using System;

[System.Serializable]
public class Menu_BannerCtrl : MonoBehaviour
{
	/// <summary>
	/// State code shared by Update and OnGUI: 10 is the initial wait, 9 the fade-in, 0 idle and
	/// draggable, 2 scrolling right and 4 scrolling left.
	/// </summary>
	public int mState = 0;
	/// <summary>
	/// Seconds spent in the current state; a drag resets it, so the 5 s auto-advance counts from
	/// the last touch.
	/// </summary>
	public float mTimer = 0;
	public float mSpeed;
	public float mStartSpeed;
	public float mMaxSpeed;
	public bool mActualized = false;
	/// <summary>
	/// Pixels the banner may be dragged off centre before the drag turns into a full scroll.
	/// </summary>
	public int mAutoScrollLimit = 350;
	public int mBannerX = 600;
	public int mBannerY = 100;
	public int mCenterX;
	/// <summary>
	/// Index of the banner that should end up centred. It can go negative after leftward scrolls,
	/// so reads go through (Count + index) % Count; e.g. -1 with 4 banners reads index 3.
	/// </summary>
	public int mCenterIndex = 0;
	public List<GUITexture> mBanners = new List<GUITexture>();
	public GUITexture mBanner;
	/// <summary>
	/// Pixels travelled in the current scroll; speed rises until this reaches Screen.width, then
	/// falls.
	/// </summary>
	public int mSummMove;

	public GUIStyle HiddenButtonGuiStyle;

	// Use this for initialization
	public virtual void Start ()
	{
	    // Left edge that centres a banner of width mBannerX; e.g. a 1024 wide screen and a 600
	    // wide banner give 212.
	    mCenterX = Screen.width / 2 - mBannerX / 2;
		GameObject go = null;
		// At least one of Banner0 to Banner9 must exist, since mBanners[0] is read after the loop.
		for (int i = 0;i < 10;++i)
		{
		    go = GameObject.Find("Banner" + i);
			if (go)
			{
			    go.transform.localPosition = new Vector3(0,0,0.1f);
			    Quaternion q = go.transform.localRotation;
			    q.eulerAngles = Vector3.zero;
			    go.transform.localRotation = q;
			    // With zero transform scale, the GUITexture's on-screen rect comes from pixelInset
			    // alone, in pixels.
			    go.transform.localScale = Vector3.zero;
				
				mBanners.Add((GUITexture)go.GetComponent(typeof(GUITexture)));
				Color c = mBanners[mBanners.Count - 1].guiTexture.color;
				c.a = 0;
				mBanners[mBanners.Count - 1].guiTexture.color = c;
				Rect r = mBanners[mBanners.Count - 1].guiTexture.pixelInset;
				r.width = mBannerX;
				mBanners[mBanners.Count - 1].guiTexture.pixelInset = r;
				r = mBanners[mBanners.Count - 1].guiTexture.pixelInset;
				r.height = mBannerY;
				mBanners[mBanners.Count - 1].guiTexture.pixelInset = r;
				r = mBanners[mBanners.Count - 1].guiTexture.pixelInset;
				// y 2000 parks every banner above the visible area; only the active one is lowered
				// to 200 below.
				r.y = 2000;
				mBanners[mBanners.Count - 1].guiTexture.pixelInset = r;
				r = mBanners[mBanners.Count - 1].guiTexture.pixelInset;
				r.x = mCenterX;
				mBanners[mBanners.Count - 1].guiTexture.pixelInset = r;
			}
		}
		mCenterIndex = 0;
		mBanner = mBanners[mCenterIndex];
		Rect v = mBanner.guiTexture.pixelInset;
		v.y = 200;
		mBanner.guiTexture.pixelInset = v;
		mStartSpeed = 50;
		mMaxSpeed = 1200;
		mSpeed = mStartSpeed;
		mState = 10;
		mActualized = false;
	}

	public virtual void OnGUI()
	{
		// No drawing or input until the fade-in in Update has finished.
		if (mState == 10 || mState == 9)
			return;
		if (mState == 2 || mState == 4)
		{
		    // Accelerates for the first screen width of travel, then brakes. The floor of 60 keeps
		    // the banner moving, and it also lifts the negative start speed that a leftward drag
		    // sets.
		    if (mSummMove < Screen.width)
		        mSpeed += 1500 * Time.deltaTime;
		    else mSpeed -= 1500 * Time.deltaTime;
		    if (mSpeed < 60)
		        mSpeed = 60;
		    mSummMove = (int)(mSummMove + mSpeed * Time.deltaTime);
			float dir = mSpeed;
			if (mState == 4)
				dir = dir * -1;
		    Rect r = mBanner.guiTexture.pixelInset;
			r.x = mBanner.guiTexture.pixelInset.x + dir * Time.deltaTime;
			mBanner.guiTexture.pixelInset = r;
		    GUITexture t = null;
			// Once the outgoing banner leaves the right edge, the new current banner takes its
			// inset and jumps 2 screen widths left, so it enters from the left; e.g. width 1024
			// and x 1030 give -1018.
			if (mState == 2)
			{
			    if (mBanner.guiTexture.pixelInset.x <= Screen.width)
			    {
			    }
			    else
			    {
			    t = mBanner;
			    mBanner = mBanners[(mBanners.Count + mCenterIndex) % mBanners.Count];
				mBanner.guiTexture.pixelInset = t.guiTexture.pixelInset;
			    r = mBanner.guiTexture.pixelInset;
				r.x = mBanner.guiTexture.pixelInset.x - 2 * Screen.width;
				mBanner.guiTexture.pixelInset = r;
				mActualized = true;
			    }
			}
			if (mState == 4)
			{
			    // Mirror case: past -mBannerX the banner is fully off the left edge, and the next
			    // one reappears 2 screen widths to the right.
			    if (mBanner.guiTexture.pixelInset.x >= -mBannerX)
			    {
			    }
			    else
			    {
			    t = mBanner;
			    mBanner = mBanners[(mBanners.Count + mCenterIndex) % mBanners.Count];
				mBanner.guiTexture.pixelInset = t.guiTexture.pixelInset;
			    r = mBanner.guiTexture.pixelInset;
				r.x = mBanner.guiTexture.pixelInset.x + 2 * Screen.width;
				mBanner.guiTexture.pixelInset = r;
				mActualized = true;
			    }
			}
			// mActualized marks that the swap has happened, so the stop test applies to the
			// incoming banner and not to the outgoing one that started near the centre.
			if (mState == 2 && mActualized)
			{
			    if (mBanner.guiTexture.pixelInset.x > mCenterX)
			    {
			    ScrollOver();
			    }
			    else
			    {
			    }
			}
			if (mState == 4 && mActualized)
			{
			    if (mBanner.guiTexture.pixelInset.x < mCenterX)
			    {
			    ScrollOver();
			    }
			    else
			    {
			    }
			}
		}
		else
		{
			Rect rect = mBanner.guiTexture.pixelInset;
			// GUI.Button uses a top-left origin while pixelInset counts from the bottom, so y is
			// flipped; e.g. height 768, y 200 and banner height 100 give 468.
			rect.y = Screen.height - rect.y - rect.height;
			Vector2 delta = Common.GetInputDelta(0);
			if (Mathf.Abs(delta.x) > 2)
			{
				mTimer = 0;
			    Rect r = mBanner.guiTexture.pixelInset;
				// The banner follows a fifth of the finger movement.
				r.x = mBanner.guiTexture.pixelInset.x + delta.x * 0.2f;
				mBanner.guiTexture.pixelInset = r;
			    // Dragging past the limit starts an automatic scroll. Its start speed comes from
			    // the drag, and the index advances before the new banner appears.
			    if (mBanner.guiTexture.pixelInset.x > mCenterX + mAutoScrollLimit)
			    {
				mStartSpeed = delta.x * 10;
				mCenterIndex++;
				mCenterIndex %= mBanners.Count;
				mSpeed = mStartSpeed;
				mState = 2;
				mActualized = false;
			    return;
			    }
			    if (mBanner.guiTexture.pixelInset.x < mCenterX - mAutoScrollLimit)
			    {
				mStartSpeed = delta.x * 10;
				mCenterIndex--;
				mCenterIndex %= mBanners.Count;
				mSpeed = mStartSpeed;
				mState = 4;
				mActualized = false;
			    return;
			    }
			}
			// A tap opens the banner's link only when no frame is open, there was no movement this
			// frame, the state is idle and the banner is exactly centred, outside the editor and
			// level loading.
			if (Gui_Frame.gActiveFrame == null && GUI.Button(rect, string.Empty, HiddenButtonGuiStyle) && (delta.x == 0 && mState == 0))
			{
			    if (mBanner.guiTexture.pixelInset.x == mCenterX  && !Application.isLoadingLevel && !Common.IsEditor())
			    {
			        if (mBanner.gameObject.GetComponent(typeof(Menu_BannerLink)))
			        {
				    Debug.Log("open url " + ((Menu_BannerLink)mBanner.gameObject.GetComponent(typeof(Menu_BannerLink))).mLink);
				    Application.OpenURL(((Menu_BannerLink)mBanner.gameObject.GetComponent(typeof(Menu_BannerLink))).mLink);
			        }
			        else
			        {
				    Debug.Log("add banner component to banner gameobject!");
			        }
			    }
			}
			// Without touch, an off-centre banner slides back at 600 px/s and snaps to mCenterX
			// once within 10 px, which lets the exact-equality tap check pass.
			if (!Common.IsPossibleSelection() && mState == 0)
			{
			    if (mBanner.guiTexture.pixelInset.x == mCenterX)
			    return;
			    if (mBanner.guiTexture.pixelInset.x > mCenterX)
			    {
			    Rect r = mBanner.guiTexture.pixelInset;
				r.x = mBanner.guiTexture.pixelInset.x - 600 * Time.deltaTime;
				mBanner.guiTexture.pixelInset = r;
			    if (Mathf.Abs(mBanner.guiTexture.pixelInset.x - mCenterX) < 10)
			    {
			        Rect p = mBanner.guiTexture.pixelInset;
					p.x = mCenterX;
					mBanner.guiTexture.pixelInset = p;
			    }
			    }
			    else
			    {
			    Rect r = mBanner.guiTexture.pixelInset;
				r.x = mBanner.guiTexture.pixelInset.x + 600 * Time.deltaTime;
				mBanner.guiTexture.pixelInset = r;
			    if (Mathf.Abs(mBanner.guiTexture.pixelInset.x - mCenterX) < 10)
			    {
			        Rect p = mBanner.guiTexture.pixelInset;
					p.x = mCenterX;
					mBanner.guiTexture.pixelInset = p;
			    }
			    }
			}
			
		}
	}

	/// <summary>
	/// Ends a scroll by centring the new banner and clearing the scroll bookkeeping, so Update's
	/// idle timer drives the carousel again.
	/// </summary>
	public virtual void ScrollOver()
	{
		Rect r = mBanner.guiTexture.pixelInset;
		r.x = mCenterX;
		mBanner.guiTexture.pixelInset = r;
		mActualized = false;
		mSpeed = 0;
		mState = 0;
		mSummMove = 0;
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		// Two-second hold before the fade-in.
		if (mState == 10)
		{
			mTimer += Time.deltaTime;
		    if (mTimer > 2f)
		    {
			mTimer = 0;
			mState = 9;
		    return;
		    }
		}
		// Fade-in: alpha follows mTimer from 0 to 1 over one second, then is forced to 1 and the
		// carousel becomes interactive.
		if (mState == 9)
		{
			int i = 0;
		    mTimer += Time.deltaTime;
		    if (mTimer > 1)
		    {
			mTimer = 0;
		      for (i = 0; i < mBanners.Count; ++i)
		      {
			       Color c = mBanners[i].guiTexture.color;
				   c.a = 1;
				   mBanners[i].guiTexture.color = c;
		      }
		    mState = 0;
		    return;
		    }
		      for (i = 0; i < mBanners.Count; ++i)
		      {
			      Color c = mBanners[i].guiTexture.color;
				  c.a = mTimer;
				  mBanners[i].guiTexture.color = c;
		      }
		} 
		if (mState == 0)
		{
			mTimer += Time.deltaTime;
			// Auto-advance after 5 s without a drag: recentre the current banner and scroll right
			// at the slow start speed of 50.
			if (mTimer > 5f)
			{
			    Rect r = mBanner.guiTexture.pixelInset;
				r.x = mCenterX;
				mBanner.guiTexture.pixelInset = r;
				mStartSpeed = 50;
				mCenterIndex++;
				mCenterIndex %= mBanners.Count;
				mTimer = 0;
				mSpeed = mStartSpeed;
				mState = 2;
				mActualized = false;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
