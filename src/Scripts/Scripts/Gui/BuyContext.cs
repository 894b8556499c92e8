// Why the real-money coin frame (Gui_SeriousBuy) was opened, or what it is showing.
[System.Serializable]
public enum BuyContext {
	AUTOPOP,
	CONNECTING,
	GAME_BUTTON,
	MENU_BUTTON,
	NOT_ENOUGH,
	NO_CONNECTION,
	STORE,
}
