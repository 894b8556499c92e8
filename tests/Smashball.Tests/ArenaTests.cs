/*
 * End-to-end tests of a level's play. Each test loads a scene through the Fresh base and drives it
 * with Host frames, touches, taps and keys, and with UI presses by button label or image name. It
 * then checks game statics, saved Prefs, the Screen() text dump and the analytics lines gathered
 * in mLog. Most tests load TileDungeonLearning with false, press Play and run one second before
 * acting. The catapult and TileDungeon0 tests instead call Level with the name alone and press
 * nothing. Touches aimed at the ring or at coins turn world positions into screen points at the
 * moment of the touch, because the camera moves during play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests : Fresh {
	/// <summary>
	/// Recomputed on every call from the ring's live world position and the current camera, since
	/// both move between frames; a touch at the returned x and y lands on the ring.
	/// </summary>
	static Vector3 RingOnScreen() {
		return CameraMove.WorldToScreenPoint(Smashball.mRingPos);
	}

	[Fact]
	public void A_level_starts_paused_with_its_name_and_Play_starts_it_with_the_ball_at_the_first_checkpoint() {
		// Saved before Level loads so the skin is read at load time; the string 'cramp' must come
		// back as BallSkinType.CRAMP.
		Prefs.SetString("my_ballskin", "cramp");
		Level("TileDungeonLearning", false);
		Assert.Contains("text 'Training Grounds'", Screen());
		Assert.True(Game.mPaused);
		Assert.Equal(BallSkinType.CRAMP, Smashball.The.mSkin);
		// Even before Play, the ball prefab stands exactly on the anchor of the checkpoint the
		// game reports as current.
		Assert.Equal(Game.The.GetActualCheckPoint().mAnchorVec, Game.The.mBallPrefab.transform.position);
		Assert.Equal("TileDungeonLearning", Prefs.GetString("continue", ""));
		// The enter counter reads 1 after this single load, so nothing earlier in the test may
		// have entered the level.
		Assert.Equal(1, Prefs.GetInt("TileDungeonLearning_entercntr", 0));
		Assert.Equal("Dungeon_loop", Audio.The.mAmbientLoopSource.clip.name);
		Press("Play");
		Host.Run(0.5f);
		Assert.False(Game.mPaused);
		Assert.True(Game.The.IsActive());
		Assert.Equal(Smashball.The.mMaxHealth, Smashball.mHealth);
		// Worked bound: with starts 7 to 17 s apart, 30 s holds 1 to 4 starts (7, 14, 21, 28 at
		// the fastest), or 5 if one begins at once, hence the range 1 to 5.
		int ambients = 0;
		for (float t = 0; t < 30; t += Host.FrameTime) {
			// Counts clip starts, not playing frames: was is sampled before each Host.Frame, so
			// only a false-to-true change of isPlaying adds one.
			bool was = Audio.The.mAmbientSource.isPlaying;
			Host.Frame();
			if (!was && Audio.The.mAmbientSource.isPlaying) ambients++;
		}
		Assert.InRange(ambients, 1, 5); // an ambient clip every 7 to 17 s
	}

	[Fact]
	public void Dragging_the_ring_moves_it_and_the_ball_follows_and_letting_go_throws() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		// ring keeps the starting position so the drag's effect can be measured.
		Vector3 p = RingOnScreen(), ring = Smashball.mRingPos;
		Host.TouchDown(p.x, p.y);
		// Thirty steps of (8, 4) pixels, one frame each, carry the finger 240 by 120 pixels from
		// where it went down; the ring must end more than 5 world units away.
		for (int i = 1; i <= 30; i++) { Host.TouchMove(p.x + i * 8, p.y + i * 4); Host.Frame(); }
		Assert.True(Smashball.The.mPickedUp);
		Assert.True((Smashball.mRingPos - ring).magnitude > 5);
		// Another second with the finger still down lets the ball close to within 12 units of the
		// ring.
		Host.Run(1);
		Assert.True((Smashball.The.GetBallPosition() - Smashball.mRingPos).magnitude < 12);
		// Taken before release so the throw can be shown to move the camera.
		Vector3 cam = CameraMove.gMain.transform.position;
		Host.TouchUp();
		Host.Run(0.2f);
		Assert.True(Smashball.The.mThrow);
		Assert.NotEqual(cam, CameraMove.gMain.transform.position);
		Host.Run(4); // the thrown ring lands on its chain and the player takes it up again
		// The ring has landed somewhere new, so its screen point is read again before touching it.
		p = RingOnScreen();
		Host.TouchDown(p.x, p.y);
		Host.Frame();
		// One frame of touch on the landed ring ends the throw and hands control back to the
		// finger.
		Assert.False(Smashball.The.mThrow);
		Assert.True(Smashball.The.mUnderFingerControl);
		Host.TouchUp();
	}

	/// <summary>
	/// Camera-to-ring distance is the test's measure of zoom: smaller means zoomed in.
	/// </summary>
	static float CamDistance() => (CameraMove.gMain.transform.position - Smashball.mRingPos).magnitude;

	[Fact]
	public void Holding_the_ring_still_charges_and_releases_the_ground_pound_boom_and_the_camera_zooms_and_shakes() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		Vector3 p = RingOnScreen();
		// The ring is first dragged 100 pixels right over 0.5 s; its new screen point and camera
		// distance then serve as the baseline for the still hold.
		Host.Drag(p.x, p.y, p.x + 100, p.y, 0.5f);
		p = RingOnScreen();
		float dist = CamDistance();
		Host.TouchDown(p.x, p.y);
		bool boom = false, shook = false;
		// Holds the finger still for at most 2 s of frames, stopping on the first frame mBoom is
		// set.
		for (float t = 0; t < 2 && !boom; t += Host.FrameTime) { Host.Frame(); boom = Smashball.The.mBoom; }
		Assert.True(boom);
		// At the boom the camera must be more than 2 units closer to the ring than at the
		// baseline.
		Assert.True(CamDistance() < dist - 2);
		// For about 0.67 s, any frame whose camera rotation differs from Euler(55, 45, 0) by more
		// than 0.2 degrees counts as a shake.
		for (float t = 0; t < 0.67f; t += Host.FrameTime) { Host.Frame(); shook |= Quaternion.Angle(CameraMove.gMain.transform.rotation, Quaternion.Euler(55, 45, 0)) > 0.2f; }
		Host.TouchUp();
		Assert.True(shook);
		// After release the camera ends more than 5 units farther away than the baseline.
		Assert.True(CamDistance() > dist + 5);
	}

	[Fact]
	public void A_cannon_ball_blowing_up_at_the_ring_fades_its_glow() {
		Level("TileDungeon_Catapult");
		// Two drags lead the ring to (-62, 1, -64) by way of (-45, 1, -10).
		DragRingTo(new Vector3(-45, 1, -10));
		DragRingTo(new Vector3(-62, 1, -64));
		bool faded = false;
		// For up to 8 s, one frame's hold at a time, every CannonBall is scanned for a glow in
		// state 4 whose shadow alpha has dropped below its mFadeHelper; the b.mGlow check skips
		// balls without one.
		for (float t = 0; t < 8 && !faded; t += Host.FrameTime) {
			HoldAt(new Vector3(-62, 1, -64), Host.FrameTime);
			foreach (CannonBall b in Object.FindObjectsOfType(typeof(CannonBall)))
				faded |= b.mGlow && b.mGlow.mState == 4 && b.mGlow.mShadowMaterial.color.a < b.mGlow.mFadeHelper;
		}
		Assert.True(faded);
	}

	[Fact]
	public void The_spin_banner_buys_the_next_gear_with_coins_and_a_wall_hit_takes_it_back() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		// gSpinPrice[0], the price of the first gear, is what one press of the banner must take.
		int coins = Smashball.GetCoins(), price = GamePriceConfig.gSpinPrice[0];
		Press("spin_3.0.png");
		Assert.Equal(1, Smashball.The.mGear);
		Assert.Equal(coins - price, Smashball.GetCoins());
		Assert.Contains("text '" + (coins - price) + "'", Screen());
		Assert.Equal("xrot1", Smashball.The.mMusicAudio.clip.name);
		// Waits up to 150 frames with no input, leaving as soon as mGear is back to 0.
		for (int i = 0; i < 150 && Smashball.The.mGear > 0; i++) Host.Frame();
		Assert.Equal(0, Smashball.The.mGear);
	}

	[Fact]
	public void With_too_few_coins_the_spin_banner_buys_nothing() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		// Sets the total to exactly 3 by adding 3 minus the current count, for example -247 when
		// 250 are held.
		Smashball.AddCoin(-Smashball.GetCoins() + 3);
		Press("spin_3.0.png");
		Host.Run(0.5f);
		Assert.Equal(0, Smashball.The.mGear);
		Assert.Equal(3, Smashball.GetCoins());
		Assert.Contains("getcoins.png", Screen());
	}

	[Fact]
	public void The_docked_ring_heals_and_a_paid_checkpoint_activates_only_when_its_price_is_paid() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		// The ring starts docked at checkpoint 0, where the 2 s run below must raise health after
		// a 200 hit.
		Assert.Equal(0, CheckPoint.gDockIndex);
		Smashball.The.Hit(200);
		int hurt = Smashball.mHealth;
		Host.Run(2);
		Assert.True(Smashball.mHealth > hurt);
		// The checkpoint with mIndex 1, taken from the level's checkpoint objects; after the 150
		// by 50 pixel drag it is still unpaid.
		CheckPoint paid = Game.The.mCheckPoints.Select(g => g.GetComponent<CheckPoint>()).First(c => c.mIndex == 1);
		Vector3 p = RingOnScreen();
		Host.Drag(p.x, p.y, p.x + 150, p.y + 50, 0.5f);
		Host.Run(0.5f);
		Assert.False(paid.mPrice.mPaid);
		int coins = Smashball.GetCoins();
		// Calls the price tag's handler directly; paying takes mPrice coins and makes checkpoint 1
		// the current one.
		paid.mPrice.onPriceTagButton();
		Assert.True(paid.mPrice.mPaid);
		Assert.Equal(coins - paid.mPrice.mPrice, Smashball.GetCoins());
		Assert.Equal(1, Game.The.mActualCheckPointIndex);
	}

	[Fact]
	public void A_paid_checkpoint_with_too_few_coins_stays_locked_and_offers_coins() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		Smashball.AddCoin(-Smashball.GetCoins());
		Vector3 p = RingOnScreen();
		Host.Drag(p.x, p.y, p.x + 150, p.y + 50, 0.5f);
		Host.Run(0.5f);
		// The checkpoint is looked up afresh for each call; with no coins the tap leaves it unpaid
		// and checkpoint 0 current.
		Game.The.mCheckPoints.Select(g => g.GetComponent<CheckPoint>()).First(c => c.mIndex == 1).mPrice.onPriceTagButton();
		Assert.False(Game.The.mCheckPoints.Select(g => g.GetComponent<CheckPoint>()).First(c => c.mIndex == 1).mPrice.mPaid);
		Assert.Equal(0, Game.The.mActualCheckPointIndex);
	}

	[Fact]
	public void Hits_lower_health_and_at_zero_Gui_Restart_revives_the_ball_at_the_last_checkpoint() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		Smashball.The.Hit(100);
		Assert.True(Smashball.mHealth < Smashball.The.mMaxHealth);
		Assert.True(FBO_Screen.The.mHurtModifyer > 0);
		// The health bar no longer reads full, 1.00, in the screen dump.
		Assert.DoesNotContain("progress 'health_back.png 1.00", Screen());
		// Large enough to kill the ball, since the test expects 'You Died' 2 s later.
		Smashball.The.Hit(100000);
		Host.Run(2);
		Assert.Contains("text 'You Died'", Screen());
		Press("Revive");
		Host.Run(1);
		// The failure message carries health, pause state, time scale, ball and screen, so a
		// revive that did not take shows why.
		Assert.True(Smashball.mHealth > 0, "health " + Smashball.mHealth + " paused " + Game.mPaused + " ts " + Time.timeScale + " ball " + Game.The.mBallPrefab + " " + Screen());
		Assert.True(Game.The.IsActive(), "state " + Game.The.mState);
		Assert.Equal(Game.The.GetActualCheckPoint().mAnchorVec, Game.The.mBallPrefab.transform.position);
	}

	[Fact]
	public void The_pause_button_opens_the_pause_menu_and_Menu_exits_to_the_start_screen() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		Press("pause.png");
		Assert.True(Game.mPaused);
		Assert.Contains("button 'Resume'", Screen());
		Assert.DoesNotContain("button 'Test Coins'", Screen());
		Press("Resume");
		Assert.False(Game.mPaused);
		// Escape pauses the game, just as the pause button does.
		Host.Key(KeyCode.Escape);
		Assert.True(Game.mPaused);
		Press("Menu");
		// Menu asks for confirmation; Yes sets the level to load at once, and 3 s later
		// StartScreen is the loaded level.
		Assert.Contains("Yes", Screen());
		Press("Yes");
		Assert.Equal("StartScreen", Game.The.mLevelToLoad);
		Host.Run(3);
		Assert.Equal("StartScreen", Application.loadedLevelName);
	}

	[Fact]
	public void Skills_spend_points_to_raise_the_health_skill_and_max_health() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		int max = Smashball.The.mMaxHealth, points = Smashball.GetUnusedSkillPoints();
		Press("progress.png");
		Assert.Contains("text 'Skills'", Screen());
		Press("progress_bulb_health.png");
		Host.Run(0.5f);
		// The first press already spends a point; after the second, the health skill is 1 and max
		// health is above the baseline.
		Assert.Equal(points - 1, Smashball.GetUnusedSkillPoints());
		Press("progress_bulb_health.png");
		Host.Run(0.5f);
		Assert.Equal(1, Smashball.The.mSkillHealth);
		Assert.True(Smashball.The.mMaxHealth > max);
	}

	// coins dropped by the level's own destructions are left alone; these are the ones this drop made
	static Coin[] Drop(CoinType aType) {
		// Snapshot of all coins before the drop; Except on the later list keeps only the coins
		// that are new.
		var before = Object.FindObjectsOfType(typeof(Coin));
		GameObject crate = new GameObject("crate");
		crate.transform.position = new Vector3(9, 1, 9);
		Coin.Drop(crate, 1, aType);
		return Object.FindObjectsOfType(typeof(Coin)).Except(before).Cast<Coin>().ToArray();
	}

	static void TapCoins(Coin[] aCoins) {
		// A 2 s wait before the taps and 4 s after give the coins time; each coin is then expected
		// to be gone.
		Host.Run(2);
		// Each coin gets at most 5 taps, stopping once it is destroyed or its mState reaches 2;
		// its screen point is read anew before each tap.
		foreach (Coin c in aCoins)
			for (int k = 0; k < 5 && c && c.mState < 2; k++) {
				Vector3 p = CameraMove.WorldToScreenPoint(c.transform.position);
				Host.Tap(p.x, p.y);
			}
		Host.Run(4);
	}

	[Fact]
	public void Tapping_a_dropped_coin_flies_it_to_the_ball_and_adds_it_to_the_saved_coins_and_a_blood_coin_heals() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		int coins = Smashball.GetCoins();
		Smashball.The.Hit(200);
		int hurt = Smashball.mHealth;
		Coin[] mine = Drop(CoinType.BLOOD).Concat(Drop(CoinType.BRONZE)).ToArray();
		TapCoins(mine);
		Assert.All(mine, c => Assert.True(c == null));
		// The bronze coin adds 1 and the blood coin adds gBloodCoinValue: with 120 coins and a
		// value of 5, the total would be 126.
		Assert.Equal(coins + 1 + GameConfig.gBloodCoinValue, Smashball.GetCoins());
		Assert.Contains("text '" + Smashball.GetCoins() + "'", Screen());
		Assert.True(Smashball.mHealth > hurt);
		// After leaving for StartScreen and one frame, the saved num_of_coins holds that same
		// total.
		Host.LoadScene("StartScreen");
		Host.Frame();
		Assert.Equal(coins + 1 + GameConfig.gBloodCoinValue, Prefs.GetInt("num_of_coins", 0));
	}

	[Fact]
	public void Picking_up_more_coins_than_the_level_allows_throttles_the_drop_rate() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		Assert.Equal(1f, Coin.gDropRate);
		// Puts the pickup counter at the level's limit, so the next pickup goes over it and cuts
		// the drop rate from 1 to 0.1.
		LevelStatistics.gCoinPickupCntr = GamePriceConfig.gActualLevel.mMaxCoinDrop;
		TapCoins(Drop(CoinType.BRONZE));
		Assert.Equal(0.1f, Coin.gDropRate);
	}

	[Fact]
	public void Breaking_the_level_s_objects_drops_a_lucky_gold_coin() {
		Level("TileDungeon0"); // its objects drop at most 4 coins, never a gold one: a gold coin is a lucky drop
		GameConfig.gGoldCoinPrecent = 100; // every drop is lucky
		// Each Destruct takes 999 hurt from the ball, with 0.2 s between them for the drops to
		// appear.
		foreach (Destruct d in Object.FindObjectsOfType(typeof(Destruct)).Cast<Destruct>()) { d.Hurt(999, HurtType.BALL); Host.Run(0.2f); }
		Assert.Contains(Object.FindObjectsOfType(typeof(Coin)).Cast<Coin>(), c => c.mType == CoinType.GOLD);
	}
	[Fact]
	public void The_health_potion_heals_30_percent_and_vanishes_and_the_bouncy_ball_comes_back() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		Smashball.The.Hit(2000);
		int hurt = Smashball.mHealth;
		Press("pickup_powerup.png");
		Host.Frame();
		// The heal is an integer 30 percent of max health: with a max of 250, 250 * 30 / 100 = 75
		// is added to the hurt value.
		Assert.Equal(hurt + Smashball.The.mMaxHealth * 30 / 100, Smashball.mHealth);
		Assert.Null(GameObject.Find("PU_HealthPotion"));
		Assert.DoesNotContain("pickup_powerup.png", Screen());
		// The bouncy pickup starts mBouncyTimer and its object disappears; 21 s later the object
		// is back in the scene.
		Press("pickup_bouncy.png");
		Assert.True(Smashball.The.mBouncyTimer > 0);
		Assert.Null(GameObject.Find("PU_BouncyBall"));
		Host.Run(21);
		Assert.NotNull(GameObject.Find("PU_BouncyBall"));
	}
	[Fact]
	public void Analytics_events_tutorial_steps_achievements_and_the_exit_statistics_are_reported() {
		Level("TileDungeonLearning", false);
		// level_up is logged by loading alone, before Play is pressed.
		Assert.Contains(mLog, l => l.Contains("customEvent(level_up, {st1=progression, st2=level_tracking, v=1"));
		Press("Play");
		Host.Run(1);
		Assert.Contains(mLog, l => l.Contains("customEvent(ring_docked, {st1=tutorial"));
		Smashball.AddCoin(5000);
		Assert.Contains(mLog, l => l.Contains("reportAchievement(richman, 100)"));
		Press("pause.png");
		Press("Menu");
		Press("Yes");
		// Leaving through Menu and Yes logs the health_recharge economy sink event.
		Assert.Contains(mLog, l => l.Contains("customEvent(health_recharge, {st1=economy, st2=sink"));
	}
	[Fact]
	public void A_full_skill_shows_Max_and_takes_no_more_points() {
		// A saved original_skill_health of 12 must load as health skill 3, which the test treats
		// as full.
		Prefs.SetInt("original_skill_health", 12);
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		int points = Smashball.GetUnusedSkillPoints();
		Assert.Equal(3, Smashball.The.mSkillHealth);
		Press("progress.png");
		Assert.Contains("text 'Max'", Screen());
		// The dump lists the bulb as inactive at its tap point, and UIScreen.Press returns false
		// for it without spending a point.
		Assert.Contains("button 'progress_bulb_health.png' tap 467 524 (inactive)", Screen());
		Assert.False(UIScreen.Press("progress_bulb_health.png"));
		Assert.Equal(points, Smashball.GetUnusedSkillPoints());
	}
	[Fact]
	public void Dragging_the_ring_through_the_speed_up_and_anti_fire_pickups_gears_up_for_free_and_guards_against_fire() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		int coins = Smashball.GetCoins();
		Vector3 p = RingOnScreen();
		Host.TouchDown(p.x, p.y);
		// The ring is led to (-18, 3, 8) and then to (-23, 3, 8); on each of 25 frames the finger
		// is put 30 percent of the way from the ring's present spot toward the target.
		foreach (float x in new[] { -18f, -23f })
			for (int i = 0; i < 25; i++) {
				p = CameraMove.WorldToScreenPoint(Vector3.Lerp(Smashball.mRingPos, new Vector3(x, 3, 8), 0.3f));
				Host.TouchMove(p.x, p.y);
				Host.Frame();
			}
		// Gear 1 came without spending coins, and antifire is on; 16 s after release it has worn
		// off.
		Assert.Equal(1, Smashball.The.mGear);
		Assert.Equal(coins, Smashball.GetCoins());
		Assert.True(Smashball.The.mAntifireEffect);
		Assert.Null(GameObject.Find("PU_SpeedUp"));
		Host.TouchUp();
		Host.Run(16);
		Assert.False(Smashball.The.mAntifireEffect);
	}

	[Fact]
	public void Without_free_lives_a_revive_costs_coins_too_few_open_the_coin_shop_and_Menu_asks_before_leaving() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		LevelStatistics.gLives = 5;
		int coins = Smashball.GetCoins();
		Smashball.The.Hit(100000);
		Host.Run(3);
		Assert.Contains("Revive price : " + Game.gLifePrice, Screen());
		Press("Revive");
		Host.Run(2);
		Assert.True(Smashball.mHealth > 0);
		// Reviving takes gLifePrice from the saved coins.
		Assert.Equal(coins - Game.gLifePrice, Prefs.GetInt("num_of_coins", 0));
		// Down to 10 coins, so the next Revive opens the coin shop with its 15000 Coins offer
		// instead.
		Smashball.AddCoin(-Smashball.GetCoins() + 10);
		Smashball.The.Hit(100000);
		Host.Run(3);
		Press("Revive");
		Host.Run(1);
		Assert.Contains("15000 Coins", Screen());
		Press("Back");
		Host.Run(1);
		Press("Menu");
		// No keeps the death screen; only Yes sets StartScreen as the level to load.
		Press("No");
		Assert.Contains("You Died", Screen());
		Press("Menu");
		Press("Yes");
		Assert.Equal("StartScreen", Game.The.mLevelToLoad);
	}

	[Fact]
	public void The_pause_menu_Shop_opens_the_in_level_store_which_stays_on_screen_when_a_coin_buy_is_cancelled() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		Press("pause.png");
		Press("Shop");
		Host.Run(1);
		Assert.True(Menu_Store.The.enabled && Game.mPaused);
		Press("Buy");
		// Cancelling a coin purchase leaves the store and its 15000 Coins offer on screen, and
		// Back then resumes the game.
		Press("Cancel");
		Host.Run(0.5f);
		Assert.Contains("15000 Coins", Screen());
		Press("Back");
		Host.Run(1);
		Assert.False(Game.mPaused);
	}

	[Fact]
	public void Skill_points_are_bought_with_coins_and_the_ball_button_opens_the_balls_in_the_store() {
		Level("TileDungeonLearning", false);
		Press("Play");
		Host.Run(1);
		int points = Smashball.GetUnusedSkillPoints(), coins = Smashball.GetCoins();
		Press("progress.png");
		Host.Run(0.5f);
		// Two presses of Buy, half a second apart, together add one skill point and take
		// gSkillPointPrice from the saved coins.
		Press("Buy");
		Host.Run(0.5f);
		Press("Buy");
		Host.Run(0.5f);
		Assert.Equal(points + 1, Smashball.GetUnusedSkillPoints());
		Assert.Equal(coins - GamePriceConfig.gSkillPointPrice, Prefs.GetInt("num_of_coins", 0));
		// The ball button opens the store on its balls, showing Classic Ball, and Back makes the
		// skills frame active again.
		Press("progress_ball_original.png");
		Host.Run(1);
		Assert.Contains("Classic Ball", Screen());
		Press("Back");
		Host.Run(1);
		Assert.Equal(Gui_Skills.The, Gui_Frame.gActiveFrame);
		// With no coins left, Buy opens the store instead.
		Smashball.AddCoin(-Smashball.GetCoins());
		Press("Buy");
		Assert.True(Menu_Store.The.enabled);
	}
}
