/*
 * Shows a short-lived number in the GUI that rises or falls, fades, and then removes itself. The
 * static Drop loads and instantiates the prefab and calls Setup, which chooses a font by type and
 * places the text. Update runs on real time, so a zero timeScale does not freeze it. It moves the
 * text with growing speed, fades it out in the last 0.2 s (or in during the first 0.2 s when
 * reversed), and after 0.65 s clears the text and destroys the object.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FloatingNumber : MonoBehaviour
{
	public UITextInstance mNumber;

	public float mFloatingTime;

	public float mFloatDeltaSpeed;

	public float mFloatMaxSpeed;

	public float mFloatSpeed;

	public Vector3 mStartPos;

	public bool mUp;

	public bool mFadeReverse;

	public float mLastTime;

	public FloatingNumber()
	{
	}

	public static void Drop(int aNumber, bool aUp, float aX, float aY, FloatingNumberType aType)
	{
		Drop(aNumber, aUp, aX, aY, aType, false);
	}

	public static void Drop(int aNumber, bool aUp, float aX, float aY, FloatingNumberType aType, bool aFadeReverse)
	{
		GameObject numberObject = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load("FlyingNumberPrefab", typeof(GameObject)));
		FloatingNumber floatingNumber = (FloatingNumber)numberObject.GetComponent(typeof(FloatingNumber));
		floatingNumber.Setup(aNumber, aUp, aX, aY, aType, aFadeReverse);
	}

	private void Setup(int aNumber, bool aUp, float aX, float aY, FloatingNumberType aType, bool aFadeReverse)
	{
		// Without the GUI handler or its coin font nothing is set up. mFloatingTime stays 0, so
		// Update never touches the null mNumber.
		if (!GuiHandler.The || GuiHandler.The.mCoinNumberFont == null)
		{
			return;
		}
		mFadeReverse = aFadeReverse;
		float x = aX;
		if (aType == FloatingNumberType.DAMAGE)
		{
			// Damage numbers are shifted sideways by a random whole number from −20 to 19.
			x += UnityEngine.Random.Range(-20, 20);
		}
		mStartPos.x = x;
		mStartPos.y = aY;
		// The text sits 3 below GuiHandler.gGUIZ; the value is cast to int for the depth argument.
		mStartPos.z = GuiHandler.gGUIZ - 3;
		Color color = Color.white;
		if (mFadeReverse)
		{
			// Reversed numbers start fully transparent and fade in.
			color.a = 0;
		}
		// The type chooses the font. A type other than these four leaves mNumber null.
		if (aType == FloatingNumberType.COIN)
		{
			mNumber = GuiHandler.The.mCoinNumberFont.addTextInstance(aNumber.ToString(), mStartPos.x, mStartPos.y, 1f, (int)mStartPos.z, color, UITextAlignMode.Center, UITextVerticalAlignMode.Coord2D);
		}
		if (aType == FloatingNumberType.DAMAGE)
		{
			mNumber = GuiHandler.The.mDamageNumberFont.addTextInstance(aNumber.ToString(), mStartPos.x, mStartPos.y, 1f, (int)mStartPos.z, color, UITextAlignMode.Center, UITextVerticalAlignMode.Coord2D);
		}
		if (aType == FloatingNumberType.HEALTH)
		{
			mNumber = GuiHandler.The.mHealthNumberFont.addTextInstance(aNumber.ToString(), mStartPos.x, mStartPos.y, 1f, (int)mStartPos.z, color, UITextAlignMode.Center, UITextVerticalAlignMode.Coord2D);
		}
		if (aType == FloatingNumberType.PRICE)
		{
			mNumber = GuiHandler.The.mPriceNumberFont.addTextInstance(aNumber.ToString(), mStartPos.x, mStartPos.y, 1f, (int)mStartPos.z, color, UITextAlignMode.Center, UITextVerticalAlignMode.Coord2D);
		}
		mFloatMaxSpeed = 180f;
		mFloatDeltaSpeed = 20f;
		mFloatingTime = 0.65f;
		mFloatSpeed = 0;
		mUp = aUp;
		// This sets the real-time baseline for the first frame's elapsed time.
		mLastTime = Time.realtimeSinceStartup;
	}

	public virtual void Update()
	{
		// Unscaled real time keeps the number moving while the game is paused.
		float frameTime = Time.realtimeSinceStartup - mLastTime;
		mLastTime = Time.realtimeSinceStartup;
		if (mFloatingTime > 0)
		{
			mFloatingTime -= frameTime;
			// Speed grows by 20 per frame, not per second, and reaches the 180 cap after 9 frames.
			if (mFloatSpeed < mFloatMaxSpeed)
			{
				mFloatSpeed += mFloatDeltaSpeed;
			}
			if (!mUp)
			{
				Vector3 position = mNumber.position;
				position.y = mNumber.position.y - mFloatSpeed * frameTime;
				mNumber.position = position;
			}
			else
			{
				Vector3 position2 = mNumber.position;
				position2.y = mNumber.position.y + mFloatSpeed * frameTime;
				mNumber.position = position2;
			}
			Color color = Color.white;
			if (!mFadeReverse)
			{
				// Alpha is remaining time × 5. For example, 0.1 s left gives 0.5.
				if (mFloatingTime < 0.2f)
				{
					color.a = mFloatingTime * 5f;
					mNumber.setColorForAllLetters(color);
				}
			}
			else
			{
				// Elapsed time is measured from the fixed 0.65 s start. For example, 0.1 s in
				// gives alpha 0.5.
				float timeSinceStart = 0.65f - mFloatingTime;
				if (timeSinceStart < 0.2f)
				{
					color.a = timeSinceStart * 5f;
					mNumber.setColorForAllLetters(color);
				}
			}
			if (mFloatingTime <= 0)
			{
				// The text is hidden and cleared, then its client object and this object are
				// destroyed.
				mNumber.hidden = true;
				mNumber.clear();
				UnityEngine.Object.Destroy(mNumber.client);
				mNumber = null;
				UnityEngine.Object.Destroy(gameObject, 0f);
			}
		}
	}

	public virtual void Main()
	{
	}
}
