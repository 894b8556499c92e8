// Debris a destroyed object leaves.
[System.Serializable]
public enum DebrisType {
	NONE,
	BONE,
	BURNINGWOOD,
	METAL,
	ROCK,
	WOOD,
}
