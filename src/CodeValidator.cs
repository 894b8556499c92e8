// Check of an unlock code typed in the shop (Menu_Store). No valid code is known, so every code is refused.
[System.Serializable]
public class CodeValidator {
	/// <summary>
	/// The argument is never read, so null input returns false without throwing.
	/// </summary>
	public static bool IsValid (string aCode) {
		return false;
	}
}
