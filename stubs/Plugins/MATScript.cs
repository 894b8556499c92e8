// Stand-in for MobileAppTracking's MATScript (install/purchase tracking): nothing is sent; each call is logged and kept in Calls.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class MATScript
{
	public static readonly List<string> Calls = new List<string>();

	public static void Init(string aPackageName, string aKey) { Keep("Init(" + aPackageName + ", " + aKey + ")"); }

	public static void Track(string aEventId, bool aFlag, double aRevenue, string aCurrencyCode)
	{
		Keep("Track(" + aEventId + ", " + aFlag + ", " + aRevenue.ToString(CultureInfo.InvariantCulture) + ", " + aCurrencyCode + ")");
	}

	public static void TestReset() { Calls.Clear(); }

	static void Keep(string aCall)
	{
		Calls.Add(aCall);
		Debug.Log("MAT (stand-in, not sent): " + aCall);
	}
}
