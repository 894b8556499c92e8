// The level's help layer: picture hints (GuiHint), text hints (Gui_HintText, HintManager), the wanted enemy's hide-outs, the arena info frame, the credits' name tags.
using System;
using UnityEngine;
using static Scenes.Arena;

public static partial class Scenes {
	static readonly HintType[] Credits = { HintType.CREDITS_ED, HintType.CREDITS_DALMEREX, HintType.CREDITS_OBVIVIO, HintType.CREDITS_MELNOTOR,
		HintType.CREDITS_IXMELIX, HintType.CREDITS_ATA, HintType.CREDITS_LORRINIX };
	// hint types placed on the world: on whatever object of that kind the level holds (the first GuiHint to start holds the hints back 1.5 s)
	static readonly (HintType, string)[] WorldHints = { (HintType.SMASH, "crate"), (HintType.COLLECT, "RuneArea"), (HintType.ENTER, "RunedDimDoorPrefab"), (HintType.CHECKPOINT, "CheckPoint0"),
		(HintType.TOUCH, "CheckPoint1"), (HintType.GATE_RUNE_ALL, "GateRuneCheck"), (HintType.SPIN, "CheckPoint0") };
	static readonly HintType[] HudHints = { HintType.GUIPAUSE, HintType.GUISKILLS, HintType.PRESS_SPIN, HintType.PRESS_AGAIN, HintType.FOLLOW };

	static partial void AddHelp(GameObject aLevel) {
		// The empty-string default lets Contains below run when no level name is reported.
		string lv = Application.loadedLevelName ?? "";
		GameObject ui = GameObject.Find("UI");
		// the bounty: hide-outs that issue the wanted enemy once Gui_Quest's Accept picks one
		WantedEnemyHideOut wh = C<WantedEnemyHideOut>(Go("WantedEnemyHideOut", aLevel));
		Vector3[] outs = { new(-15, 4, 15), new(15, 4, 15), new(-20, 4, -10) };
		wh.mHideOuts = new EnemySpawn[outs.Length];
		for (int i = 0; i < outs.Length; i++) {
			// The three hide-outs are named HideOut0 to HideOut2 in the order of outs.
			wh.mHideOuts[i] = Foes.Spawn(aLevel, "Wanted/DarkSkeletonPrefab", outs[i], 22, 1, SpawnStyle.ONE_BY_ONE);
			wh.mHideOuts[i].gameObject.name = "HideOut" + i;
			// Each hide-out stays inactive until it is switched on to issue the wanted enemy.
			wh.mHideOuts[i].gameObject.active = false;
		}
		// tooltips: the skills frame opens the pop toolkits for its Gui_Pop boxes, which sit left of the info button
		((Gui_Frame)ui.GetComponentInChildren(typeof(Gui_Skills))).mUsePopGui = true;
		// Every Gui_Pop under UI gets the same width, whichever frame holds it.
		foreach (Gui_Pop p in ui.GetComponentsInChildren(typeof(Gui_Pop))) p.mW = 16;
		if (lv.Contains("Arena")) Frame(ui, typeof(Gui_ArenaMulti));
		if (lv == "TileDungeon_Credits")
			for (int i = 0; i < Credits.Length; i++) {
				// The tags are spread evenly on a circle of radius 12 around (0, 1, 20). With 7
				// names, i = 1 gives a ≈ 0.898 rad and a position of about (9.38, 1, 27.48).
				float a = i * Mathf.PI * 2 / Credits.Length;
				C<GuiHint>(Box("credits_" + Credits[i], aLevel, new Vector3(Mathf.Sin(a) * 12, 1, 20 + Mathf.Cos(a) * 12), Vector3.one * 2, 0)).mType = Credits[i];
			}
		bool text = lv == "TileDungeonLearningStart";
		// Only the two learning levels go on; every other level stops after the bounty, tooltips,
		// arena frame and credits.
		if (!text && lv != "TileDungeonLearning") return;
		// the tutorial: picture hints in the second learning level, text hints in the first
		foreach (var (t, n) in WorldHints)
			foreach (Transform tr in aLevel.GetComponentsInChildren(typeof(Transform)))
				if (tr.name.StartsWith(n) && (text || t != HintType.GATE_RUNE_ALL)) Hint(tr.gameObject, t, text);
		foreach (HintType t in HudHints) Hint(Go("Hint_" + t, aLevel), t, text);
		if (!text) {
			// Hint returns a GuiHint whenever aText is false, so this cast always succeeds.
			GuiHint th = Hint(At(Go("Hint_THROW", aLevel, typeof(SphereCollider)), 0, 0, -12), HintType.THROW, false) as GuiHint;
			SphereTrigger(th.gameObject, 3); // the ring learns it there; it shows once the crate of the SMASH hint is smashed
			Destruct crate = GameObject.Find("crate").GetComponent<Destruct>();
			crate.mKillObjects = true; // the smash destroys its "!kill" child, whose collider only the smash takes away
			// The THROW hint watches the small collider on "!kill", which lives exactly as long as
			// the crate stands.
			th.mCollider = SphereTrigger(Go("!kill", crate.gameObject), 0.1f);
			return;
		}
		// These four hints exist only as text, so only the first learning level gets them.
		foreach (HintType t in new[] { HintType.GAMESTART, HintType.SPEEDHEAL, HintType.SPINFAIL, HintType.TAPTOBUY }) Hint(Go("Hint_" + t, aLevel), t, true);
		HintManager hm = C<HintManager>(Go("HintManager", ui));
		hm.mToolkit = C<UIToolkit>(Go("UIToolkit - hint", ui));
		// The list starts empty.
		hm.mHints = new System.Collections.Generic.List<Gui_HintText>();
	}

	static Component Hint(GameObject aGo, HintType aType, bool aText) {
		if (!aText) { GuiHint g = (GuiHint)aGo.AddComponent(typeof(GuiHint)); g.mType = aType; return g; }
		Gui_HintText h = (Gui_HintText)aGo.AddComponent(typeof(Gui_HintText));
		h.mType = aType;
		if (aType == HintType.GATE_RUNE_ALL) h.mTrigger = aGo.GetComponent<Collider>();
		return h;
	}

	static void Frame(GameObject aUI, Type aType) {
		GuiHandler gh = (GuiHandler)aUI.GetComponentInChildren(typeof(GuiHandler));
		Gui_Frame fr = (Gui_Frame)Go(aType.Name, aUI).AddComponent(aType);
		fr.mToolkit = gh.mMenuToolkit;
		fr.mFontToolkit = gh.mMenuTextToolkit;
	}
}
