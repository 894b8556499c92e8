// World of a level, from its scene name (Game.GetLevelType).
[System.Serializable]
public enum LevelType {
	UNDEFINED,
	DUNGEON,
	NORTHPOLE,
	SWAMP,
}
