// Stand-in for prime31's P31Prefs (iCloud key-value prefs): no iCloud here, every call writes through to UnityEngine.PlayerPrefs.
using UnityEngine;

public static class P31Prefs
{
	/// <summary>
	/// Fixed to false here, whereas prime31's property reports whether iCloud can be used on the
	/// device.
	/// </summary>
	public static bool iCloudAvailable { get { return false; } }

	public static void setString(string aKey, string aValue) { PlayerPrefs.SetString(aKey, aValue); }
	public static void setInt(string aKey, int aValue) { PlayerPrefs.SetInt(aKey, aValue); }
	public static void setFloat(string aKey, float aValue) { PlayerPrefs.SetFloat(aKey, aValue); }

	public static bool HasKey(string aKey) { return PlayerPrefs.HasKey(aKey); }
	public static string getString(string aKey) { return PlayerPrefs.GetString(aKey, ""); }
	public static int getInt(string aKey) { return PlayerPrefs.GetInt(aKey, 0); }
	public static float getFloat(string aKey) { return PlayerPrefs.GetFloat(aKey, 0f); }

	public static void removeObjectForKey(string aKey) { PlayerPrefs.DeleteKey(aKey); }

	public static bool synchronize()
	{
		PlayerPrefs.Save();
		return true;
	}
}
