// Kind of a shop product; RANDOM asks the shop to centre on any product.
[System.Serializable]
public enum StoreProductType {
	BALLSKIN,
	COINS,
	RANDOM,
	TAPJOY,
}
