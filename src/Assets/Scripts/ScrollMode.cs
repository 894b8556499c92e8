// State of the swiped carousels (level select, shop).
[System.Serializable]
public enum ScrollMode {
	IDLE,
	FORCEBACK,
	LEFT,
	RIGHT,
}
