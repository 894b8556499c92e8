// Sound set of a destroyable object (the game's own, not UnityEngine.AudioType).
[System.Serializable]
public enum AudioType {
	NONE,
	CLAY,
	FIERY,
	IRON,
	IRONGATE,
	IRON_2,
	MUSHROOM,
	POTTERY,
	SILENT,
	STONE,
	TREE,
	WOOD,
}
