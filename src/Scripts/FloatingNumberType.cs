// Style of a floating number.
[System.Serializable]
public enum FloatingNumberType {
	COIN,
	DAMAGE,
	HEALTH,
	PRICE,
}
