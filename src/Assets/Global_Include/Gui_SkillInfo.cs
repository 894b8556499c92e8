/*
 * Shows a modal level-up popup that tells the player which skill just gained a point. Start builds
 * the frame, an OK button, a resource sprite, three fluid sprites (one per skill type), a gloss
 * highlight and a centred text, then deactivates the popup. Set must be called after Start, since
 * it uses those sprites. It picks the message and the horizontal bulb position from the level,
 * records the skill in analytics and LevelStatistics, and leaves only the matching fluid visible.
 * Activate pauses the game and plays a sound; Update spins the visible fluid; OK deactivates and
 * notifies GuiHandler.
 */
using System;

[Serializable]
public class Gui_SkillInfo : Gui_Frame
{
	[NonSerialized]
	public static Gui_SkillInfo The;
	public UITextButton mOKButton;
	public TextBase mInfo;
	public UISprite mResource;
	public UISprite mFluidD;
	public UISprite mFluidH;
	public UISprite mFluidT;
	public UISprite mHighLight;
	public float mSinTime;
	/// <summary>
	/// Real-time stamp of the previous Update, used to compute the rotation delta. It starts at
	/// zero, so the first delta equals the whole time since startup.
	/// </summary>
	public float mLastTime;
	
	public override void Start()
	{
		The = this;
		base.SetupFrame(12, 5, Txt.Get(TextID.LEVEL_UP), 26, 10);
		UnityEngine.Vector2 buttonPos = default(UnityEngine.Vector2);
		// Centres the button horizontally in the frame's background rect. The rect's y is negated
		// for sprite placement, putting the button 240 relative units below the rect's top.
		buttonPos.x = mBgRect.x + mBgRect.width / 2;
		buttonPos.y = -mBgRect.y - UI.getRelative(240);
		mOKButton = UITextButton.create(mButtonFont, mToolkit, Txt.Get(TextID.BUTTON_OK), 0, 0);
		mOKButton.centerize();
		// Vector3 is a struct, so each axis is set by copying the position, changing one component
		// and writing it back.
		UnityEngine.Vector3 position = mOKButton.position;
		position.x = buttonPos.x;
		mOKButton.position = position;
		position = mOKButton.position;
		position.y = buttonPos.y;
		mOKButton.position = position;
		position = mOKButton.position;
		position.z = mMainZ - 1;
		mOKButton.position = position;
		mOKButton.client.transform.parent = this.gameObject.transform;
		// The sender argument is ignored; every tap routes to onOKButton.
		mOKButton.onTouchUpInside += sender => onOKButton();
		// All five bulb sprites start stacked at the same point, left of centre and vertically
		// centred. Set later moves their x.
		mResource = mToolkit.addSprite("progress_resource.png", 0, 0);
		mResource.centerize();
		position = mResource.position;
		position.x = UnityEngine.Screen.width / 2 - UI.getRelative(260);
		mResource.position = position;
		position = mResource.position;
		position.y = - UnityEngine.Screen.height / 2;
		mResource.position = position;
		position = mResource.position;
		position.z = mMainZ - 1;
		mResource.position = position;
		mFluidH = mToolkit.addSprite("progress_bulb_health_pushed.png", 0, 0);
		mFluidH.centerize();
		position = mFluidH.position;
		position.x = UnityEngine.Screen.width / 2 - UI.getRelative(260);
		mFluidH.position = position;
		position = mFluidH.position;
		position.y = - UnityEngine.Screen.height / 2;
		mFluidH.position = position;
		position = mFluidH.position;
		position.z = mMainZ - 1;
		mFluidH.position = position;
		mFluidT = mToolkit.addSprite("progress_bulb_spin_pushed.png", 0, 0);
		mFluidT.centerize();
		position = mFluidT.position;
		position.x = UnityEngine.Screen.width / 2 - UI.getRelative(260);
		mFluidT.position = position;
		position = mFluidT.position;
		position.y = - UnityEngine.Screen.height / 2;
		mFluidT.position = position;
		position = mFluidT.position;
		position.z = mMainZ - 1;
		mFluidT.position = position;
		mFluidD = mToolkit.addSprite("progress_bulb_damage_pushed.png", 0, 0);
		mFluidD.centerize();
		position = mFluidD.position;
		position.x = UnityEngine.Screen.width / 2 - UI.getRelative(260);
		mFluidD.position = position;
		position = mFluidD.position;
		position.y = - UnityEngine.Screen.height / 2;
		mFluidD.position = position;
		position = mFluidD.position;
		position.z = mMainZ - 1;
		mFluidD.position = position;
		mHighLight = mToolkit.addSprite("progress_bulb_gloss.png", 0, 0);
		mHighLight.centerize();
		position = mHighLight.position;
		position.x = UnityEngine.Screen.width / 2 - UI.getRelative(260);
		mHighLight.position = position;
		position = mHighLight.position;
		position.y = - UnityEngine.Screen.height / 2;
		mHighLight.position = position;
		position = mHighLight.position;
		// The gloss uses a z one step from the fluids' z, so the two layers never share a depth.
		position.z = mMainZ - 2;
		mHighLight.position = position;
		float textScale = 0.9f;
		// The system font gets a smaller text scale, 0.8 instead of 0.9.
		if (Txt.SysFontUse())
		{
			textScale = 0.8f;
		}
		mInfo = UI.CreateText(mFont, UI.gFontColor, string.Empty, UnityEngine.Screen.width / 2 + UI.getRelative(50), mBgRect.y + UI.getRelative(155), textScale, mMainZ - 1);
		mInfo.setAlignMode(UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		mInfo.clear();
		// Start ends hidden. Deactivate also calls GuiHandler.The.onSkillGui, so GuiHandler must
		// already exist when Start runs.
		Deactivate();
		return;
	}

	public Gui_SkillInfo() : base()
	{
	}

	/// <summary>
	/// Picks one of three layouts. Level 1 is "first": x offset 250, text scale 0.8. Otherwise aMax
	/// chooses "last": offset 260, scale 0.8. Anything else is "middle": offset 230, scale 1. For
	/// example, a DAMAGE point at level 3 without aMax shows E_DAMAGE_MID at width/2 minus
	/// getRelative(230). Every call for these three types reports an analytics event and increments
	/// that type's LevelStatistics counter. Any other SkillType leaves the text empty and does not
	/// change the fluids' visibility.
	/// </summary>
	public virtual void Set(SkillType aType, int aLevel, bool aMax)
	{
		// Resetting the scale here lets the middle case end at 1 after an earlier first or last
		// call set it to 0.8.
		mInfo.scale = 1f;
		mResource.hidden = false;
		mInfo.hidden = false;
		mHighLight.hidden = false;
		mInfo.clear();
		UnityEngine.Vector3 position;
		// Level 1 is tested before aMax, so a skill whose first level is also its maximum shows
		// the "first" text.
		if (aLevel == 1)
		{
			position = mFluidD.position;
			position.x = UnityEngine.Screen.width / 2 - UI.getRelative(250);
			mFluidD.position = position;
			position = mFluidH.position;
			position.x = UnityEngine.Screen.width / 2 - UI.getRelative(250);
			mFluidH.position = position;
			position = mFluidT.position;
			position.x = UnityEngine.Screen.width / 2 - UI.getRelative(250);
			mFluidT.position = position;
			position = mHighLight.position;
			position.x = UnityEngine.Screen.width / 2 - UI.getRelative(250);
			mHighLight.position = position;
			mInfo.scale = 0.8f;
			switch (aType)
			{
			case SkillType.HEALTH:
			{
				mInfo.text = Txt.Make(TextID.E_HEALTH_FIRST, aLevel);
				GameAnalytics.ReportG("xp_health_point_assigned");
				LevelStatistics.gSkillUpH++;
				break;
			}
			case SkillType.DAMAGE:
			{
				mInfo.text = Txt.Make(TextID.E_DAMAGE_FIRST, aLevel);
				GameAnalytics.ReportG("xp_damage_point_assigned");
				LevelStatistics.gSkillUpD++;
				break;
			}
			case SkillType.THUNDER:
			{
				mInfo.text = Txt.Make(TextID.E_ELECTRIC_FIRST, aLevel);
				GameAnalytics.ReportG("xp_electricRage_point_assigned");
				LevelStatistics.gSkillUpT++;
				break;
			}
			}
		}
		else
		{
			if (aMax)
			{
				position = mFluidD.position;
				position.x = UnityEngine.Screen.width / 2 - UI.getRelative(260);
				mFluidD.position = position;
				position = mFluidH.position;
				position.x = UnityEngine.Screen.width / 2 - UI.getRelative(260);
				mFluidH.position = position;
				position = mFluidT.position;
				position.x = UnityEngine.Screen.width / 2 - UI.getRelative(260);
				mFluidT.position = position;
				position = mHighLight.position;
				position.x = UnityEngine.Screen.width / 2 - UI.getRelative(260);
				mHighLight.position = position;
				mInfo.scale = 0.8f;
				switch (aType)
				{
				case SkillType.HEALTH:
				{
					mInfo.text = Txt.Make(TextID.E_HEALTH_LAST, aLevel);
					GameAnalytics.ReportG("xp_health_point_assigned");
					LevelStatistics.gSkillUpH++;
					break;
				}
				case SkillType.DAMAGE:
				{
					mInfo.text = Txt.Make(TextID.E_DAMAGE_LAST, aLevel);
					GameAnalytics.ReportG("xp_damage_point_assigned");
					LevelStatistics.gSkillUpD++;
					break;
				}
				case SkillType.THUNDER:
				{
					mInfo.text = Txt.Make(TextID.E_ELECTRIC_LAST, aLevel);
					GameAnalytics.ReportG("xp_electricRage_point_assigned");
					LevelStatistics.gSkillUpT++;
					break;
				}
				}
			}
			else
			{
				position = mFluidD.position;
				position.x = UnityEngine.Screen.width / 2 - UI.getRelative(230);
				mFluidD.position = position;
				position = mFluidH.position;
				position.x = UnityEngine.Screen.width / 2 - UI.getRelative(230);
				mFluidH.position = position;
				position = mFluidT.position;
				position.x = UnityEngine.Screen.width / 2 - UI.getRelative(230);
				mFluidT.position = position;
				position = mHighLight.position;
				position.x = UnityEngine.Screen.width / 2 - UI.getRelative(230);
				mHighLight.position = position;
				switch (aType)
				{
				case SkillType.HEALTH:
				{
					mInfo.text = Txt.Make(TextID.E_HEALTH_MID, aLevel);
					GameAnalytics.ReportG("xp_health_point_assigned");
					LevelStatistics.gSkillUpH++;
					break;
				}
				case SkillType.DAMAGE:
				{
					mInfo.text = Txt.Make(TextID.E_DAMAGE_MID, aLevel);
					GameAnalytics.ReportG("xp_damage_point_assigned");
					LevelStatistics.gSkillUpD++;
					break;
				}
				case SkillType.THUNDER:
				{
					mInfo.text = Txt.Make(TextID.E_ELECTRIC_MID, aLevel);
					GameAnalytics.ReportG("xp_electricRage_point_assigned");
					LevelStatistics.gSkillUpT++;
					break;
				}
				}
			}
		}
		// The resource sprite follows the fluid's x. mFluidD serves as the reference because all
		// three fluids received the same x above.
		float fluidX = mFluidD.position.x;
		position = mResource.position;
		position.x = fluidX;
		mResource.position = position;
		// ShowItems(true) does not unhide the fluids, so this switch alone decides which fluid is
		// visible.
		switch (aType)
		{
		case SkillType.HEALTH:
		{
			mFluidH.hidden = false;
			mFluidD.hidden = true;
			mFluidT.hidden = true;
			break;
		}
		case SkillType.DAMAGE:
		{
			mFluidD.hidden = false;
			mFluidH.hidden = true;
			mFluidT.hidden = true;
			break;
		}
		case SkillType.THUNDER:
		{
			mFluidT.hidden = false;
			mFluidD.hidden = true;
			mFluidH.hidden = true;
			break;
		}
		}
		return;
	}

	/// <summary>
	/// Turns each visible fluid 10 degrees per second of real time, so it keeps spinning while the
	/// game is paused. For example, a delta of 0.5 s adds 5 degrees.
	/// </summary>
	public override void Update()
	{
		float delta = UnityEngine.Time.realtimeSinceStartup - mLastTime;
		mLastTime = UnityEngine.Time.realtimeSinceStartup;
		UnityEngine.Vector3 angles;
		if (!mFluidT.hidden)
		{
			float angle = mFluidT.eulerAngles.z + delta * 10;
			angles = mFluidT.eulerAngles;
			angles.z = angle;
			mFluidT.eulerAngles = angles;
		}
		if (!mFluidH.hidden)
		{
			float angle = mFluidH.eulerAngles.z + delta * 10;
			angles = mFluidH.eulerAngles;
			angles.z = angle;
			mFluidH.eulerAngles = angles;
		}
		if (!mFluidD.hidden)
		{
			float angle = mFluidD.eulerAngles.z + delta * 10;
			angles = mFluidD.eulerAngles;
			angles.z = angle;
			mFluidD.eulerAngles = angles;
		}
		return;
	}

	/// <summary>
	/// Showing only reveals the OK button; the other items are revealed by Set. Hiding hides
	/// everything, including all three fluids.
	/// </summary>
	public override void ShowItems(bool aShow)
	{
		mOKButton.hidden = !aShow;
		if (!aShow)
		{
			mHighLight.hidden = !aShow;
			mResource.hidden = !aShow;
			mInfo.hidden = !aShow;
			mFluidT.hidden = true;
			mFluidD.hidden = true;
			mFluidH.hidden = true;
		}
		return;
	}

	public override void onOKButton()
	{
		Deactivate();
		return;
	}

	/// <summary>
	/// Pauses the game only when a Game instance exists. The sound plays on every activation.
	/// </summary>
	public override void Activate()
	{
		base.Activate();
		if (Game.The)
		{
			Game.The.Pause(true);
		}
		Audio.PlayVolumePitch("levelup", 1f, 1f);
		ShowItems(true);
		return;
	}

	/// <summary>
	/// Does not unpause the game. GuiHandler is notified after the base frame is deactivated.
	/// </summary>
	public override void Deactivate()
	{
		ShowItems(false);
		base.Deactivate();
		GuiHandler.The.onSkillGui();
		return;
	}
}
