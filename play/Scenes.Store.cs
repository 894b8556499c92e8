// The in-level shop: the "IngameStoreStore" prefab Game loads in every level (ball info pops, which start first, Menu_Store in game mode, its toolkits and skin-buy frame).
using UnityEngine;

public static partial class Scenes {
	static partial void RegisterStore() {
		Host.RegisterPrefab("IngameStoreStore", () => {
			var root = new GameObject("IngameStoreStore");
			var kits = new GameObject("StoreToolkits");
			kits.transform.parent = root.transform;
			UIToolkit Kit(string aName, string aTexture, Transform aParent) {
				var k = (UIToolkit)new GameObject("UIToolkit - " + aName).AddComponent(typeof(UIToolkit));
				k.transform.parent = aParent;
				if (aTexture != null) k.textureName = aTexture;
				return k;
			}
			var popKit = Kit("store pop", null, root.transform);
			var pops = new System.Collections.Generic.List<GameObject>();
			string[] names = { "cramp", "box_v2", "cube" };
			for (int i = 0; i < names.Length; i++) {
				var pop = (Gui_Pop)new GameObject("GUI - pop_" + names[i]).AddComponent(typeof(Gui_Pop));
				pop.transform.parent = root.transform;
				pop.mToolkit = popKit;
				pop.mMainZ = -14; pop.mRowZ = pop.mColumnZ = -15;
				pop.mPopType = Gui_Pop.PopType.POP_BALL_CRAMP + i;
				pops.Add(pop.gameObject);
			}
			var store = (Menu_Store)new GameObject("Store").AddComponent(typeof(Menu_Store));
			store.transform.parent = root.transform;
			store.mInGame = true;
			store.mInfoPops = pops;
			store.mToolKitRoot = kits;
			store.mStoreBgToolkit = Kit("store bg", "store.png", kits.transform);
			store.mStoreToolkit = Kit("store", "store_items.png", kits.transform);
			store.mToolkit = Kit("store buttons", null, kits.transform);
			store.mGradientToolkit = Kit("store gradient", null, kits.transform);
			// the shop's own coin-buy frame (no game pause): it leaves the menu mode to the shop when it closes
			var f = (Gui_StoreBuy)new GameObject("GUI - storebuy").AddComponent(typeof(Gui_StoreBuy));
			f.transform.parent = root.transform;
			f.mToolkit = Kit("store frames", "menu.png", root.transform);
			f.mMainZ = -12; f.mRowZ = f.mColumnZ = -13;
			f.mChangeGuiToMenuMode = false;
			return root;
		});
	}
}
