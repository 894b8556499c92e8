// Stand-in for the studio's native device bridge (NativeCodeConnection): answers as a tablet; SMASHBALL_DEVICE names the model (e.g. "iPad1,1").
using System;
using UnityEngine;

public static class NativeCodeConnection
{
	public const string DefaultDevice = "Android Tablet";

	public static bool IsPhone() { return false; }

	public static string GetDeviceInfo()
	{
		string device = Environment.GetEnvironmentVariable("SMASHBALL_DEVICE");
		return string.IsNullOrEmpty(device) ? DefaultDevice : device;
	}

	public static void Log(string aText) { Debug.Log(aText); }
}
