// Special destroyable objects.
[System.Serializable]
public enum SpecialType {
	NONE,
	SNOWMAN,
	SWORDHOLDER,
}
