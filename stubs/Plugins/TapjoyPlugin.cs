// Stand-in for the Tapjoy plug-in (TapjoyPlugin, TapjoyViewType: offer wall, video ads, tap points): no service; the balance is 0 until a test sets it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TapjoyViewType
{
	OFFERWALL,
	VIDEO_AD
}

public static class TapjoyPlugin
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action<int> tapPointsEarned;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action<string> spendTapPointsFailed;
	public static event Action<TapjoyViewType> viewOpened;
	public static event Action<TapjoyViewType> viewClosed;
	public static event Action videoAdStarted;
	public static event Action videoAdFailed;
	public static event Action videoAdCompleted;

	public static readonly List<string> Calls = new List<string>();
	static int sPoints;
	static int sReportedPoints;

	public static void EnableLogging(bool aEnable) { Keep("EnableLogging(" + aEnable + ")"); }

	public static void RequestTapjoyConnect(string aAppId, string aSecretKey) { RequestTapjoyConnect(aAppId, aSecretKey, null); }

	/// <summary>
	/// Reports success or failure at once from whether both ids are non-empty; the real plug-in
	/// contacts the Tapjoy service and answers later.
	/// </summary>
	public static void RequestTapjoyConnect(string aAppId, string aSecretKey, Dictionary<string, string> aOptions)
	{
		Keep("RequestTapjoyConnect(" + aAppId + ", " + aSecretKey + (aOptions == null ? "" : ", " + aOptions.Count + " options") + "): local stand-in, no network");
		if (string.IsNullOrEmpty(aAppId) || string.IsNullOrEmpty(aSecretKey)) { if (connectCallFailed != null) connectCallFailed(); }
		else if (connectCallSucceeded != null) connectCallSucceeded();
	}

	public static int QueryTapPoints() { return sPoints; }

	public static void GetTapPoints()
	{
		Keep("GetTapPoints(): " + sPoints);
		int earned = sPoints - sReportedPoints;
		sReportedPoints = sPoints;
		if (getTapPointsSucceeded != null) getTapPointsSucceeded(sPoints);
		if (earned > 0 && tapPointsEarned != null) tapPointsEarned(earned);
	}

	public static void SpendTapPoints(int aPoints)
	{
		if (aPoints <= 0 || aPoints > sPoints)
		{
			Keep("SpendTapPoints(" + aPoints + "): refused, balance " + sPoints);
			if (spendTapPointsFailed != null) spendTapPointsFailed("not enough tap points");
			return;
		}
		sPoints -= aPoints;
		sReportedPoints = Math.Min(sReportedPoints, sPoints);
		Keep("SpendTapPoints(" + aPoints + "): balance " + sPoints);
		if (spendTapPointsSucceeded != null) spendTapPointsSucceeded(sPoints);
	}

	public static void ShowDefaultEarnedCurrencyAlert() { Keep("ShowDefaultEarnedCurrencyAlert()"); }

	/// <summary>
	/// Shows nothing and raises no event, where the real call opens the offer wall.
	/// </summary>
	public static void ShowOffers() { Keep("ShowOffers(): no offer wall in this stand-in"); }

	public static void TestSetTapPoints(int aPoints)
	{
		sPoints = Math.Max(0, aPoints);
		if (sReportedPoints > sPoints) sReportedPoints = sPoints;
		Keep("TestSetTapPoints(" + aPoints + ")");
	}

	public static void TestVideoAdStarted() { if (videoAdStarted != null) videoAdStarted(); }
	public static void TestVideoAdCompleted() { if (videoAdCompleted != null) videoAdCompleted(); }

	static void Keep(string aCall)
	{
		Calls.Add(aCall);
		Debug.Log("Tapjoy (stand-in): " + aCall);
	}
}
