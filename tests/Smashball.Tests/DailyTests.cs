/*
 * Runs the start screen against a local time server to check the daily reward and the promotion
 * bonus, reading coins and saved days from Prefs. Serve starts the server, whose reported date
 * follows mDay, and maps the time host to its port. Enter relaunches the game up to the title's
 * Enter button, and Claim presses Claim and checks the coin gain. Tests change mDay between Enter
 * calls to fake passing days.
 */
using System;
using UnityEngine;
using Xunit;

public class DailyTests : Fresh, IDisposable {
	TimeServer mServer;
	/// <summary>
	/// The day the server reports. The date lambda reads this field whenever it is called, so
	/// changing it between Enter calls moves the game's clock.
	/// </summary>
	int mDay = 100;

	void Serve(bool aPromotion) {
		// Day 1 maps to the base date, so an mDay of 100 reports the base date plus 99 days.
		mServer = TimeServer.Start(0, aPromotion, () => new DateTime(2023, 1, 1).AddDays(mDay - 1));
		Environment.SetEnvironmentVariable("SMASHBALL_HOSTS", "timeservice.example=127.0.0.1:" + mServer.Port);
	}

	// A new run of the game up to the title's Enter button.
	void Enter() {
		Host.Reset();
		Menu_StartScreen.gStarted = false;
		Scenes.Register();
		Host.LoadScene("StartScreen");
		Host.Run(1);
		Press("Enter");
		Host.Run(0.5f);
	}

	void Claim(int aCoins) {
		int coins = Prefs.GetInt("num_of_coins", 0);
		Press("Claim");
		Host.Run(0.5f);
		Assert.Equal(coins + aCoins, Prefs.GetInt("num_of_coins", 0));
	}

	/// <summary>
	/// Hides the base Dispose. Because this class lists IDisposable again, the interface call lands
	/// here, so it must still call base.Dispose to reset the host and delete the prefs file.
	/// </summary>
	public new void Dispose() {
		mServer?.Dispose();
		Environment.SetEnvironmentVariable("SMASHBALL_HOSTS", null);
		base.Dispose();
	}

	[Fact]
	public void Daily_reward_grows_on_consecutive_days_pays_once_a_day_and_starts_over_after_a_missed_day() {
		Serve(false);
		Enter();
		Assert.Contains("Daily Reward", Screen());
		Host.Run(6); // the link banner behind the frame has come in under the Claim button
		Claim(300);
		Assert.DoesNotContain("Claim", Screen());
		Assert.DoesNotContain(mLog, l => l.StartsWith("Application.OpenURL"));
		Enter();
		Assert.DoesNotContain("Daily Reward", Screen());
		mDay++;
		Enter();
		Claim(400);
		// Day two in a row pays 400 and sets day_counter to 1. The two-day jump below skips a day,
		// which drops the pay back to 300 and the counter to 0.
		Assert.Equal(1, Prefs.GetInt("day_counter", -1));
		mDay += 2;
		Enter();
		Claim(300);
		Assert.Equal(0, Prefs.GetInt("day_counter", -1));
		Assert.Equal(mDay, Prefs.GetInt("game_enter_day", -1));
	}

	[Fact]
	public void App_of_the_day_bonus_follows_the_daily_reward_and_is_paid_only_once() {
		Serve(true);
		Enter();
		Claim(300);
		Assert.Contains("App of the Day", Screen());
		Claim(600);
		Assert.Equal(600, Prefs.GetInt("app_o_day_bonus", -1));
		mDay++;
		Enter();
		Claim(400);
		Assert.DoesNotContain("Claim", Screen());
		Enter();
		Assert.DoesNotContain("Claim", Screen());
	}

	[Fact]
	public void Without_the_time_service_no_reward_frame_opens_and_the_map_goes_on() {
		Serve(true);
		mServer.Dispose();
		Enter();
		Assert.DoesNotContain("Claim", Screen());
		Assert.Contains("www load error time checker url", mLog);
		Assert.Contains("button 'Play'", Screen());
		Assert.DoesNotContain("input off", Screen());
		Assert.Equal(-1, Prefs.GetInt("game_enter_day", -1));
	}

	[Fact]
	public void Banners_fade_in_advance_every_five_seconds_follow_a_drag_and_open_their_link_on_tap() {
		Host.LoadScene("StartScreen");
		var c = (Menu_BannerCtrl)UnityEngine.Object.FindObjectOfType(typeof(Menu_BannerCtrl));
		Host.Run(2.5f);
		Assert.InRange(c.mBanners[0].color.a, 0.1f, 0.9f);
		Host.Run(1);
		Assert.Equal(1f, c.mBanners[2].color.a);
		Host.Drag(100, 250, 600, 250, 0.5f);
		Assert.InRange(c.mBanner.pixelInset.x, c.mCenterX + 50, c.mCenterX + 150);
		Host.Run(1);
		Host.Tap(512, 250);
		Assert.Contains("Application.OpenURL: http://www.studio.example/smashspinrage/", mLog);
		Host.Run(7);
		Assert.Equal("Banner1", c.mBanner.name);
		Assert.Equal(c.mCenterX, c.mBanner.pixelInset.x);
	}
}
