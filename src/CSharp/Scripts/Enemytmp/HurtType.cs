// What hurt an enemy or an object.
[System.Serializable]
public enum HurtType {
	BALL,
	BOSS,
	EXPLODE,
	FALL,
	THUNDER,
}
