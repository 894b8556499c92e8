/*
 * Works through the coin and skin store, starting from the boot scene, and reads the centred
 * carousel card by its screen position. The facts cover the browsing order, buying and equipping
 * skins, refusal when coins are short, and coin packs whose outcome is set by GoogleIAB test
 * calls. They also cover the map's coin counter shortcut, a refused promo code, offer points
 * turned into coins, and equipping a skin during a level. Coins and owned skins are checked
 * directly in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoreTests : Fresh {
	/// <summary>
	/// Sets the coins, and optionally marks one skin key as owned with "gotit", before booting. It
	/// then goes through the boot splash, the start screen and the map to open the store.
	/// </summary>
	void Open(int aCoins, string aPrefs = null) {
		PlayerPrefs.SetInt("num_of_coins", aCoins);
		if (aPrefs != null) PlayerPrefs.SetString(aPrefs, "gotit");
		Host.LoadScene(Scenes.Boot);
		Host.Run(6);
		Press("Enter");
		Host.Run(2);
		Press("Shop");
		Host.Run(1);
	}

	static void Swipe(int aIndex) {
		// Drags right while the centred card is past the target and left otherwise, at most 12
		// times. For example, going from 0 to 3 takes three left drags. The assert fails if the
		// target was never reached.
		for (int i = 0; i < 12 && Menu_Store.The.mCenterIndex != aIndex; i++) {
			if (Menu_Store.The.mCenterIndex > aIndex) Host.Drag(300, 400, 800, 400, 0.3f);
			else Host.Drag(800, 400, 300, 400, 0.3f);
			Host.Run(1);
		}
		Assert.Equal(aIndex, Menu_Store.The.mCenterIndex);
	}

	static string Card() {
		// Returns the quoted text of the element at 632,554, where the card title sits, or null
		// when nothing is there.
		foreach (string s in UIScreen.Describe()) if (s.EndsWith(" at 632,554")) return s.Split('\'')[1];
		return null;
	}

	[Fact]
	public void Browsing_the_shop_swipes_through_skins_coin_packs_and_offers_then_back_to_the_map() {
		Open(300);
		Swipe(0);
		var cards = new List<string>();
		for (int i = 0; i < 10; i++) { Swipe(i); cards.Add(Card()); }
		// Cards 0 to 3 are skins; after them come the coin packs and the free coins offer, in this
		// order.
		Assert.Equal(new[] { "Classic Ball", "Smooth Ball", "Spiky Ball", "Cube Ball", "15000 Coins", "Get Free Coins",
			"40000 Coins", "6000 Coins", "2500 Coins", "1000 Coins" }, cards);
		Press("Back");
		Host.Run(1);
		Assert.Contains("button 'Play'", Screen());
		Assert.False(Menu_Store.The.enabled);
	}

	[Fact]
	public void Buying_a_skin_with_coins_takes_the_price_owns_equips_and_maxes_its_skills() {
		Open(7000);
		Swipe(3);
		Press("Buy");
		// The cube ball costs 6000, so 1000 of the 7000 coins remain.
		Assert.Contains("Buy this ball for 6000 coins?", Screen());
		Press("Buy");
		Host.Run(1);
		var c = GameConfig.GetBallSkinConfig("cube");
		Assert.Equal(1000, PlayerPrefs.GetInt("num_of_coins"));
		Assert.Equal("gotit", PlayerPrefs.GetString("cube"));
		// Buying a skin sets both of its skill prefs to the sum of the two limits in its config.
		Assert.Equal(c.mSkillHealthLimits[0] + c.mSkillHealthLimits[1], PlayerPrefs.GetInt("cube_skill_health"));
		Assert.Equal(c.mSkillSpinLimits[0] + c.mSkillSpinLimits[1], PlayerPrefs.GetInt("cube_skill_gear"));
		Assert.Equal("cube", PlayerPrefs.GetString("my_ballskin"));
		Assert.Contains("text 'Equipped' at 632,304", Screen());
	}

	[Fact]
	public void With_too_few_coins_a_skin_is_not_sold() {
		Open(300);
		Swipe(2);
		Press("Buy");
		Press("Buy");
		Assert.Contains("You don't have enough coins.", Screen());
		Press("OK");
		Host.Run(0.5f);
		Assert.Equal(300, PlayerPrefs.GetInt("num_of_coins"));
		// An empty result means the box_v2 key was never written, so the skin was not granted.
		Assert.Equal("", PlayerPrefs.GetString("box_v2"));
		Assert.Contains("button 'Buy' tap 632 304", Screen());
	}

	[Fact]
	public void Equipping_an_owned_skin_saves_it_as_the_ball() {
		// cramp is already owned, so Equip works with 0 coins.
		Open(0, "cramp");
		Swipe(1);
		Press("Equip");
		Host.Run(1);
		Assert.Equal("cramp", PlayerPrefs.GetString("my_ballskin"));
		Assert.Contains("text 'Equipped' at 632,304", Screen());
		Swipe(0);
		Assert.Contains("button 'Equip' tap 632 304", Screen());
	}

	[Fact]
	public void A_coin_pack_is_not_paid_by_the_billing_stand_in_unless_a_test_completes_it_once() {
		Open(0);
		Swipe(9);
		Press("Buy");
		Assert.Contains("Buy 1000 coins for 0.99 USD?", Screen());
		Press("Buy");
		Host.Run(1);
		// With no test call set, the purchase fails. TestCancelNextPurchase and
		// TestCompleteNextPurchase each decide only the next purchase.
		Assert.Contains("The purchase failed.", Screen());
		Press("OK");
		Host.Run(0.5f);
		GoogleIAB.TestCancelNextPurchase();
		Press("Buy"); Press("Buy");
		Host.Run(1);
		Assert.Contains("The purchase was cancelled.", Screen());
		Press("OK");
		Host.Run(0.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("num_of_coins"));
		GoogleIAB.TestCompleteNextPurchase();
		Press("Buy"); Press("Buy");
		Host.Run(1);
		Assert.Contains("Thank you for your purchase!", Screen());
		// Only the completed purchase adds the 1000 coins.
		Assert.Equal(1000, PlayerPrefs.GetInt("num_of_coins"));
		Press("OK");
		Host.Run(0.5f);
		// After the thank-you, a 5000 coin offer appears by itself. With no test call set, it
		// fails and the coins stay at 1000.
		Host.Run(1);
		Assert.Contains("Buy 5000 coins for 1.99 USD?", Screen());
		Press("Yes");
		Host.Run(1);
		Assert.Contains("The purchase failed.", Screen());
		Press("OK");
		Host.Run(0.5f);
		Assert.Equal(1000, PlayerPrefs.GetInt("num_of_coins"));
	}

	[Fact]
	public void The_coin_counter_of_the_map_offers_the_smallest_pack() {
		Open(0);
		Press("Back");
		Press("currency_coin_small.png");
		Assert.Contains("Buy 1000 coins for 0.99 USD?", Screen());
		Press("Cancel");
		Assert.DoesNotContain("coins for", Screen());
	}

	[Fact]
	public void A_promo_code_typed_for_the_unlockable_ball_is_refused_and_unlocks_nothing() {
		// The key is present during boot and deleted before the shop opens; the end of the fact
		// checks that the code entry did not write it again.
		PlayerPrefs.SetString("ign_cube", "gotit");
		Host.LoadScene(Scenes.Boot);
		Host.Run(6);
		Press("Enter");
		Host.Run(2);
		PlayerPrefs.DeleteKey("ign_cube");
		Press("Shop");
		Host.Run(1);
		Swipe(4);
		Press("Unlock");
		Host.Type("SMASH-2013");
		Host.Run(1);
		Assert.Contains("Sorry, this code is not valid.", Screen());
		Press("OK");
		Host.Run(0.5f);
		Press("Unlock");
		// An empty code closes the dialog and leaves no frame open.
		Host.Type("");
		Host.Run(1);
		Assert.Null(Gui_Frame.gActiveFrame);
		Assert.Equal("", PlayerPrefs.GetString("ign_cube"));
		Assert.Contains("button 'Unlock' tap 632 304", Screen());
	}

	[Fact]
	public void Tapjoy_connects_at_start_shows_offers_and_turns_earned_points_into_coins_once() {
		Open(0);
		Assert.True(TapJoyHandler.gTapJoyReady);
		Swipe(5);
		Press("Offers");
		Assert.Contains(TapjoyPlugin.Calls, c => c.StartsWith("ShowOffers"));
		// After 250 points are set, leaving and reopening the shop turns them into 250 coins and
		// zeroes the point balance, so they are counted only once.
		TapjoyPlugin.TestSetTapPoints(250);
		Press("Back");
		Press("Shop");
		Press("Back");
		Assert.Equal(250, PlayerPrefs.GetInt("num_of_coins"));
		Assert.Equal(0, TapjoyPlugin.QueryTapPoints());
		TapjoyPlugin.TestVideoAdStarted();
		// The volume drops to 0 while a video ad plays and returns to 1 when it finishes.
		Assert.Equal(0f, AudioListener.volume);
		TapjoyPlugin.TestVideoAdCompleted();
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void In_a_level_equipping_an_owned_skin_recreates_the_ball() {
		PlayerPrefs.SetString("cramp", "gotit");
		Open(0);
		Host.LoadScene("SwampArena");
		Host.Run(3);
		Press("Play");
		Host.Run(1);
		Press("OK");
		Host.Run(3);
		Press("currency_coin.png");
		Host.Run(2);
		Swipe(1);
		Press("Equip");
		Press("Back");
		Host.Run(2);
		Assert.Equal("cramp", PlayerPrefs.GetString("my_ballskin"));
		// A clone named after the cramp skin shows the ball was rebuilt, and the game is no longer
		// paused after Back.
		Assert.NotNull(GameObject.Find("BallAll_cramp(Clone)"));
		Assert.False(Game.mPaused);
	}
}
