// How an EnemySpawn spawns: one at a time, or continuously.
[System.Serializable]
public enum SpawnStyle {
	/// <summary>
	/// Unity stores enum fields by numeric value, so reordering these would change the style of
	/// existing spawns.
	/// </summary>
	CONTINIOUS,
	ONE_BY_ONE,
}
