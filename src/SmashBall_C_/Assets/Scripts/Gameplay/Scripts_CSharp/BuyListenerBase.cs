// The game's own store front: coin packs and offers, the product list the store sent, purchase results routed to Gui_SeriousBuy.
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Base for a store listener: subclasses fill the price lists and call the protected Purchase
/// methods. The last instance awakened becomes The.
/// </summary>
[System.Serializable]
public class BuyListenerBase : MonoBehaviour {
	[System.NonSerialized]
	public static BuyListenerBase The;

	// store kit indices 0-4: the coin packs of Menu_Store; 5-6: the special offers shown after a purchase
	[System.NonSerialized]
	public static string[] gProductIDs = {
		"com.talnoria.smashspinrage.coinpack1",
		"com.talnoria.smashspinrage.coinpack2",
		"com.talnoria.smashspinrage.coinpack3",
		"com.talnoria.smashspinrage.coinpack4",
		"com.talnoria.smashspinrage.coinpack5",
		"com.talnoria.smashspinrage.specialoffer1",
		"com.talnoria.smashspinrage.specialoffer2"
	};
	/// <summary>
	/// Parallel to gProductIDs, index by index, so both arrays must keep the same length and order.
	/// </summary>
	[System.NonSerialized]
	public static int[] gCoinNums = { 1000, 2500, 6000, 15000, 40000, 5000, 30000 };

	public bool mProductListReceived = false;

	// what the store sent: formatted price ("$0.99") and ISO currency code by product id
	protected Dictionary<string,string> mFormattedPrices = new Dictionary<string,string>();
	protected Dictionary<string,string> mCurrencyCodes = new Dictionary<string,string>();

	public virtual void Awake() {
		The = this;
	}

	public virtual void RequestData() {
	}

	public static int GetProductCoinNum(string aID) {
		int index = System.Array.IndexOf(gProductIDs, aID);
		// An id not in gProductIDs gives 0 coins.
		return index >= 0 ? gCoinNums[index] : 0;
	}

	// the small packs lead to the first offer, the big ones to the second; an offer leads to nothing
	public static string GetSpecialOfferForProduct(string aID) {
		int index = System.Array.IndexOf(gProductIDs, aID);
		if (index < 0 || index >= 5) return string.Empty;
		// Indices 0-2 lead to index 5 and indices 3-4 to index 6. For example, coinpack2 leads to
		// specialoffer1 and coinpack4 to specialoffer2.
		return index < 3 ? gProductIDs[5] : gProductIDs[6];
	}

	public int GetProductsNum() {
		return mFormattedPrices.Count;
	}

	public bool IsProduct(string aID) {
		return !string.IsNullOrEmpty(aID) && mFormattedPrices.ContainsKey(aID);
	}

	// the price as a plain decimal number ("0.99"); null for a product the store did not send
	public string GetProductPrice(string aID) {
		string formatted;
		if (string.IsNullOrEmpty(aID) || !mFormattedPrices.TryGetValue(aID, out formatted)) return null;
		string number = string.Empty;
		// Keeps only digits and separators. "$1,299.00" becomes "1,299.00" and then "1299.00";
		// "0,99 €" becomes "0,99" and then "0.99".
		foreach (char c in formatted)
			if (char.IsDigit(c) || c == '.' || c == ',') number += c;
		if (number.Contains(",") && !number.Contains(".")) number = number.Replace(',', '.');
		else number = number.Replace(",", string.Empty);
		float value;
		// The invariant culture keeps the device locale from changing the separator. An unparsable
		// price gives an empty string.
		if (!float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return string.Empty;
		return value.ToString(CultureInfo.InvariantCulture);
	}

	// the system font shows the store's own text; the bitmap font lacks currency signs, so it gets "0.99 USD"; " " when unknown
	public string GetProductFormattedPrice(string aID, bool aSysFont) {
		string formatted;
		if (string.IsNullOrEmpty(aID) || !mFormattedPrices.TryGetValue(aID, out formatted) || string.IsNullOrEmpty(formatted)) return " ";
		if (aSysFont) return formatted;
		string price = GetProductPrice(aID);
		if (string.IsNullOrEmpty(price)) return " ";
		return price + " " + GetCurrencyCode(aID);
	}

	public string GetCurrencyCode(string aID) {
		string code;
		if (string.IsNullOrEmpty(aID) || !mCurrencyCodes.TryGetValue(aID, out code)) return string.Empty;
		return code;
	}

	protected void ProductListReceived(Dictionary<string,string> aFormattedPrices, Dictionary<string,string> aCurrencyCodes) {
		// The dictionaries are stored as passed. The list counts as received even when empty.
		mFormattedPrices = aFormattedPrices;
		mCurrencyCodes = aCurrencyCodes;
		mProductListReceived = true;
		Common.Log("product list received : " + mFormattedPrices.Count + " products");
	}

	// Gui_SeriousBuy adds the coins of a bought pack; without it (no buy frame in this scene) they are added here
	protected void PurchaseSucceeded(string aID) {
		Common.Log("purchase succeeded : " + aID);
		if (Gui_SeriousBuy.The)
			Gui_SeriousBuy.The.SeriousBuySuccess(aID);
		else if (GetProductCoinNum(aID) > 0)
			Smashball.AddCoin(GetProductCoinNum(aID), true);
	}

	protected void PurchaseFailed(string aError) {
		Common.Log("purchase failed : " + aError);
		if (Gui_SeriousBuy.The)
			Gui_SeriousBuy.The.SeriousBuyFailed();
	}

	protected void PurchaseCancelled(string aID) {
		Common.Log("purchase cancelled : " + aID);
		if (Gui_SeriousBuy.The)
			Gui_SeriousBuy.The.SeriousBuyCancelled();
	}
}
