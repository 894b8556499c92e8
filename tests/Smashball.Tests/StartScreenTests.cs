// The start: boot splash, start screen, level map, options, credits and language, played through the scenes play/ builds.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartScreenTests : Fresh {
	/// <summary>
	/// Loads the start screen, waits 1 s and presses Enter to reach the level map; most facts begin
	/// here.
	/// </summary>
	static void Enter() {
		Host.LoadScene("StartScreen");
		Host.Run(1f);
		Press("Enter");
	}

	static void Swipe() {
		// Drags 500 pixels to the left over half a second, then waits 1 s for the map to snap. One
		// swipe moves the centred level on by one.
		Host.Drag(800, 384, 300, 384, 0.5f);
		Host.Run(1f);
	}

	// taps the button on the same row as the text that starts with aRow
	static void TapRow(string aRow) {
		// Describe lines have the form "text '<text>' at x,y". The y after the last comma is
		// parsed and tapped at x 812 on that row. First throws when no text starts with aRow.
		string line = UIScreen.Describe().First(l => l.StartsWith("text '" + aRow));
		Host.Tap(812, float.Parse(line.Substring(line.LastIndexOf(',') + 1)));
	}

	static Menu_LevelSelect Map { get { return Menu_LevelSelect.The; } }

	[Fact]
	public void Boot_splash_shows_the_logo_plays_bootoutro_then_the_start_screen() {
		Host.LoadScene(Scenes.Boot);
		// Expects the boot scene to still be loaded after 4.5 s and StartScreen to be loaded after
		// 5.5 s.
		Program.Command("wait 1");
		Assert.Contains("default_fullscreen.jpg", Screen());
		Assert.Contains(mLog, l => l.Contains("PlayFullScreenMovie: talnoria_intro.mp4"));
		Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.isPlaying && a.clip.name == "bootoutro");
		Program.Command("wait 3.5");
		Assert.Equal(Scenes.Boot, Application.loadedLevelName);
		Program.Command("wait 1");
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Assert.Contains("button 'Enter'", Screen());
	}

	[Fact]
	public void First_start_saves_start_coins_shows_config_dots_and_Enter_opens_the_map_with_music() {
		Host.LoadScene("StartScreen");
		Host.Run(1f);
		// On a first start with empty prefs, the start coin and skill point values are written.
		// The -1 default makes a missing key fail the assert.
		Assert.Equal(GameConfig.gStartCoinsNum, Prefs.GetInt("num_of_coins", -1));
		Assert.Equal(GameConfig.gStartSkillPoints, Prefs.GetInt("original_unused_xp", -1));
		Assert.Equal(3, Menu_StartScreen.The.mGamePriceConfig.mState);
		Assert.Equal(6, Menu_StartScreen.The.mDots.Count(d => !d.hidden));
		// The config reaches state 3 with six dots visible even though a www load error is logged.
		Assert.Contains("www load error", string.Join("\n", mLog));
		Press("Enter");
		Assert.Contains("button 'Play'", Screen());
		Assert.Contains("text '" + GameConfig.gStartCoinsNum + "'", Screen());
		Assert.True(((AudioSource)Audio.gMusicPlayerGO.GetComponent(typeof(AudioSource))).isPlaying);
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void On_an_iPad_1_Enter_shows_the_device_notice_instead_of_the_map() {
		// The device variable is cleared in finally, so later tests see the default device even if
		// Enter throws.
		Environment.SetEnvironmentVariable("SMASHBALL_DEVICE", "iPad1,1");
		try { Enter(); }
		finally { Environment.SetEnvironmentVariable("SMASHBALL_DEVICE", null); }
		Assert.True(Gui_Info.The.IsActive());
		Assert.Contains(Txt.Get(TextID.NEED_BETTER).Split('\n')[0], Screen());
		Assert.DoesNotContain("button 'Play'", Screen());
	}

	[Fact]
	public void Map_lists_the_levels_and_Play_on_the_first_loads_the_intro_through_the_loading_frame() {
		Enter();
		// The map lists 26 levels, and on a fresh save only the first is unlocked.
		Assert.Equal(26, Map.mLevels.Count);
		Assert.Equal(Txt.Get(TextID.LEVEL_LEARNSTART), Map.mLevels[0].mName);
		Assert.Equal("unlocked", Map.mLevels[0].mStatus);
		Assert.All(Map.mLevels.Skip(1), l => Assert.Equal("locked", l.mStatus));
		Assert.Contains("text '" + Txt.Get(TextID.MENU_SKILL_POINTS) + " : " + Map.mLevels[0].mXP + "'", Screen());
		Press("Play");
		Assert.True(Gui_Loading.The.IsActive());
		// With intro_played unset, Play stores the first level in Game.gLevel but loads GameIntro
		// instead.
		Assert.Equal("TileDungeonLearningStart", Game.gLevel);
		Host.Run(2f);
		Assert.Equal("GameIntro", Application.loadedLevelName);
	}

	[Fact]
	public void Tapping_the_centred_level_icon_loads_that_level_once_the_intro_was_played() {
		// With intro_played at 1, the intro is skipped and the icon loads its level directly.
		Prefs.SetInt("intro_played", 1);
		Enter();
		Press("TileDungeonLearningStart.png");
		Assert.True(Gui_Loading.The.IsActive());
		Host.Run(2f);
		Assert.Equal("TileDungeonLearningStart", Application.loadedLevelName);
	}

	[Fact]
	public void Swiping_snaps_to_the_next_level_and_early_unlock_takes_the_coins() {
		Enter();
		Swipe();
		Assert.Equal(1, Map.mCenterIndex);
		// After snapping, the x of level 1 is exactly the map centre.
		Assert.Equal(Map.mCenter.x, Map.mLevels[1].GetX());
		int price = Map.mLevels[1].mPrice;
		Assert.Contains("text '" + Txt.Get(TextID.EARLY_UNLOCK) + " : " + price, Screen());
		Press("Play");
		Assert.True(Gui_Buy.The.IsActive());
		Press("Buy");
		// Buy takes exactly the level price from the start coins and saves the status "paid" under
		// the level's key.
		Assert.Equal(GameConfig.gStartCoinsNum - price, Smashball.GetCoins());
		Assert.Equal("paid", Prefs.GetString("TileDungeonLearning_status", ""));
		Assert.Contains("button 'TileDungeonLearning.png'", Screen());
		// The saved status must still be readable through PlayerPrefs after Host.Reset.
		Host.Reset();
		Assert.Equal("paid", PlayerPrefs.GetString("TileDungeonLearning_status"));
	}

	[Fact]
	public void With_too_few_coins_a_locked_level_opens_the_coin_shop_frame() {
		// With 10 coins, Play on the locked level opens the coin shop frame instead of the buy
		// dialog. No coins are taken and the level stays locked.
		Prefs.SetInt("num_of_coins", 10);
		Enter();
		Swipe();
		Press("Play");
		Assert.False(Gui_Buy.The.IsActive());
		Assert.Same(Gui_SeriousBuy.The, Gui_Frame.gActiveFrame);
		Assert.Equal("locked", Map.mLevels[1].mStatus);
		Assert.Equal(10, Smashball.GetCoins());
	}

	[Fact]
	public void Options_toggle_and_persist_and_Back_returns_to_the_map() {
		Prefs.SetInt("intro_played", 1);
		Enter();
		Press("Options");
		// Each tap toggles one option away from its default. After these four taps, camera near,
		// mute and left handed are on and edge help is off.
		foreach (TextID row in new[] { TextID.CAMERA_DISTANCE, TextID.MUTE, TextID.HELP_AT_EDGES, TextID.LEFT_HANDED }) TapRow(Txt.Get(row));
		Assert.True(Menu_Options.gCameraNear && Menu_Options.gMute && Menu_Options.gLeftHanded && !Menu_Options.gFalldownHelper);
		Assert.Equal(0f, AudioListener.volume);
		// Expects the keys saved as 1, 1, 0 and 1; the -1 default fails any key that was never
		// written.
		Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { "camera_near", "option_mute", "option_edge", "left_handed" }.Select(k => Prefs.GetInt(k, -1)));
		Assert.Contains("Mute : Enabled", Screen());
		Press("Back");
		Assert.Contains("button 'Play'", Screen());
		Host.Run(0.2f);
		Press("Options");
		// Watch in the options replays the intro scene.
		Press("Watch");
		Host.Run(2f);
		Assert.Equal("GameIntro", Application.loadedLevelName);
	}

	[Fact]
	public void Muted_start_screen_keeps_the_music_silent() {
		Prefs.SetInt("option_mute", 1);
		Enter();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Contains("button 'Play'", Screen());
	}

	[Fact]
	public void Credits_show_their_texts_scroll_within_limits_mail_and_go_back_to_options() {
		Enter();
		Press("Options");
		Press("Show");
		Assert.Contains(Txt.Get(TextID.CREDITS_SINCERELY).Split('\n')[0], Screen());
		var c = (Menu_Credits)UnityEngine.Object.FindObjectOfType(typeof(Menu_Credits));
		float top = c.mMessage.position.y;
		Host.Drag(512, 300, 512, 600, 0.5f);
		// Dragging down raises the message. After 2 s it settles at mMaxScrollY, and the opposite
		// drag ends at mMinScrollY, both to two decimals.
		Assert.True(c.mMessage.position.y > top);
		Host.Run(2f);
		Assert.Equal(c.mMaxScrollY, c.mMessage.position.y, 2);
		Host.Drag(512, 600, 512, 200, 0.5f);
		Host.Run(2f);
		Assert.Equal(c.mMinScrollY, c.mMessage.position.y, 2);
		Press("Contact");
		// Contact opens a mailto link, which the log records through OpenURL.
		Assert.Contains(mLog, l => l.StartsWith("Application.OpenURL: mailto:"));
		Press("Back");
		Assert.Contains("Camera distance", Screen());
	}

	[Fact]
	public void Language_picker_saves_the_choice_and_reloads_or_returns_unchanged() {
		Enter();
		Press("language.png");
		foreach (string name in Txt.gLanguageName) Assert.Contains("button '" + name + "'", Screen());
		// Eleven language names are listed, and each one shows as a button.
		Assert.Equal(11, Txt.gLanguageName.Count);
		Press("Accept");
		Assert.Contains("button 'Play'", Screen());
		Host.Run(0.2f);
		Press("language.png");
		Press("Deutsch");
		Press("Accept");
		// Deutsch is saved as language 3. Accepting a changed language reloads the start screen,
		// which logs "startscreen start" a second time.
		Assert.Equal(3, Prefs.GetInt("language", -1));
		Assert.True(Gui_Loading.The.IsActive());
		Host.Run(2f);
		Assert.Equal(2, mLog.Count(l => l == "startscreen start"));
		Assert.Contains("button 'Spielen'", Screen());
		Assert.DoesNotContain("button 'Play'", Screen());
	}

	[Fact]
	public void Debug_build_reset_asks_then_wipes_the_progress_and_reloads() {
		Prefs.SetInt("num_of_coins", 999);
		// The debug build flag is reset in finally, so other tests run as a non-debug build.
		Debug.TestSetDebugBuild(true);
		try {
			Enter();
			Press("Options");
			Press("Reset");
			Assert.True(Gui_AreYouSure.The.IsActive());
			Press("Yes");
		}
		finally { Debug.TestSetDebugBuild(false); }
		Host.Run(2f);
		Assert.Equal(2, mLog.Count(l => l == "startscreen start"));
		// After the reset, coins return to the start value instead of the 999 set earlier.
		Assert.Equal(GameConfig.gStartCoinsNum, Smashball.GetCoins());
	}
}
