// Stand-in for prime31's KontagentBinding (Kontagent analytics): nothing is sent; each call is logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class KontagentBinding
{
	public static void startSession(string aApiKey, bool aDebugBuild)
	{
		Log("startSession(" + aApiKey + ", " + aDebugBuild + ")");
	}

	public static void stopSession()
	{
		Log("stopSession()");
	}

	public static void disableDebug() { Log("disableDebug()"); }

	public static void sendDeviceInformation(Dictionary<string, string> aInfo) { Log("sendDeviceInformation(" + Describe(aInfo) + ")"); }

	public static void customEvent(string aName, Dictionary<string, string> aParams) { Log("customEvent(" + aName + ", " + Describe(aParams) + ")"); }

	public static void revenueTracking(int aValue, Dictionary<string, string> aParams) { Log("revenueTracking(" + aValue + ", " + Describe(aParams) + ")"); }

	static string Describe(Dictionary<string, string> aParams)
	{
		if (aParams == null) return "null";
		return "{" + string.Join(", ", aParams.Select(p => p.Key + "=" + p.Value)) + "}";
	}

	static void Log(string aCall)
	{
		Debug.Log("Kontagent (stand-in, not sent): " + aCall);
	}
}
