// The scenes and prefabs that Unity's scene files would hold: which GameObjects, which components, which field values.
// Each group of scenes is built in its own file (Scenes.<Group>.cs).
using UnityEngine;

public static partial class Scenes {
	public const string Boot = "StartMovie";

	public static void Register() {
		Time.fixedDeltaTime = 0.005f; // the project's Fixed Timestep (TimeManager, not in the scripts): the step the enemies' walk forces fit
		RegisterStart();
		RegisterIntro();
		RegisterArena();
		RegisterStore();
	}

	static partial void RegisterStart();
	static partial void RegisterIntro();
	static partial void RegisterArena();
	static partial void RegisterStore();
}
