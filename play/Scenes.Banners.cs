// The start screen's link banners: Menu_BannerCtrl and the GUITexture banners Banner0..n it finds by name, each with its link.
using UnityEngine;

public static partial class Scenes {
	static readonly string[] BannerLinks = { "http://www.studio.example/smashspinrage/", "http://www.studio.example/games/", "http://www.studio.example/news/" };

	static partial void AddBanners(GameObject aRoot) {
		var ctrl = new GameObject("Banners");
		ctrl.transform.parent = aRoot.transform;
		((Menu_BannerCtrl)ctrl.AddComponent(typeof(Menu_BannerCtrl))).HiddenButtonGuiStyle = new GUIStyle();
		for (int i = 0; i < BannerLinks.Length; i++) {
			var b = new GameObject("Banner" + i);
			b.transform.parent = ctrl.transform;
			((GUITexture)b.AddComponent(typeof(GUITexture))).texture = (Texture)Resources.Load("banner" + i, typeof(Texture2D));
			((Menu_BannerLink)b.AddComponent(typeof(Menu_BannerLink))).mLink = BannerLinks[i];
		}
	}
}
