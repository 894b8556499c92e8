// Stand-in for the Iddiction cross-promotion SDK (IddictionPluginRegular): no promotion is shown; each call is logged and kept in Calls.
using System.Collections.Generic;
using UnityEngine;

public static class IddictionPluginRegular
{
	public static readonly List<string> Calls = new List<string>();
	public static bool Initialized { get; private set; }

	public static void InitializeSDK(string aAppName, string aAppKey)
	{
		Initialized = true;
		Keep("InitializeSDK(" + aAppName + ", " + aAppKey + ")");
	}

	public static void ShowPromotion() { Keep(Initialized ? "ShowPromotion()" : "ShowPromotion() before InitializeSDK"); }

	public static void TestReset()
	{
		Calls.Clear();
		Initialized = false;
	}

	static void Keep(string aCall)
	{
		Calls.Add(aCall);
		Debug.Log("Iddiction (stand-in, nothing shown): " + aCall);
	}
}
