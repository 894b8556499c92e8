// Test helper for the plug-in stand-ins in this folder: puts every plug-in's static state (events, kept calls, balances) back to a fresh start.
public static class PluginStandIns
{
	public static void TestResetAll()
	{
		GoogleIAB.TestReset();
		TapjoyPlugin.TestReset();
		GameCenterBinding.TestReset();
		KontagentBinding.TestReset();
		FlurryAndroid.TestReset();
		MATScript.TestReset();
		IddictionPluginRegular.TestReset();
	}
}
