/*
 * Starts several analytics SDKs once per run, then turns game events and purchases into tracking
 * calls. The Report overloads fill one shared dictionary with category strings, a value and a
 * one-based level, then send it as a named custom event. RevenueTracking converts a purchase price
 * and reports it to two services. StartSession should run before any report call.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameAnalytics : MonoBehaviour
{
	static public bool gSessionStarted = false;
	static public bool gLog = false;
	
	/// <summary>
	/// Every Report call reuses this dictionary and clears it first, so a caller must not keep it
	/// after the call.
	/// </summary>
	static public Dictionary<string,string> gDictionary = new Dictionary<string, string>();
	
	public static void StartSession()
	{
		// The flag is set only after every SDK call below returns, so a call that throws partway
		// repeats the whole setup next time.
		if(gSessionStarted) return;
		
		
		
		if(gLog)Debug.Log("GameAnalytics startsession");
		Common.Log("GA - GameAnalytics startsession");
		
		
		
		KontagentBinding.startSession("YOUR_KONTAGENT_API_KEY", Debug.isDebugBuild);
		
		Common.Log("GA - KontagentBinding.startSession completed");
				
		KontagentBinding.disableDebug();
		KontagentBinding.sendDeviceInformation(null);
		
		Common.Log("GA - KontagentBinding setup completed");
		
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY",false,false);
		
		Common.Log("GA - FlurryBinding.startSession completed");
		
		
		
		MATScript.Init("com.talnoria.smashspinrage", "YOUR_MAT_KEY");
		
		Common.Log("GA - MATScript.Init completed");
		
		gSessionStarted = true;
	}
	
	public static void EndSession()
	{
		if(gLog) Common.Log("GameAnalytics endsession");
		KontagentBinding.stopSession();
	}
	
	public static int GetLevelIndex()
	{
		// 0xFF means no level, and Report sends it without adding one.
		int eLevel = 0xFF;
		

		// On the start screen the last played level is used; elsewhere the current game's level is
		// used, if a game object exists.
		if(Application.loadedLevelName == "StartScreen")
			eLevel = Menu_StartScreen.gLastLevelIndex;
		else if(Game.The)
			eLevel = Game.The.mLevelIndex;

		return eLevel;
	}
	
	public static void ReportE(string aSt2, string aSt3, string aName, int aV) { Report("economy", aSt2, aSt3, aName, aV, GetLevelIndex());}
	public static void ReportE(string aSt2, string aSt3, string aName, int aV, int aLevel) { Report("economy", aSt2, aSt3, aName, aV, aLevel);}
	
	public static void ReportG(string aName)
	{ int eV = Smashball.GetCoins(); Report("gameplay", string.Empty, string.Empty, aName, eV, GetLevelIndex());}
	
	public static void ReportG(string aSt2, string aName)
	{ int eV = Smashball.GetCoins(); Report("gameplay", aSt2, string.Empty, aName, eV, GetLevelIndex());}
	
	public static void ReportP(int aV)
	{ Report("progression", "level_tracking", string.Empty, "level_up", aV, GetLevelIndex());}
		
	public static void ReportT(string aName)
	{ int eV = Smashball.GetCoins(); Report("tutorial", string.Empty, string.Empty, aName, eV, 1);}
	
	public static void Report(string aSt1, string aSt2, string aSt3, string aName, int aV, int aLevel)
	{		
		gDictionary.Clear();
		
		// Empty category strings are left out of the event, but v and l are always sent.
		if(aSt1 != string.Empty)	gDictionary.Add("st1", aSt1);
		if(aSt2 != string.Empty)	gDictionary.Add("st2", aSt2);
		if(aSt3 != string.Empty)	gDictionary.Add("st3", aSt3);
		gDictionary.Add("v", aV.ToString());
		int eLevel = aLevel;
		// Shifts to one-based numbering, so index 0 is sent as l = 1, while 0xFF is sent as 255.
		if(aLevel != 0xFF) eLevel += 1;
				
		gDictionary.Add("l", eLevel.ToString());
		
		KontagentBinding.customEvent(aName, gDictionary);
		
		if(gLog) Debug.Log("n : "+aName+" s1 : "+aSt1+" s2 : "+aSt2+" s3 : "+aSt3+" v : "+aV.ToString() + " l : "+eLevel.ToString());
	}
	
	public static void RevenueTracking(int aCent, string aProductID)
	{
		// Stays -1 for any unlisted currency, which skips the first revenue report but not the MAT
		// tracking below.
		float dollarValue = -1;

		float centValue = (float)aCent;
		string eCurrencyCode = BuyListenerBase.The.GetCurrencyCode(aProductID);
		
		switch(eCurrencyCode)
		{
			// USD stays in cents, while the other codes divide by a fixed rate, e.g. 100 EUR cents
			// gives 100 / 0.763 ≈ 131.06, sent as 131.
			case "USD": dollarValue = centValue;break;
			case "CAD": dollarValue = centValue / 1.02f;break;
			case "EUR": dollarValue = centValue / 0.763f;break;
			case "GBP": dollarValue = centValue / 0.644f;break;
			case "JPY": dollarValue = centValue / 98.073f;break;
			case "CNY": dollarValue = centValue / 6.1596f;break;
		}
		
		if(dollarValue > 0)
		{
			Common.Log(centValue + " KontagentBinding revenueTracking : " + dollarValue + " currency code : "+eCurrencyCode);
			KontagentBinding.revenueTracking((int)dollarValue, null);
		}
		
		// A product matched by none of the checks below is tracked with an empty id.
		string eMatID = string.Empty;
		
		if(aProductID == BuyListenerBase.gProductIDs[0]) eMatID = "71395038";
		if(aProductID == BuyListenerBase.gProductIDs[1]) eMatID = "71396390";
		if(aProductID == BuyListenerBase.gProductIDs[2]) eMatID = "71397618";
		if(aProductID == BuyListenerBase.gProductIDs[3]) eMatID = "71398864";
		if(aProductID == BuyListenerBase.gProductIDs[4]) eMatID = "71400234";
		if(aProductID == BuyListenerBase.gProductIDs[5]) eMatID = "823029660";
		if(aProductID == BuyListenerBase.gProductIDs[6]) eMatID = "823029674";
		
		Common.Log("MAT track : " + (aCent/100f) + "  "+eCurrencyCode + " mat id : " + eMatID);
		
		MATScript.Track(eMatID, true, (double)(aCent/100f), eCurrencyCode);
	}
}
