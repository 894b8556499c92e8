// The boot scene (Menu_StartMovie) and "StartScreen" (title, level map, options, credits, language, store, frames): their objects and field values.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The body is in Scenes.Banners.cs, which hangs the link banners under the GameObject it is
	/// given.
	/// </summary>
	static partial void AddBanners(GameObject aRoot);

	static partial void RegisterStart() {
		// The boot scene, loaded first by Program: camera and UI, then Menu_StartMovie with its
		// five toolkits, each on its own top-level object.
		Host.RegisterScene(Boot, () => {
			StartParts.Ui();
			var m = StartParts.Add<Menu_StartMovie>(new GameObject("StartMovie"));
			m.mLogoToolkit = StartParts.Kit("logo");
			m.mLightToolkit = StartParts.Kit("light");
			m.mLogoFrontToolkit = StartParts.Kit("logo front");
			m.mLoadingToolkit = StartParts.Kit("loading");
			m.mFadeToolkit = StartParts.Kit("fade");
		});
		// Builds the whole menu, then adds the banners under the same UI object the menu hangs
		// from.
		Host.RegisterScene("StartScreen", () => {
			var ui = StartParts.StartScreen();
			AddBanners(ui); // a partial call: its argument must be built before, or the call drops it
		});
	}

	static class StartParts {
		internal static T Add<T>(GameObject aGO) where T : Component {
			return (T)aGO.AddComponent(typeof(T));
		}

		internal static GameObject Go(string aName, Transform aParent = null) {
			var g = new GameObject(aName);
			if (aParent != null) g.transform.parent = aParent;
			return g;
		}

		/// <summary>
		/// Toolkit objects are named "UIToolkit - " plus the name; the texture name is only set
		/// when one is given, otherwise the toolkit keeps its own.
		/// </summary>
		internal static UIToolkit Kit(string aName, Transform aParent = null, string aTexture = null) {
			var k = Add<UIToolkit>(Go("UIToolkit - " + aName, aParent));
			if (aTexture != null) k.textureName = aTexture;
			return k;
		}

		/// <summary>
		/// The camera object and the UI object are both top-level; the UI object is returned as the
		/// parent for the menu.
		/// </summary>
		internal static GameObject Ui() {
			var cam = Go("Main Camera");
			cam.tag = "MainCamera";
			Add<Camera>(cam);
			Add<AudioListener>(cam);
			var ui = Go("UI");
			Add<UI>(ui);
			return ui;
		}

		/// <summary>
		/// Rows and columns sit one below the main Z: a frame at -10 gets -11 for both.
		/// </summary>
		static T Frame<T>(string aName, UIToolkit aKit, int aZ, Transform aRoot) where T : Gui_Frame {
			var f = Add<T>(Go("GUI - " + aName, aRoot));
			f.mToolkit = aKit;
			f.mMainZ = aZ;
			f.mRowZ = aZ - 1;
			f.mColumnZ = aZ - 1;
			return f;
		}

		internal static GameObject StartScreen() {
			var ui = Ui();
			var root = ui.transform;
			var s = Add<Menu_StartScreen>(Go("StartScreen", root));
			s.mBgToolkit = Kit("background", root);
			s.mToolkit = Kit("menu", root);
			s.mAfter2Toolkit = Kit("after2", root);
			s.mAfter3Toolkit = Kit("after3", root);
			s.mPopToolkit = Kit("pop", root);
			s.mPopTextToolkit = Kit("pop text", root);

			// frames: the menu background first (the level map shows it in its Start)
			var frames = Kit("frame", root, "menu.png");
			var pics = Kit("frame pics", root, "rewards.png");
			var bg = Frame<Gui_MenuBG>("menubg", Kit("menubg", root, "menu.png"), 10, root);
			bg.mMenuBG = true;
			bg.mUseFadeScreen = false;
			// Among these frames, loading uses -20, seriousbuy -12 and the rest -10.
			Frame<Gui_Loading>("loading", frames, -20, root);
			Frame<Gui_Info>("info", frames, -10, root);
			Frame<Gui_AreYouSure>("areyousure", frames, -10, root).mType = Gui_AreYouSure.AreYouSureType.RESET_GAME;
			Frame<Gui_Reward>("reward", frames, -10, root);
			Frame<Gui_Buy>("buy", frames, -10, root);
			Frame<Gui_StoreBuy>("storebuy", frames, -10, root);
			Frame<Gui_Unlocker>("unlocker", frames, -10, root);
			Frame<Gui_SeriousBuy>("seriousbuy", frames, -12, root);
			Frame<Gui_SpecialOffer>("specialoffer", frames, -10, root);
			Frame<Gui_Daily>("daily", frames, -10, root).mPicToolkit = pics;
			Frame<Gui_AppODay>("appoday", frames, -10, root).mPicToolkit = pics;

			Add<Menu_Options>(Go("Options", root)).mToolkit = Kit("options", root);
			var credits = Add<Menu_Credits>(Go("Credits", root));
			credits.mToolkit = Kit("credits", root);
			credits.mGradientToolkit = Kit("credits gradient", root);
			Add<Menu_Lang>(Go("Languages", root)).mToolkit = Kit("languages", root);

			// info pops start before the store cards that place them
			var pops = new[] { "cramp", "box_v2", "cube" };
			// Filled in the order of pops, so the store receives cramp, box_v2, cube.
			var infoPops = new GameObject[3];
			for (int i = 0; i < pops.Length; i++) {
				var pop = Add<Gui_Pop>(Go("GUI - pop_" + pops[i], root));
				pop.mToolkit = s.mPopToolkit;
				// Set by hand to the same pattern Frame uses: main -14, rows and columns -15.
				pop.mMainZ = -14; pop.mRowZ = pop.mColumnZ = -15;
				// Adds the index to the first pop type, so this relies on PopType listing the
				// three ball pops one after another in the order of pops.
				pop.mPopType = Gui_Pop.PopType.POP_BALL_CRAMP + i;
				infoPops[i] = pop.gameObject;
			}

			var store = Add<Menu_Store>(Go("Store", root));
			store.mInfoPops.AddRange(infoPops);
			// The store's toolkits hang under their own StoreToolkits child, which the store also
			// gets as mToolKitRoot.
			var storeRoot = Go("StoreToolkits", root);
			store.mToolKitRoot = storeRoot;
			store.mStoreBgToolkit = Kit("store bg", storeRoot.transform, "store.png");
			store.mStoreToolkit = Kit("store", storeRoot.transform, "store_items.png");
			store.mToolkit = Kit("store buttons", storeRoot.transform);
			store.mGradientToolkit = Kit("store gradient", storeRoot.transform);
			// Parented to nothing, so it sits outside the UI tree, as do the music player and
			// Audio below.
			Add<TapJoyHandler>(Go("TapJoyHandler"));
			// the level map starts last: the other pages hide the menu background and coins in their Start
			var map = Add<Menu_LevelSelect>(Go("LevelSelect", root));
			map.mToolkit = Kit("map", root);
			map.mAfterToolkit = Kit("map after", root);
			map.mGradientToolkit = Kit("map gradient", root);
			map.mMapSelectToolkit = Kit("mapselect", root, "mapselect_frame.png");
			// Each name gives a toolkit "locked <name>" on locked_<name>.png, e.g. golem on
			// locked_golem.png; the assignments below take them by index, so their order must
			// match this array.
			string[] locked = { "dungeon", "swamp", "winter", "golem", "spider", "knight", "geisha", "mastodon" };
			var kits = new UIToolkit[locked.Length];
			for (int i = 0; i < locked.Length; i++) kits[i] = Kit("locked " + locked[i], root, "locked_" + locked[i] + ".png");
			map.mLockedDungeonToolkit = kits[0]; map.mLockedSwampToolkit = kits[1]; map.mLockedWinterToolkit = kits[2];
			map.mLockedGolemToolkit = kits[3]; map.mLockedSpiderToolkit = kits[4]; map.mLockedKnightToolkit = kits[5];
			map.mLockedGeishaToolkit = kits[6]; map.mLockedMastodonToolkit = kits[7];
			var rect = Go("LevelRect", root);
			Add<LevelRect>(rect);
			// One empty UIToolkit child per level, named exactly as its scene.
			foreach (string level in Levels) Add<UIToolkit>(Go(level, rect.transform));

			Add<MenuMusicPlayer>(Go("MenuMusicPlayer"));
			Add<Audio>(Go("Audio"));
			// Returned so the StartScreen registration can hang the banners under it.
			return ui;
		}

	// the 26 level scenes of Menu_LevelSelect (LevelDesc finds each icon object by its scene name)
		internal static readonly string[] Levels = {
		"TileDungeonLearningStart", "TileDungeonLearning", "SwampArena", "TileDungeon0", "TileDungeon_Arena_Octogon",
		"TileDungeon_Catapult", "SwampX", "SwampHighway", "SwampCircle", "Swamp", "SwampNoRetreat", "TileDungeonPyramidInv",
		"TileDungeon_StairwayToHeaven", "TileDungeon_BridgeArena", "TileDungeon_MineMaze", "TileDungeon_SegmentedLevel",
		"TileDungeonPyramid", "SwampFinger5", "NorthPoleTop", "NorthPole02", "NorthPole03", "NorthPole01",
		"NorthPoleConstruction", "TileDungeon_Pillars", "TileDungeon_Arena", "TileDungeon_Credits" };
	}
}
