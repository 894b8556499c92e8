// Stand-in for prime31's FlurryAndroid (Flurry analytics): nothing is sent; each call is logged.
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string aApiKey, bool aFlagA, bool aFlagB)
	{
		Debug.Log("Flurry (stand-in, not sent): onStartSession(" + aApiKey + ", " + aFlagA + ", " + aFlagB + ")");
	}
}
