// Stand-in for MobileAppTracking's MATScript (install/purchase tracking): nothing is sent; each call is logged.
using System.Globalization;
using UnityEngine;

public static class MATScript
{
	public static void Init(string aPackageName, string aKey) { Log("Init(" + aPackageName + ", " + aKey + ")"); }

	public static void Track(string aEventId, bool aFlag, double aRevenue, string aCurrencyCode)
	{
		Log("Track(" + aEventId + ", " + aFlag + ", " + aRevenue.ToString(CultureInfo.InvariantCulture) + ", " + aCurrencyCode + ")");
	}

	static void Log(string aCall)
	{
		Debug.Log("MAT (stand-in, not sent): " + aCall);
	}
}
