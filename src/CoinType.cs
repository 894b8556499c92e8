// Kind of a dropped coin; BLOOD is a health potion, CHANGED splits a value into coins.
[System.Serializable]
public enum CoinType {
	/// <summary>
	/// Unity stores enum fields by value, so reordering these members changes saved data.
	/// </summary>
	BLOOD,
	BRONZE,
	CHANGED,
	GOLD,
	SILVER,
}
