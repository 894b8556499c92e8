// The scenes and prefabs that Unity's scene files would hold: which GameObjects, which components, which field values.
using UnityEngine;

public static partial class Scenes {
	public const string Boot = "StartMovie";

	public static void Register() {
		Host.RegisterScene(Boot, () => {});
	}
}
