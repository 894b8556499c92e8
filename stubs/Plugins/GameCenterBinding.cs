// Stand-in for prime31's GameCenterBinding (Game Center sign-in and achievements): not available here; calls are logged.
using System.Globalization;
using UnityEngine;

public static class GameCenterBinding
{
	public static void authenticateLocalPlayer() { Keep("authenticateLocalPlayer(): Game Center not available, player stays signed out"); }

	public static void reportAchievement(string aId, float aPercent)
	{
		Keep("reportAchievement(" + aId + ", " + aPercent.ToString(CultureInfo.InvariantCulture) + ")");
	}

	public static void resetAchievements()
	{
		Keep("resetAchievements()");
	}

	public static void showAchievements() { Keep("showAchievements()"); }

	public static void showCompletionBannerForAchievements() { Keep("showCompletionBannerForAchievements()"); }

	static void Keep(string aCall)
	{
		Debug.Log("GameCenter (stand-in, not available): " + aCall);
	}
}
