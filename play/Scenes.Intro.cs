// The "GameIntro" scene: the intro slide show (Menu_Intro on its fade, text and button toolkits), the slides, UI and Gui_Loading.
using UnityEngine;

public static partial class Scenes {
	static partial void RegisterIntro() {
		Host.RegisterScene("GameIntro", () => {
			new GameObject("UI").AddComponent(typeof(UI));
			for (int i = 0; i < 9; i++) Kit("IntroSlide" + i);
			var loading = new GameObject("Gui_Loading").AddComponent(typeof(Gui_Loading)) as Gui_Loading;
			loading.mToolkit = Kit("LoadingToolkit");
			loading.mCreateOwnFont = true;
			loading.enabled = false;
			var intro = new GameObject("Intro").AddComponent(typeof(Menu_Intro)) as Menu_Intro;
			intro.mToolkit = Kit("FadeToolkit");
			intro.mTextToolkit = Kit("TextToolkit");
			intro.mButtonToolkit = Kit("ButtonToolkit");
			intro.mMusic = new AudioClip { name = "music_intro", length = 104f };
		});
	}

	static UIToolkit Kit(string aName) {
		return new GameObject(aName).AddComponent(typeof(UIToolkit)) as UIToolkit;
	}
}
