// What a spawned enemy does first.
[System.Serializable]
public enum EnemySpawnMode {
	GUARD,
	SMOKESPAWN_THEN_HUNT,
	STAND_THEN_HUNT,
	AIRBORN,
}
