/*
 * Full-screen menu background frame with no caption that publishes itself through the static The
 * once Start runs.
 */
using System;
using UnityEngine;

[Serializable]
public class Gui_MenuBG : Gui_Frame
{
	[NonSerialized] public static Gui_MenuBG The;

	public override void Start()
	{
		SetupFullScreenFrame(string.Empty);
		The = this;
	}

	public override void Activate()
	{
		base.Activate();
	}

	public override void Deactivate()
	{
		base.Deactivate();
	}
}
