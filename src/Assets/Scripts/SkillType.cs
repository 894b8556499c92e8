// The three skills a ball levels up with skill points.
[System.Serializable]
public enum SkillType {
	DAMAGE,
	HEALTH,
	THUNDER,
}
