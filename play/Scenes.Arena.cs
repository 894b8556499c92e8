// The level scenes: one arena builder for every level name of the level map, and the prefabs the level code loads by path.
using System;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Every name here is registered to the same Arena.Build, so all levels share one arena layout.
	/// Per-level differences come only from tests on Application.loadedLevelName, in Build and in
	/// AddEnemies.
	/// </summary>
	public static readonly string[] Levels = { "TileDungeonLearningStart", "TileDungeonLearning", "SwampArena", "TileDungeon0",
		"TileDungeon_Arena_Octogon", "TileDungeon_Catapult", "SwampX", "SwampHighway", "SwampCircle", "Swamp", "SwampNoRetreat",
		"TileDungeonPyramidInv", "TileDungeon_StairwayToHeaven", "TileDungeon_BridgeArena", "TileDungeon_MineMaze",
		"TileDungeon_SegmentedLevel", "TileDungeonPyramid", "SwampFinger5", "NorthPoleTop", "NorthPole02", "NorthPole03",
		"NorthPole01", "NorthPoleConstruction", "TileDungeon_Pillars", "TileDungeon_Arena", "TileDungeon_Credits" };
	/// <summary>
	/// The order matters: Ball casts a skin's index in this array to BallSkinType, so "cube"
	/// becomes skin value 3.
	/// </summary>
	public static readonly string[] Skins = { "original", "cramp", "box_v2", "cube", "ign_cube" };

	static partial void AddEnemies(GameObject aLevel);
	static partial void AddWorld(GameObject aLevel);
	static partial void AddHelp(GameObject aLevel);

	static partial void RegisterArena() {
		foreach (string n in Levels) Host.RegisterScene(n, Arena.Build);
		// Each foreach iteration has its own s, so each lambda builds the ball of its own skin
		// rather than the last one.
		foreach (string s in Skins) Host.RegisterPrefab("BallAll_" + s, () => Arena.Ball(s));
		string[] coins = { "Coin/CopperCoinPrefab", "Coin/CoinPrefab", "Coin/GoldCoinPrefab", "Potion/MiniPotionPrefab" };
		// Arena.Coin picks the coin type from words in these paths, so a new path needs "Copper",
		// "Gold" or "Potion" in it, or it becomes silver.
		foreach (string c in coins) Host.RegisterPrefab(c, () => Arena.Coin(c));
		string[] debris = { "Mine/shrapnelAPrefab", "Mine/shrapnelBPrefab", "Debris/DebrisPrefab", "DeszkaPrefab", "BurningDeszkaPrefab",
			"Skeleton/BonePrefab0", "Skeleton/BonePrefab1", "Skeleton/BonePrefab2", "Skeleton/BonePrefab3", "Skeleton/BonePrefab4",
			"Skeleton/BonePrefab5", "Skeleton/BonePrefab6", "Skeleton/BonePrefab7" };
		// Arena.Debris names the object after the text following the first '/', and marks it as
		// shrapnel when the path contains "shrapnel".
		foreach (string d in debris) Host.RegisterPrefab(d, () => Arena.Debris(d));
		Host.RegisterPrefab("Shadow/fakeShadowPrefab", () => Arena.Go("fakeShadowPrefab", null, typeof(MeshRenderer)));
		Host.RegisterPrefab("FlyingNumberPrefab", () => Arena.Go("FlyingNumberPrefab", null, typeof(FloatingNumber)));
		foreach (string e in new[] { "collectStrikeEnergy", "HealingEffectContinuous", "RingHoldEffect", "CheckpointGrabEffect" })
			Host.RegisterPrefab(e, () => Arena.Go(e, null, typeof(ParticleActivate)));
	}

	// The level's build, with its enemies, world elements and help
	internal static void ArenaParts(GameObject aLevel) {
		// The order is enemies, then world, then help. Build calls this last, once the level root,
		// the ground, the checkpoints and the Game object exist.
		AddEnemies(aLevel);
		AddWorld(aLevel);
		AddHelp(aLevel);
	}

	internal static class Arena {
		/// <summary>
		/// Creates a named object with the given components. With a parent, it puts the object at
		/// the parent's origin; without one, it is a root object at its default position.
		/// </summary>
		internal static GameObject Go(string aName, GameObject aParent, params Type[] aComps) {
			GameObject go = new GameObject(aName);
			if (aParent != null) { go.transform.parent = aParent.transform; go.transform.localPosition = Vector3.zero; }
			foreach (Type t in aComps) go.AddComponent(t);
			return go;
		}

		/// <summary>
		/// Get-or-add. Callers use it after Go has already added a component, such as SphereTrigger
		/// on an object made with a SphereCollider, so the existing component is reused and not
		/// duplicated.
		/// </summary>
		internal static T C<T>(GameObject aGo) where T : Component {
			return (T)aGo.GetComponent(typeof(T)) ?? (T)aGo.AddComponent(typeof(T));
		}

		// the object's sphere collider as a trigger of that radius
		internal static SphereCollider SphereTrigger(GameObject aGo, float aRadius) {
			SphereCollider c = C<SphereCollider>(aGo);
			c.isTrigger = true;
			c.radius = aRadius;
			return c;
		}

		/// <summary>
		/// Sets the local position and returns the same object, so it can wrap a Go call in one
		/// expression.
		/// </summary>
		internal static GameObject At(GameObject aGo, float x, float y, float z) {
			aGo.transform.localPosition = new Vector3(x, y, z);
			return aGo;
		}

		/// <summary>
		/// The position is set in world space after parenting. The scale gives the box its size,
		/// because the object holds only a MeshRenderer.
		/// </summary>
		internal static GameObject Box(string aName, GameObject aParent, Vector3 aPos, Vector3 aScale, int aLayer) {
			GameObject go = Go(aName, aParent, typeof(MeshRenderer));
			go.transform.position = aPos;
			go.transform.localScale = aScale;
			go.layer = aLayer;
			return go;
		}

		/// <summary>
		/// Each toolkit lives on its own child "UIToolkit - name" under the UI root.
		/// </summary>
		static UIToolkit Kit(GameObject aUI, string aName) {
			return C<UIToolkit>(Go("UIToolkit - " + aName, aUI));
		}

		internal static void Build() {
			// The ring's layer 17 is set to ignore layer 10, which holds the ball and the
			// ObjectHelper (see Ball), so the flail's own parts don't collide with it.
			Physics.IgnoreLayerCollision(17, 10);
			for (int l = 0; l < 32; l++) if (l != 8 && l != 14 && l != 20 && l != 29) Physics.IgnoreLayerCollision(9, l); // the chain lies on ground and walls only
			GameObject level = Go("Level", null);
			// ground and walls: the level's !coll_ meshes, Game turns them into colliders
			Box("!coll_!talaj_floor", level, new Vector3(0, -1, 0), new Vector3(240, 2, 240), 0);
			for (int i = 0; i < 4; i++) {
				// Each pass sets one side of the square: i 0 gives x +120, i 1 z +120, i 2 x -120,
				// i 3 z -120. Even i makes a wall along z, odd i a wall along x.
				float s = i < 2 ? 1 : -1;
				bool x = i % 2 == 0;
				Box("!coll_!wall_" + i, level, x ? new Vector3(s * 120, 5, 0) : new Vector3(0, 5, s * 120),
					x ? new Vector3(2, 12, 240) : new Vector3(240, 12, 2), 0);
			}
			Box("!coll_!wall_south", level, new Vector3(0, 4, -19), new Vector3(30, 8, 2), 0);
			GameObject rect = Go("LevelRect", level);
			string[] corners = { "LU", "RU", "LL", "RL" };
			// The corners match the wall square: LU (-120,0,120), RU (120,0,120), LL
			// (-120,0,-120), RL (120,0,-120).
			for (int i = 0; i < 4; i++) At(Go(corners[i], rect), i % 2 == 0 ? -120 : 120, 0, i < 2 ? 120 : -120);
			// checkpoints: the start and one paid further on
			CheckPoint(level, 0, new Vector3(0, 0, 0), 0);
			// Checkpoint 1 sits at z 60 with a price of 30, while the start checkpoint is free.
			CheckPoint(level, 1, new Vector3(0, 0, 60), 30);

			// pickups near the start: the potion vanishes when taken, the others come back
			Type[] pus = { typeof(PU_HealthPotion), typeof(PU_BouncyBall), typeof(PU_SpeedUp), typeof(PU_AntiFirePotion) };
			for (int i = 0; i < pus.Length; i++) {
				GameObject pu = Go(pus[i].Name, level, typeof(MeshRenderer), typeof(SphereCollider));
				// They stand in a row at z 8 and x -8, -13, -18, -23, in the order of the array.
				pu.transform.position = new Vector3(-8 - 5 * i, 3, 8);
				SphereTrigger(pu, 2);
				// The cast requires every type in the array to derive from PU_Base.
				PU_Base b = (PU_Base)pu.AddComponent(pus[i]);
				b.mRootObject = pu;
				b.mEffectRoot = Go("Effect", pu, typeof(ParticleSystem));
				// A respawn time of 0 goes only to index 0, the health potion. The others come
				// back after 20.
				b.mRespawnTime = i == 0 ? 0 : 20;
			}
			// the tutorial levels report the ring's first rest at the start checkpoint
			if (Application.loadedLevelName.StartsWith("TileDungeonLearning")) {
				GameObject fun = Go("TutorialFunnel", level, typeof(SphereCollider), typeof(TutorialFunnel));
				// This is 3 above the start checkpoint at the origin, inside its trigger of radius
				// 4.
				fun.transform.position = new Vector3(0, 3, 0);
				SphereTrigger(fun, 3);
				C<TutorialFunnel>(fun).mReportText = "ring_docked";
			}
			// camera rig: CameraMove drives the main camera, which renders into FBO_Screen's quad
			GameObject rig = Go("CameraRig", null);
			GameObject cam = Go("Main Camera", rig, typeof(Camera), typeof(AudioListener));
			cam.tag = "MainCamera";
			CameraMove cm = C<CameraMove>(rig);
			cm.mTmpMainCamera = C<Camera>(cam);
			cm.mPrefab = cam;
			cm.mCameraTr = cam.transform;
			cm.mHandleSloping = true;
			GameObject fboCam = Go("FBO Camera", null, typeof(Camera));
			// The FBO camera is disabled, so it never renders by itself.
			C<Camera>(fboCam).enabled = false;
			GameObject fbo = Go("FBO_Screen", fboCam, typeof(MeshRenderer));
			fbo.transform.localScale = new Vector3(1, 1, 10);
			FBO_Screen f = C<FBO_Screen>(fbo);
			f.mCamera = C<Camera>(fboCam);
			// BA and JF are children on two opposite corners of a unit square centred on the
			// FBO_Screen object.
			f.BA = At(Go("BA", fbo), -0.5f, -0.5f, 0);
			f.JF = At(Go("JF", fbo), 0.5f, 0.5f, 0);

			// the UI: toolkits, HUD and the in-level frames
			GameObject ui = Go("UI", null, typeof(UI));
			GameObject gui = Go("GuiHandler", ui);
			UIToolkit game = Kit(ui, "ingame"), fade = Kit(ui, "fade"), after = Kit(ui, "afteringame"), menu = Kit(ui, "menu"),
				menuText = Kit(ui, "menutext"), pop = Kit(ui, "pop"), popText = Kit(ui, "poptext");
			Kit(ui, "helper");
			Gui_Pop[] pops = new Gui_Pop[3];
			// The pop type is the loop index cast to Gui_Pop.PopType. Gui_Skills below takes pops
			// 0, 1 and 2 as its health, damage and thunder pops.
			for (int i = 0; i < 3; i++) {
				pops[i] = C<Gui_Pop>(Go("Pop" + i, ui));
				pops[i].mToolkit = pop;
				pops[i].mPopType = (Gui_Pop.PopType)i;
			}
			foreach (Type t in new[] { typeof(Gui_PauseMenu), typeof(Gui_Restart), typeof(Gui_SkillInfo), typeof(Gui_Skills),
				typeof(Gui_Congrat), typeof(Gui_Reminder), typeof(Gui_Quest), typeof(Gui_Buy), typeof(Gui_SeriousBuy),
				typeof(Gui_AreYouSure), typeof(Gui_Loading) }) {
				// Substring(4) drops the "Gui_" prefix, so Gui_PauseMenu becomes the object "GUI -
				// pausemenu".
				Gui_Frame fr = (Gui_Frame)Go("GUI - " + t.Name.Substring(4).ToLower(), ui).AddComponent(t);
				bool p = t == typeof(Gui_SkillInfo) || t == typeof(Gui_Buy) || t == typeof(Gui_AreYouSure);
				fr.mToolkit = p ? pop : menu;
				fr.mFontToolkit = p ? popText : menuText;
				fr.mUsePopGui = p;
				// Pop frames sit at z -12 and the others at -4. Rows and columns sit one step
				// further, at -13 or -5.
				fr.mMainZ = p ? -12 : -4;
				fr.mRowZ = fr.mColumnZ = fr.mMainZ - 1;
				if (fr is Gui_AreYouSure ays) ays.mType = Gui_AreYouSure.AreYouSureType.EXIT_MENU;
				// the coin-buy frame opens only over the in-level shop, which keeps the menu mode
				fr.mChangeGuiToMenuMode = !(fr is Gui_SeriousBuy);
				if (fr is Gui_Skills sk) { sk.mHealthPop = pops[0]; sk.mDamagePop = pops[1]; sk.mThunderPop = pops[2]; }
				// Only the pause menu goes past this point, so the map toolkits and the GuiHandler
				// setup run exactly once.
				if (!(fr is Gui_PauseMenu pm)) continue;
				pm.mMapToolkit = Kit(ui, "map");
				pm.mOnMapToolkit = Kit(ui, "onmap");
				// the HUD right after the pause menu: its Update (Escape opens the pause menu) runs after the menu's, its Start before the other frames'
				GuiHandler gh = C<GuiHandler>(gui);
				gh.mToolkit = game; gh.mFadeToolkit = fade; gh.mAfterIngameToolkit = after; gh.mMenuToolkit = menu;
				gh.mMenuTextToolkit = menuText; gh.mPopToolkit = pop; gh.mPopTextToolkit = popText;
			}

			// Game is created after the level meshes, the camera rig and the UI, and just before
			// the level's parts are added.
			Go("Game", null, typeof(Game));
			ArenaParts(level);
		}

		/// <summary>
		/// The trigger radius is 4. The PriceTag is added before the CheckPoint, and cp.mPrice gets
		/// that same tag back through C.
		/// </summary>
		static void CheckPoint(GameObject aLevel, int aIndex, Vector3 aPos, int aPrice) {
			GameObject go = Go("CheckPoint" + aIndex, aLevel, typeof(MeshRenderer));
			go.transform.position = aPos;
			SphereTrigger(go, 4);
			C<PriceTag>(go).mPrice = aPrice; // the tag starts first: the start checkpoint's Start pays it
			CheckPoint cp = C<CheckPoint>(go);
			cp.mIndex = aIndex;
			cp.mEffectPosition = At(Go("EffectPosition", go), 0, 1, 0);
			cp.mEffectRoot = Go("EffectRoot", go, typeof(ParticleSystem));
			cp.mRenderer = C<MeshRenderer>(go);
			cp.mPrice = C<PriceTag>(go);
		}

		/// <summary>
		/// With these gaps the links start at z -0.42 (Capsule0) through -10.5 (Capsule24). The
		/// ball starts at -0.42*25 - 1.42 = -11.92.
		/// </summary>
		const int Links = 25;
		const float LinkGap = 0.42f, BallGap = 1.42f, RingGap = 0.1f; // the ring hangs close on the first link: a landed ring (no collisions while thrown) stays above the ground

		/// <summary>
		/// aGo must already hold a ConfigurableJoint and a Rigidbody, because GetComponent adds
		/// nothing. All three linear axes are Limited by aGap, and the Rigidbody it returns is the
		/// one the next link joins to.
		/// </summary>
		static Rigidbody Link(GameObject aGo, Rigidbody aTo, float aGap) {
			ConfigurableJoint j = aGo.GetComponent<ConfigurableJoint>();
			j.connectedBody = aTo;
			j.connectedAnchor = Vector3.zero;
			j.xMotion = j.yMotion = j.zMotion = ConfigurableJointMotion.Limited;
			j.linearLimit = new SoftJointLimit { limit = aGap };
			return aGo.GetComponent<Rigidbody>();
		}

		// the player's flail: the ring (Smashball) on a chain of links (Capsule0 at the ring .. Capsule24, layer 9) ending in the ball
		internal static GameObject Ball(string aSkin) {
			// The root is named like the registered prefab, "BallAll_" plus the skin.
			GameObject root = Go("BallAll_" + aSkin, null);
			GameObject ring = Go("Ring", root, typeof(Rigidbody), typeof(SphereCollider), typeof(AvatarCollison));
			ring.layer = 17;
			Smashball sb = C<Smashball>(ring);
			sb.mFingerRb = C<Rigidbody>(ring);
			sb.mFingerTr = ring.transform;
			sb.mRingCollider = C<SphereCollider>(ring);
			sb.mRingCollider.radius = 0.8f;
			Go("finger_ring", ring, typeof(MeshRenderer));
			sb.mRingHelper = Go("RingHelper", ring, typeof(AudioSource));
			GameObject snd = Go("SoundTrigger", ring, typeof(SphereCollider), typeof(SmashballSound));
			SphereTrigger(snd, 4);
			Go("FingerTrail", root, typeof(TrailRenderer));
			GameObject helper = Go("ObjectHelper", root, typeof(SphereCollider));
			helper.layer = 10;
			sb.mObjectHelperColl = helper.GetComponent<SphereCollider>();
			sb.mObjectHelperColl.isTrigger = true;
			sb.mObjectHelperTr = helper.transform;
			sb.mDevastator = Go("Devastator", root);
			sb.mSmokeField = Go("SmokeField", sb.mDevastator, typeof(ParticleEmitter));
			sb.mCircles = Go("Circles", sb.mDevastator, typeof(ParticleEmitter));
			// The chain is built outward from the ring, and each link joins the one before it.
			Rigidbody prev = sb.mFingerRb;
			for (int i = 0; i < Links; i++) {
				GameObject link = Go("Capsule" + i, root, typeof(Rigidbody), typeof(ConfigurableJoint), typeof(CapsuleCollider));
				link.transform.localPosition = new Vector3(0, 0, -LinkGap * (i + 1));
				link.layer = 9;
				// A radius of half the height makes each capsule a sphere of diameter 0.42, the
				// link spacing.
				link.GetComponent<CapsuleCollider>().radius = LinkGap / 2;
				link.GetComponent<CapsuleCollider>().height = LinkGap;
				// Capsule0 has no mesh child; it carries an AudioSource instead.
				if (i > 0) Go("mesh" + i, link, typeof(MeshRenderer));
				if (i == 0) link.AddComponent(typeof(AudioSource));
				prev = Link(link, prev, i == 0 ? RingGap : LinkGap);
			}
			GameObject ball = Go("Ball", root, typeof(Rigidbody), typeof(ConfigurableJoint), typeof(SphereCollider), typeof(ConstantForce), typeof(BallCollison));
			ball.transform.localPosition = new Vector3(0, 0, -LinkGap * Links - BallGap);
			Link(ball, prev, BallGap);
			ball.layer = 10;
			ball.GetComponent<ConstantForce>().enabled = false; // only a slider turns it on
			C<SphereCollider>(ball).radius = 1.2f;
			sb.mBallRb = ball.GetComponent<Rigidbody>();
			sb.mBallTr = ball.transform;
			sb.mBallCenterTr = Go("BallCenter", ball).transform;
			Go("SphereMesh", ball, typeof(MeshRenderer));
			sb.mSkin = (BallSkinType)Array.IndexOf(Skins, aSkin);
			return root;
		}

		internal static GameObject Coin(string aPath) {
			// The name is the text after the first '/', e.g. "Coin/GoldCoinPrefab" gives
			// "GoldCoinPrefab". With no '/', IndexOf returns -1 and the whole path is kept.
			GameObject go = Go(aPath.Substring(aPath.IndexOf('/') + 1), null, typeof(MeshRenderer), typeof(SphereCollider), typeof(Animation));
			go.layer = 16;
			C<SphereCollider>(go).radius = 1.5f;
			Coin c = C<Coin>(go);
			c.mPrefab = go;
			c.mRenderer = go.GetComponent<MeshRenderer>();
			// Copper is tested first, then Gold, then Potion. "Coin/CoinPrefab" matches none of
			// them and becomes SILVER.
			c.mType = aPath.Contains("Copper") ? CoinType.BRONZE : aPath.Contains("Gold") ? CoinType.GOLD : aPath.Contains("Potion") ? CoinType.BLOOD : CoinType.SILVER;
			Animation a = go.GetComponent<Animation>();
			// Both clips are empty and carry only a length; "idle" loops and "appear" plays once.
			a.AddClip(new AnimationClip { length = 0.6f }, "appear");
			a.AddClip(new AnimationClip { length = 1f, wrapMode = WrapMode.Loop }, "idle");
			return go;
		}

		internal static GameObject Debris(string aPath) {
			// As in Coin, a path with no '/' such as "DeszkaPrefab" keeps its full name.
			GameObject go = Go(aPath.Substring(aPath.IndexOf('/') + 1), null, typeof(MeshRenderer));
			C<ExplodeFly>(go).mShrapnel = aPath.Contains("shrapnel");
			return go;
		}
	}
}
