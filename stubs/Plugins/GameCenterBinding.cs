// Stand-in for prime31's GameCenterBinding (Game Center sign-in and achievements): not available here; calls are logged and kept.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class GameCenterBinding
{
	public static readonly List<string> Calls = new List<string>();
	public static readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();

	public static bool isPlayerAuthenticated() { return false; }

	public static void authenticateLocalPlayer() { Keep("authenticateLocalPlayer(): Game Center not available, player stays signed out"); }

	public static void reportAchievement(string aId, float aPercent)
	{
		Achievements[aId] = aPercent;
		Keep("reportAchievement(" + aId + ", " + aPercent.ToString(CultureInfo.InvariantCulture) + ")");
	}

	public static void resetAchievements()
	{
		Achievements.Clear();
		Keep("resetAchievements()");
	}

	public static void showAchievements() { Keep("showAchievements()"); }

	public static void showCompletionBannerForAchievements() { Keep("showCompletionBannerForAchievements()"); }

	public static void TestReset()
	{
		Calls.Clear();
		Achievements.Clear();
	}

	static void Keep(string aCall)
	{
		Calls.Add(aCall);
		Debug.Log("GameCenter (stand-in, not available): " + aCall);
	}
}
