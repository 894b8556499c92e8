// Stand-in for the Iddiction cross-promotion SDK (IddictionPluginRegular): no promotion is shown; each call is logged.
using UnityEngine;

public static class IddictionPluginRegular
{
	public static bool Initialized { get; private set; }

	public static void InitializeSDK(string aAppName, string aAppKey)
	{
		Initialized = true;
		Log("InitializeSDK(" + aAppName + ", " + aAppKey + ")");
	}

	public static void ShowPromotion() { Log(Initialized ? "ShowPromotion()" : "ShowPromotion() before InitializeSDK"); }

	static void Log(string aCall)
	{
		Debug.Log("Iddiction (stand-in, nothing shown): " + aCall);
	}
}
