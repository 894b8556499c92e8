/*
 * Runs an exit gate. Once opened it lights five runes half a second apart, then shows the gate and
 * grows its mesh height; a Soul-layer collider entering it starts a state machine in Update. State
 * 1 waits for Smashball.The.mPickedUp, state 2 pulls the finger to mCenterPoint, and state 3 moves
 * it out the far side while fading the ball, then calls Game.The.FinishAfter. The visibility
 * callbacks turn this component and the pillar colliders on and off.
 */
using System;
using UnityEngine;

[Serializable]
public class DimGate : MonoBehaviour
{
	public GameObject mCenterPoint;
	public GameObject mGateMesh;
	public GameObject mGateEffect;
	public GameObject mPillar0;
	public GameObject mPillar1;
	public GameObject[] mRunes;
	public bool mRestPhyAtTheEnd = false;

	/// <summary>
	/// 0 idle, 1 entered, 2 pulling to centre, 3 exiting, 4 done; Update has no branch for 4, so
	/// the sequence stops there.
	/// </summary>
	public int mState;
	public float mTimer;
	/// <summary>
	/// Set at pickup; its sign chooses which side state 3 exits on.
	/// </summary>
	public float mDirHelper;
	public int mRunesNum;
	public int mRunesCarved;
	public bool mOpen;
	public CamContoller mFinalCameraController;

	public void Start()
	{
		mState = 0;
		mRunesCarved = 0;
		mRunesNum = 5;
		mRunes = new GameObject[mRunesNum];

		for (int runenum=0; runenum<mRunesNum; runenum++)
		{
			mRunes[runenum] = Common.Find("rune"+(runenum+1), gameObject);
			if (mRunes[runenum])
				mRunes[runenum].SetActiveRecursively(false);
		}

		mGateMesh.GetComponent<Renderer>().materials[0].renderQueue = -1000;

		mGateMesh.SetActiveRecursively(false);
		mGateEffect.GetComponent<ParticleEmitter>().emit = false;

		Vector3 lGateScale = mGateMesh.transform.localScale;;
		// Height starts at zero so Update can grow it to 1 after the last rune.
		lGateScale.y = 0;
		mGateMesh.transform.localScale = lGateScale;
		
		// The gate trigger stays off until the fifth rune, so OnTriggerEnter cannot start the
		// sequence early.
		GetComponent<Collider>().enabled = false;
		if (mPillar0)
			mPillar0.GetComponent<Collider>().enabled = false;
		if (mPillar1)
			mPillar1.GetComponent<Collider>().enabled = false;

		mFinalCameraController.enabled = false;

		mOpen = false;
		Show(false);
	}

	/// <summary>
	/// Update passes mRunesCarved as the index, so runes light in order rune1 to rune5; relies on
	/// Start having found mRunes[aIndex].
	/// </summary>
	public virtual void CarveRune(int aIndex)
	{
		mRunes[aIndex].SetActiveRecursively(true);

		GameObject RuneEffect = (GameObject) Resources.Load("RuneEffect");
		GameObject lClone = (GameObject) Instantiate(RuneEffect);
		Common.ObjectAttach(mRunes[aIndex], lClone, 1);
		lClone.AddComponent<SelfPurge>();

		Game.The.mRuneAreasState[aIndex] = 2;
		GuiHandler.The.RefreshRuneState();

		Audio.PlayPitch("rune-lit", 1);

		mRunesCarved++;
	}

	public void Update()
	{
		if (mOpen) // Carve the runes.
		{
			if (mRunesCarved < mRunesNum)
			{
				mTimer += Time.deltaTime;
				// DimGateRuneCheck sets mTimer to 1.5, so the first rune lights on the next frame
				// and each later one 0.5 s after it, about 2 s for all five.
				if (mTimer > 0.5f)
				{
					CarveRune(mRunesCarved);

					mTimer = 0;
					// After the fifth rune the mesh, particles and trigger come on; later frames
					// grow the mesh height by 3 per second, reaching 1 in about a third of a
					// second, then hold it at 1.
					if (mRunesCarved == mRunesNum)
					{
						mGateMesh.SetActiveRecursively(true);
						mGateEffect.GetComponent<ParticleEmitter>().emit = true;
						GetComponent<Collider>().enabled = true;

						if (Smashball.The && Smashball.The.mBallTrail)
							Smashball.The.mBallTrail.GetComponent<Renderer>().enabled = false;
					}
				}
			}
			else if (mGateMesh.transform.localScale.y < 1.0f)
			{
				{ var _ = mGateMesh.transform.localScale; _.y = mGateMesh.transform.localScale.y + Time.deltaTime*3; mGateMesh.transform.localScale = _; };
			}
			else
			{
				{ var _ = mGateMesh.transform.localScale; _.y = 1; mGateMesh.transform.localScale = _; };
			}
		}
		else
			return;

		// Without a Smashball instance the state resets, so the player must enter the trigger
		// again.
		if (!Smashball.The)
		{
			mState = 0;
			return;
		}

		if (mState == 0)
			return;
		
		if (mRunesCarved < mRunesNum)
			return;

		if (Smashball.The == null || Smashball.mHealth <= 0)
			return;
		
		Vector3 lFingerPos = Smashball.mRingPos;			// Rings position at the end, doesn't move in the rest of the script.
		
		// Keeps the finger rigidbody kinematic so physics does not fight the position writes in
		// states 2 and 3.
		if (Smashball.gGateExit)
			if (Smashball.The.mFingerRb.isKinematic == false)
				Smashball.The.mFingerRb.isKinematic = true;

		if (mState == 1)
		{
			if (Smashball.The.mPickedUp)
			{
				Smashball.gGateExit = true;
				
				Smashball.The.ChangeGear(0);
				Smashball.The.FingerMagnetPhy();
				Smashball.The.mFingerRb.detectCollisions = false;
				Smashball.The.mBallRb.detectCollisions = false;

				Smashball.The.mController = gameObject;

				mFinalCameraController.enabled = true;
				CameraMove.The.mController = mFinalCameraController;

				// Example: a finger 2 units along the right axis gives mDirHelper 2, so state 3
				// exits on the left.
				mDirHelper = Vector3.Dot(mCenterPoint.transform.right, lFingerPos-mCenterPoint.transform.position);

				Audio.Play("victory");
				if (Smashball.The.mRingHoldEffect)
					((TimerSelfPurge)Smashball.The.mRingHoldEffect.AddComponent(typeof(TimerSelfPurge))).mLifeTime = 0;
		
				mState = 2;
			}
		}

		if (mState == 2)
		{
			Vector3 lCenterPos = mCenterPoint.transform.position;
			Vector3 lFingerToCenter = lCenterPos - lFingerPos;
			if (lFingerToCenter.magnitude > 0.6f)
			{
				Smashball.The.mFingerTr.position = Smashball.The.mFingerTr.position + lFingerToCenter.normalized*0.2f;
			}
			else
			{
				mState = 3;

				for (int i=0; i<Smashball.The.mShadows.Count; i++)
					Smashball.The.mShadows[i].FadeOutFinal(0.2f);

				mGateEffect.GetComponent<ParticleEmitter>().emit = false;
	
				// Gives the ball renderers the Ball_alpha material so state 3 can fade them by
				// alpha.
				foreach (Transform Child in Game.The.mBallPrefab.transform)
				foreach (Transform SChild in Child.gameObject.transform)
				if (SChild.gameObject && SChild.gameObject.GetComponent<Renderer>())
				SChild.gameObject.GetComponent<Renderer>().material = (Material) Resources.Load("Ball_alpha");
			}
		}

		if (mState == 3)
		{
			// With mDirHelper 2 the direction is -right; y becomes 0.2 before scaling, so the exit
			// point sits about 8 units sideways and 1.6 above the centre.
			Vector3 lExitPos = mCenterPoint.transform.right;
			if (mDirHelper > 0)
				lExitPos *= -1;

			lExitPos.y = 0.2f;

			lExitPos = mCenterPoint.transform.position + 8*lExitPos;
			Vector3 lFingerToExit = lExitPos - lFingerPos;
			
			if (lFingerToExit.magnitude > 0.2f)
			{
				Smashball.The.mFingerTr.position = Smashball.The.mFingerTr.position + lFingerToExit.normalized*0.2f;
			}
			else
			{
				Smashball.The.mFingerTr.position = lExitPos;
			}


			// Alpha drops 5 per second, so from 1 it reaches zero in 0.2 s.
			foreach (Transform Child in Game.The.mBallPrefab.transform)
			foreach (Transform SChild in Child.gameObject.transform)
				if (SChild.gameObject && SChild.gameObject.GetComponent<Renderer>())
					{ var _ = SChild.gameObject.GetComponent<Renderer>().material.color; _.a = SChild.gameObject.GetComponent<Renderer>().material.color.a - 5*Time.deltaTime; SChild.gameObject.GetComponent<Renderer>().material.color = _; };
			
		
			// mTimer was zeroed after the last rune, so state 3 lasts just over one second.
			mTimer += Time.deltaTime;
			if (mTimer > 1)
			{
				if (mRestPhyAtTheEnd)
					Smashball.The.RestPhy();

				mTimer = 0;
				Game.The.FinishAfter(1);
				mState = 4;
			}
		}
	}

	public virtual void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.layer == Layer.Soul) // Player
			if (mState == 0)
				mState = 1;
	}

	public virtual void OnTriggerExit(Collider collision)
	{

	}

	public virtual void OnBecameVisible()
	{
		Show(true);
	}

	public virtual void OnBecameInvisible()
	{
		Show(false);
	}

	/// <summary>
	/// Turning the component off also stops Update, so carving and the exit pause while the gate is
	/// off screen.
	/// </summary>
	public virtual void Show(bool aVisible)
	{
		if (aVisible)
		{
			if (mPillar0)
				mPillar0.GetComponent<Collider>().enabled = true;
			if (mPillar1)
				mPillar1.GetComponent<Collider>().enabled = true;
			
			enabled = true;

			mGateEffect.SetActiveRecursively(true);
		}
		else
		{
			if (mPillar0)
				mPillar0.GetComponent<Collider>().enabled = false;
			if (mPillar1)
				mPillar1.GetComponent<Collider>().enabled = false;
			
			if (mGateEffect)
				mGateEffect.SetActiveRecursively(false);
			
			enabled = false;
		}
	}
}
