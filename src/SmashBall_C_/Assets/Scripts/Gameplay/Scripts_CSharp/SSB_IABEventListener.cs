// The game's own Google Play billing listener: starts GoogleIAB, asks for the coin products, passes the answers to BuyListenerBase.
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SSB_IABEventListener : BuyListenerBase {
	/// <summary>
	/// Each handler added here is removed in OnDisable, so a disabled or destroyed listener gets no
	/// more billing events.
	/// </summary>
	public virtual void OnEnable() {
		GoogleIAB.billingSupportedEvent += billingSupportedEvent;
		GoogleIAB.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIAB.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIAB.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIAB.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIAB.purchaseCancelledEvent += purchaseCancelledEvent;
	}

	public virtual void OnDisable() {
		GoogleIAB.billingSupportedEvent -= billingSupportedEvent;
		GoogleIAB.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIAB.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIAB.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIAB.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIAB.purchaseCancelledEvent -= purchaseCancelledEvent;
	}

	public virtual void Start() {
		// Product data is not requested here: billingSupportedEvent calls RequestData once billing
		// is ready.
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
	}

	// the answer comes later through queryInventorySucceededEvent / queryInventoryFailedEvent
	public override void RequestData() {
		// Asks for all seven ids at once: the five coin packs and the two offers.
		GoogleIAB.queryInventory(gProductIDs);
	}

	void billingSupportedEvent() {
		RequestData();
	}

	void queryInventorySucceededEvent(List<GoogleSkuInfo> aProducts) {
		// New dictionaries are built for each answer, so the base class's list is replaced, not
		// merged. A repeated product id keeps its last price.
		Dictionary<string,string> prices = new Dictionary<string,string>();
		Dictionary<string,string> codes = new Dictionary<string,string>();
		foreach (GoogleSkuInfo product in aProducts) {
			prices[product.productId] = product.price;
			codes[product.productId] = product.priceCurrencyCode;
		}
		ProductListReceived(prices, codes);
	}

	// an answer without products: the level select asks again once when the store is opened
	void queryInventoryFailedEvent(string aError) {
		Common.Log("product list request failed : " + aError);
		// An empty list still marks the list as received: GetProductsNum gives 0 and IsProduct is
		// false for every id.
		ProductListReceived(new Dictionary<string,string>(), new Dictionary<string,string>());
	}

	/// <summary>
	/// These three handlers only forward to the base class, which logs and routes the result to
	/// Gui_SeriousBuy.
	/// </summary>
	void purchaseSucceededEvent(string aProductID) {
		PurchaseSucceeded(aProductID);
	}

	void purchaseFailedEvent(string aError) {
		PurchaseFailed(aError);
	}

	void purchaseCancelledEvent(string aProductID) {
		PurchaseCancelled(aProductID);
	}
}
