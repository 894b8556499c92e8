// Stand-in for prime31's GoogleIAB (Google Play in-app billing): takes no payment; the inventory comes from its own catalogue
// of the products registered for the game, purchases fail unless a test arms one.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleSkuInfo
{
	public string productId;
	public string price;
	public string priceCurrencyCode;

	/// <summary>
	/// The currency code is always USD here, whereas the real plug-in fills it from Google Play's
	/// answer.
	/// </summary>
	public GoogleSkuInfo(string aProductId, string aPrice)
	{
		productId = aProductId;
		price = aPrice;
		priceCurrencyCode = "USD";
	}
}

public static class GoogleIAB
{
	public const string BillingUnavailable = "billing unavailable: this build takes no payment";

	public static event Action billingSupportedEvent;
	public static event Action<List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;

	static readonly List<Action> sPending = new List<Action>();
	static readonly Dictionary<string, GoogleSkuInfo> sInventory = new Dictionary<string, GoogleSkuInfo>();
	static GameObject sPump;
	static bool sInitialized;
	static int sNextPurchase;

	public static void init(string aPublicKey)
	{
		Keep("init(" + aPublicKey + ")");
		sInitialized = true;
		Later(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
	}

	// the store's catalogue: the products registered for the game on Google Play and their prices
	static readonly Dictionary<string, string> sCatalogue = new Dictionary<string, string>
	{
		{ "com.talnoria.smashspinrage.coinpack1", "$0.99" },
		{ "com.talnoria.smashspinrage.coinpack2", "$1.99" },
		{ "com.talnoria.smashspinrage.coinpack3", "$3.99" },
		{ "com.talnoria.smashspinrage.coinpack4", "$7.99" },
		{ "com.talnoria.smashspinrage.coinpack5", "$14.99" },
		{ "com.talnoria.smashspinrage.specialoffer1", "$1.99" },
		{ "com.talnoria.smashspinrage.specialoffer2", "$7.99" }
	};

	/// <summary>
	/// Answers from the fixed catalogue below, silently dropping unknown ids, instead of querying
	/// Google Play.
	/// </summary>
	public static void queryInventory(string[] aSkus)
	{
		Keep("queryInventory(" + (aSkus == null ? 0 : aSkus.Length) + " products)");
		if (!sInitialized)
		{
			Later(() => { if (queryInventoryFailedEvent != null) queryInventoryFailedEvent("billing not initialised: call init first"); });
			return;
		}
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		foreach (string sku in aSkus ?? new string[0])
		{
			string price;
			if (sku == null || !sCatalogue.TryGetValue(sku, out price)) continue;
			GoogleSkuInfo info = new GoogleSkuInfo(sku, price);
			sInventory[sku] = info;
			found.Add(info);
		}
		Later(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(found); });
	}

	/// <summary>
	/// Never opens a purchase flow: unless TestCompleteNextPurchase or TestCancelNextPurchase ran
	/// first, a known product fails with BillingUnavailable.
	/// </summary>
	public static void purchaseProduct(string aProductId)
	{
		int outcome = sNextPurchase;
		sNextPurchase = 0;
		string error = null;
		if (!sInitialized) error = "billing not initialised: call init first";
		else if (string.IsNullOrEmpty(aProductId) || !sInventory.ContainsKey(aProductId)) error = "item unavailable: " + aProductId;
		else if (outcome == 0) error = BillingUnavailable;
		if (error == null && outcome < 0)
		{
			Keep("purchaseProduct(" + aProductId + "): cancelled");
			Later(() => { if (purchaseCancelledEvent != null) purchaseCancelledEvent(aProductId); });
		}
		else if (error == null)
		{
			Keep("purchaseProduct(" + aProductId + "): succeeded (armed by a test)");
			Later(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(aProductId); });
		}
		else
		{
			Keep("purchaseProduct(" + aProductId + "): failed, " + error);
			Later(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error); });
		}
	}

	public static void TestCompleteNextPurchase() { sNextPurchase = 1; }

	public static void TestCancelNextPurchase() { sNextPurchase = -1; }

	internal static void Pump()
	{
		if (sPending.Count == 0) return;
		Action[] due = sPending.ToArray();
		sPending.Clear();
		foreach (Action raise in due) raise();
	}

	static void Later(Action aRaise)
	{
		sPending.Add(aRaise);
		if (!sPump)
		{
			sPump = new GameObject("GoogleIABEvents");
			sPump.AddComponent(typeof(GoogleIABEventPump));
			UnityEngine.Object.DontDestroyOnLoad(sPump);
		}
	}

	static void Keep(string aCall)
	{
		Debug.Log("GoogleIAB (stand-in): " + aCall);
	}
}

public sealed class GoogleIABEventPump : MonoBehaviour
{
	public void Update() { GoogleIAB.Pump(); }
}
