// Phase of an enemy jump (EnemyBase.mJumpState).
[System.Serializable]
public enum JumpState {
	NONE,
	FALL,
	FLYING,
	LAND,
	PREPARE,
	STARTFLY,
}
