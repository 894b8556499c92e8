/*
 * Shows a 2D hint sprite for a scene object or a GUI element, with the sprite and behaviour chosen
 * by mType. Awake caches the shared UIToolkit. Start creates and places the sprite, then briefly
 * disables the toolkit. Each frame, Update shows, hides or destroys the hint from game state, and
 * for world hints it projects the object's position into toolkit screen coordinates. Renderer
 * visibility callbacks switch SMASH hints off and force a show on the next positioning pass, and
 * OnDestroy hides the sprite, so Destroy(this) retires a hint.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class GuiHint : MonoBehaviour
{
	/// <summary>
	/// Static, so every GuiHint shares one toolkit: only the first Awake looks it up, and enabling
	/// or disabling it affects all hints.
	/// </summary>
	[NonSerialized]
	private static UIToolkit mToolkit;
	
	public Collider mCollider = null;
	
	private GameObject		mObject = null;
	private UISprite		mPic = null;
	public Renderer			mHelperRenderer = null;
	public HintType			mType;
	
	/// <summary>
	/// World-space height above the object at which the hint is projected; types that never set it
	/// project at the object's own position.
	/// </summary>
	private float	mYOffset;
	[NonSerialized]
	public static bool	mSpinUsed = false;
	
	[NonSerialized]
	public static bool		gEnableHints;
	
	private float mHintClampBorderSize = 0.028f;
	/// <summary>
	/// Last x/y written to the sprite, compared in Update so an unchanged position is not written
	/// again.
	/// </summary>
	private Vector3 mLastSetPicPosition;
	/// <summary>
	/// Set by OnBecameVisible and cleared in Update only after the sprite has been repositioned, so
	/// it reappears at its new place.
	/// </summary>
	private bool mUpdateForce = false;
	
	public static void HintUpdate()
	{	
	}
	
	public void Awake()
	{
		// Needs an object named "UIToolkit - helper" with a UIToolkit component in the scene.
		if(!mToolkit){mToolkit = (UIToolkit)GameObject.Find("UIToolkit - helper").GetComponent(typeof(UIToolkit));}
	}
	
	public IEnumerator Start()
	{
		int guiZ = GuiHandler.gGUIZ+5;

		// Each branch creates the sprite at the origin and centers it; world hints only set their
		// height offset here because Update places them every frame.
		if(mType == HintType.CREDITS_ED)
		{

			mPic = mToolkit.addSprite("helper_credits_kim.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 4;
		}
		if(mType == HintType.CREDITS_DALMEREX)
		{
			
			mPic = mToolkit.addSprite("helper_credits_dalmerex.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 4;
		}
		if(mType == HintType.CREDITS_OBVIVIO)
		{
			
			mPic = mToolkit.addSprite("helper_credits_obvivio.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 4;
		}
		if(mType == HintType.CREDITS_MELNOTOR)
		{
			
			mPic = mToolkit.addSprite("helper_credits_melnotor.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 4;
		}
		if(mType == HintType.CREDITS_IXMELIX)
		{
			
			mPic = mToolkit.addSprite("helper_credits_ixmelix.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 4;
		}
		if(mType == HintType.CREDITS_ATA)
		{
			
			mPic = mToolkit.addSprite("helper_credits_lee.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 4;
		}
		if(mType == HintType.CREDITS_LORRINIX)
		{
			
			mPic = mToolkit.addSprite("helper_credits_lorrinix.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 4;
		}
		
		if(mType == HintType.COLLECT)
		{
			mPic = mToolkit.addSprite("helper_collect.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 6;
		}
		if(mType == HintType.ENTER)
		{
			mPic = mToolkit.addSprite("helper_enter.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 2;
		}
		if(mType == HintType.TOUCH)
		{
			mPic = mToolkit.addSprite("helper_touch.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 9;
		}
		if(mType == HintType.SMASH)
		{
			mPic = mToolkit.addSprite("helper_smash.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 4;
		}
		if(mType == HintType.SPIN)
		{
			mPic = mToolkit.addSprite("helper_freespin.png",0,0,guiZ);
			
			mPic.centerize();
			mYOffset = 4;
		}
		if(mType == HintType.GUIPAUSE)
		{
			mPic = mToolkit.addSprite("helper_map.png",0,0,guiZ);
			
			mPic.centerize();
			
			// Anchors the sprite to the pause GUI. With margins m4 and m10 from UI.getRelative,
			// pause at (1200,-40) and a 200x100 sprite give x = 1200-100-m4 and y = -40-100+m10.
			UnityEngine.Vector3 pos = mPic.position;			
			UnityEngine.Vector3 pos2 = GuiHandler.The.mPauseGui.position;
			
			pos.x = pos2.x-mPic.width/2-UI.getRelative(4);
			mPic.position = pos;
			
			pos = mPic.position;
			pos2 = GuiHandler.The.mPauseGui.position;
			
			pos.y = pos2.y-mPic.height+UI.getRelative(10);			
			mPic.position = pos;
		}
		if(mType == HintType.GUISKILLS)
		{
			mPic = mToolkit.addSprite("helper_leveling.png",0,0,guiZ);			
			mPic.centerize();
			
			UnityEngine.Vector3 pos = mPic.position;			
			UnityEngine.Vector3 pos2 = GuiHandler.The.mSkillGui.position;
			
			// Left-handed mode mirrors the sprite to the lower-x side of the skills GUI; otherwise
			// it goes to the higher-x side.
			if(Menu_Options.gLeftHanded == true)
			{
				pos.x = pos2.x-mPic.width/2-UI.getRelative(20);
				mPic.position = pos;
			}
			else
			{
				pos.x = pos2.x+mPic.width/2+UI.getRelative(20);
				mPic.position = pos;
			}
			
			pos = mPic.position;
			pos2 = GuiHandler.The.mSkillGui.position;
			
			pos.y = pos2.y-mPic.height+UI.getRelative(10);			
			mPic.position = pos;
		}
		if(mType == HintType.PRESS_SPIN)
		{	
			// Left-handed mode uses the southpaw artwork, and the x placement below mirrors in the
			// same way.
			if(Menu_Options.gLeftHanded == true)
				mPic = mToolkit.addSprite("helper_pressspin_southpaw.png",0,0,guiZ);
			else
				mPic = mToolkit.addSprite("helper_pressspin.png",0,0,guiZ);
			
			mPic.centerize();
			
			UnityEngine.Vector3 pos = mPic.position;			
			// Anchored to the first spin banner, so mSpinBanners must hold at least one entry.
			UnityEngine.Vector3 pos2 = GuiHandler.The.mSpinBanners[0].position;
			
			if(Menu_Options.gLeftHanded == true)
			{
				pos.x = pos2.x-mPic.width/2-UI.getRelative(4);
				mPic.position = pos;
			}
			else
			{
				pos.x = pos2.x+mPic.width/2+UI.getRelative(4);
				mPic.position = pos;
			}
			
			pos = mPic.position;
			pos2 = GuiHandler.The.mSpinBanners[0].position;
			
			pos.y = pos2.y-mPic.height+UI.getRelative(10);			
			mPic.position = pos;
			
			// Spin prompts reset the shared mSpinUsed flag when created.
			mSpinUsed = false;
		}
		if(mType == HintType.PRESS_AGAIN)
		{
			if(Menu_Options.gLeftHanded == true)
				mPic = mToolkit.addSprite("helper_pressagain_southpaw.png",0,0,guiZ);
			else
				mPic = mToolkit.addSprite("helper_pressagain.png",0,0,guiZ);
			
			mPic.centerize();
			
			UnityEngine.Vector3 pos = mPic.position;			
			UnityEngine.Vector3 pos2 = GuiHandler.The.mSpinBanners[0].position;
			
			if(Menu_Options.gLeftHanded == true)
			{
				pos.x = pos2.x-mPic.width/2-UI.getRelative(4);
				mPic.position = pos;
			}
			else
			{
				pos.x = pos2.x+mPic.width/2+UI.getRelative(4);
				mPic.position = pos;
			}
			
			pos = mPic.position;
			pos2 = GuiHandler.The.mSpinBanners[0].position;
			
			pos.y = pos2.y-mPic.height+UI.getRelative(10);			
			mPic.position = pos;
			
			mSpinUsed = false;
		}
		if(mType == HintType.THROW)
		{
			mPic = mToolkit.addSprite("helper_throw.png",0,0,guiZ);
			
			mPic.centerize();
			
			mYOffset = 0;
			// Starts hidden; Update then shows it while mCollider is disabled or missing.
			mPic.hidden = true;
		}
		if(mType == HintType.CHECKPOINT)
		{
			mPic = mToolkit.addSprite("helper_checkpoint.png",0,0,guiZ);
			
			mPic.centerize();
			
			mYOffset = 11;
		}
		if(mType == HintType.FOLLOW)
		{
			mPic = mToolkit.addSprite("helper_thisway.png",0,0,guiZ);
			
			mPic.centerize();
		}
		
		// Only a hint whose Start finds the toolkit enabled performs this 1.5 s pause. Hints
		// starting during the pause see it disabled and skip the wait.
		if(mToolkit.enabled == true)
		{
			mToolkit.enabled = false;
			yield return new WaitForSeconds(1.5f);
			mToolkit.enabled = true;
		}
		// If the renderer exists and is off-screen, the invisible handling runs once, which hides
		// a SMASH hint that starts out of view.
		if(GetComponent<Renderer>() == null || GetComponent<Renderer>().isVisible)
		{
			yield break;
		}
		OnBecameInvisible();
	}
	
	public void Update()
	{
		// Leaving through the gate deactivates the whole toolkit object, hiding every hint at
		// once.
		if(Smashball.gGateExit == true && mToolkit.gameObject.active == true)
			mToolkit.gameObject.SetActiveRecursively(false);
		
		if(mType == HintType.GUIPAUSE)
		{
			// Destroy is deferred to the end of the frame, so the unhide below still runs, but
			// OnDestroy then hides the sprite.
			if(Gui_PauseMenu.gFirstTimeInfo == false && Gui_Frame.gActiveFrame == Gui_PauseMenu.The)
				Destroy(this);
			
			if(mPic.hidden == true)
				mPic.hidden = false;
		}
		else if(mType == HintType.GUISKILLS)
		{
			if(Gui_Frame.gActiveFrame == Gui_Skills.The)
				Destroy(this);
			
			if(mPic.hidden == true)
				mPic.hidden = false;
		}
		else if(mType == HintType.PRESS_AGAIN)
		{
			// Shown only in gear 1 or higher, with roll type 1, while not spinning; reaching gear
			// 2 retires it.
			if(Smashball.The.mGear >= 1 && Smashball.The.mRollType == 1 && Smashball.The.GetSpinState() == (int)GiantSpin.SpinState.NONE)
			{
				if(mPic.hidden == true)
					mPic.hidden = false;
				
				//if first touch, destroy hint
				if(Smashball.The.mGear == 2)
					Destroy(this);
			}
			else
			{
				if(mPic.hidden == false)
					mPic.hidden = true;
			}
		}
		else if(mType == HintType.PRESS_SPIN)
		{
			// Retired at gear 1 with roll type 1; otherwise visible only at gear 0 while no spin
			// is running.
			if(Smashball.The.mGear == 1 && Smashball.The.mRollType == 1)
				Destroy(this);
			
			if(Smashball.The.mGear != 0 || Smashball.The.GetSpinState() != (int)GiantSpin.SpinState.NONE)
				mPic.hidden = true;
			else
			{
				if(mPic.hidden == true)
					mPic.hidden = false;
			}
		}
		else
		{
			//enter door rune
			if(mType == HintType.ENTER && Game.The && Game.The.mGate)
			{
				DimGate	gateLink = (DimGate)Game.The.mGate.GetComponent(typeof(DimGate));

				// Shown only when the gate is open and the carved rune count equals the total.
				if(gateLink.mOpen && gateLink.mRunesCarved == gateLink.mRunesNum)
					mPic.hidden = false;
				else
					mPic.hidden = true;
			}
			
			//show touch guiprice
			if(mType == HintType.TOUCH)
			{
				PriceTag priceTag = (PriceTag)this.gameObject.GetComponent(typeof(PriceTag));
				
				if(priceTag && priceTag.IsVisible())
					mPic.hidden = false;
				else
				{
					if(mPic.hidden == false)
						mPic.hidden = true;
					// Returning early skips positioning, so a hidden touch hint keeps its last
					// position.
					return;
				}
			}
			
			if(mType == HintType.THROW)
			{
				if(mCollider)
					mPic.hidden = mCollider.enabled;
				else
					mPic.hidden = false;
			}
			
			//rune active
			if(mType == HintType.COLLECT)
			{
				RuneArea runeArea = (RuneArea)this.gameObject.GetComponent(typeof(RuneArea));

				if(runeArea && this.gameObject.active && runeArea.IsRuneDropped())
					mPic.hidden = false;
				else
				{
					mPic.hidden = true;
					return;
				}
			}
			
			//gui points
			Vector3	screenPos = new Vector3();

			// Follows the rune indicator's sprite, 70 units lower, clamped inside a 100-unit
			// border of the toolkit area, where y runs from 0 at the top to -Screen.height at the
			// bottom.
			if(mType == HintType.FOLLOW && Indicator.gRune && Indicator.gRune.mPic != null)
			{
				screenPos.x = Indicator.gRune.mPic.position.x;
				screenPos.y = Indicator.gRune.mPic.position.y;
				screenPos.y = screenPos.y-70;
				
				screenPos.x = Mathf.Clamp(screenPos.x, 100, Screen.width-100);
				screenPos.y = Mathf.Clamp(screenPos.y, -Screen.height+100, -100);
				
				// If no coordinate landed on a clamp bound, the indicator is well inside the
				// screen and this hint hides. On a 1280x720 screen, an indicator at (640,-300)
				// gives y -370, which is in range, so the hint hides. An indicator at x 50 clamps
				// to 100, so the hint shows at the edge.
				if(screenPos.x != 100 && screenPos.x != Screen.width-100 && screenPos.y != -Screen.height+100 && screenPos.y != -100)
				{
					if(mPic.hidden == false)
						mPic.hidden = true;
					
					return;
				}
				else
				{
					if(mPic.hidden == true)
						mPic.hidden = false;
					
					// Also hidden whenever the indicator's own sprite is hidden.
					if(Indicator.gRune.mPic.hidden == true)
						mPic.hidden = true;
				}
			}
			else
			{	
				Vector3 dp = gameObject.transform.position;			
				// Working in camera space and keeping z at least 1 means a target behind the
				// camera is projected in front rather than mirrored.
				Vector3 newPos = CameraMove.gMain.transform.InverseTransformPoint(dp + Vector3.up * mYOffset);
				newPos.z = Mathf.Max(newPos.z, 1f);
				screenPos = CameraMove.gMain.WorldToViewportPoint(CameraMove.gMain.transform.TransformPoint(newPos));
				
				// Converts the viewport position to toolkit coordinates: viewport (0.5, 0.25) on
				// 1280x720 gives (640, -540).
				screenPos.x = Screen.width * screenPos.x;
				screenPos.y = Screen.height * (screenPos.y - 1);
				screenPos.z = mPic.position.z;
			}
			
			//set pos
			if(screenPos.x != mLastSetPicPosition.x || screenPos.y != mLastSetPicPosition.y)
			{
				mPic.position = screenPos;
				mLastSetPicPosition = screenPos;
			}
			
			// Unhides once after a visibility callback, now that the sprite sits at its projected
			// position.
			if(mUpdateForce == true)
			{
				mPic.hidden = false;
				mUpdateForce = false;
			}
		}
	}
	
	public void OnDestroy()
	{
		// The sprite is only hidden, not removed from the toolkit.
		mPic.hidden = true;
	}
	
	public void OnBecameVisible()
	{
		// Applies to every type and re-enables a SMASH hint that OnBecameInvisible switched off.
		enabled = true;
		mUpdateForce = true;
	}
	
	public void OnBecameInvisible()
	{
		// Only SMASH hints react to going off-screen; disabling the component stops Update until
		// the renderer is visible again.
		if(mType == HintType.SMASH)
		{
			enabled = false;
			mPic.hidden = true;
		}
	}
	
	public void OnTriggerEnter(Collider aObject)
	{
		if(aObject.gameObject.layer == Layer.Soul
			&& mType == HintType.THROW)
		{
			// A Soul-layer object entering retires the throw hint, and this object's collider is
			// disabled so the trigger does not fire again.
			Destroy(this);
			collider.enabled = false;
		}
	}
}
