// Stand-in for prime31's GameCenterBinding (Game Center sign-in and achievements): not available here; calls are logged.
using System.Globalization;
using UnityEngine;

public static class GameCenterBinding
{
	public static void authenticateLocalPlayer() { Log("authenticateLocalPlayer(): Game Center not available, player stays signed out"); }

	public static void reportAchievement(string aId, float aPercent)
	{
		Log("reportAchievement(" + aId + ", " + aPercent.ToString(CultureInfo.InvariantCulture) + ")");
	}

	public static void resetAchievements()
	{
		Log("resetAchievements()");
	}

	public static void showAchievements() { Log("showAchievements()"); }

	public static void showCompletionBannerForAchievements() { Log("showCompletionBannerForAchievements()"); }

	static void Log(string aCall)
	{
		Debug.Log("GameCenter (stand-in, not available): " + aCall);
	}
}
