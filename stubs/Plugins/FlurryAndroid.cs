// Stand-in for prime31's FlurryAndroid (Flurry analytics): nothing is sent; each call is logged and kept in Calls.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static readonly List<string> Calls = new List<string>();

	public static void onStartSession(string aApiKey, bool aFlagA, bool aFlagB)
	{
		string call = "onStartSession(" + aApiKey + ", " + aFlagA + ", " + aFlagB + ")";
		Calls.Add(call);
		Debug.Log("Flurry (stand-in, not sent): " + call);
	}

	public static void TestReset() { Calls.Clear(); }
}
