/*
 * Carries the ball through a portal. While a Soul-layer object stays inside during a throw,
 * OnTriggerStay takes over the camera with this object's CamContoller, hands control of the ball
 * to this object, turns off the ball's collisions, plays a sound and fades the screen out. Update
 * then pulls the finger toward mInsidePoint each frame. Once the camera's controller is null, it
 * restores collisions and the ring helper's layer, fades in and calls Smashball.Teleport toward
 * mPair. Trigger and Update run only while the portal is on screen.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Teleport : MonoBehaviour
{
	public bool mActive;

	public GameObject mInsidePoint;

	public GameObject mPair;

	public virtual void Start()
	{
		enabled = false;
		collider.enabled = false;
	}

	/// <summary>
	/// Unity runs an IEnumerator trigger callback as a coroutine. mActive is set before the yield,
	/// so later stay calls cannot start a second teleport.
	/// </summary>
	public virtual IEnumerator OnTriggerStay(Collider aObject)
	{
		if (!mActive && Smashball.The && aObject.gameObject.layer == Layer.Soul && Smashball.The.mThrow)
		{
			CameraMove.The.mController = (CamContoller)gameObject.GetComponent(typeof(CamContoller));
			Smashball.The.FingerMagnetPhy();
			Smashball.The.mController = gameObject;
			Smashball.The.mBallRb.detectCollisions = false;
			// The ring helper is moved to layer 26 and set back to Layer.Soul when the teleport
			// ends.
			Smashball.The.mRingHelper.layer = 26;
			mActive = true;
			Audio.Play("teleport");
			yield return new WaitForSeconds(0.6f);
			GuiHandler.The.FadeOut(0.6f);
		}
	}

	public virtual void Update()
	{
		if (mActive)
		{
			Vector3 toInside = mInsidePoint.transform.position - Smashball.mRingPos;
			// The finger moves 0.25 units toward the inside point every frame, regardless of the
			// distance left.
			Smashball.The.mFingerTr.position = Smashball.The.mFingerTr.position + toInside.normalized * 0.25f;
			// This class never clears the camera's mController itself, so the teleport ends on the
			// first frame it is found null.
			if (!CameraMove.The.mController)
			{
				mActive = false;
				Smashball.The.mController = null;
				Smashball.The.Teleport(gameObject, mPair);
				GuiHandler.The.FadeIn(0.5f);
				Smashball.The.mBallRb.detectCollisions = true;
				Smashball.The.mRingHelper.layer = Layer.Soul;
			}
		}
	}

	public virtual void OnBecameVisible()
	{
		enabled = true;
		collider.enabled = true;
	}

	public virtual void OnBecameInvisible()
	{
		enabled = false;
		collider.enabled = false;
	}

	public virtual void Main()
	{
	}
}
