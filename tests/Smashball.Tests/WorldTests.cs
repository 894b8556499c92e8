/*
 * Exercises level objects through the test host: destructibles, runes and the gate, the swamp, a
 * moving island, the teleport, dragon heads, catapult, catcher, cannon, camera zones and indicator
 * arrows. Most facts move the ring with DragRingTo and HoldAt, or by setting the finger rigidbody
 * and transform to the same point. They then advance time and check the components found by object
 * name. All positions are world coordinates that depend on each level's layout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Fresh {
	/// <summary>
	/// GameObject.Find returns null for an unknown name, so GetComponent then throws and the test
	/// fails.
	/// </summary>
	static Destruct D(string aName) => GameObject.Find(aName).GetComponent<Destruct>();

	// breaks every keeper of each rune area and touches the dropped rune with the ring
	static void CollectRunes() {
		// Goes through the five rune areas, 0 to 4. Every Destruct under an area is hurt by 999.
		// After 1.5 s, the finger is placed on the first dropped rune that has a model.
		for (int r = 0; r < 5; r++) {
			foreach (Destruct k in GameObject.Find("RuneArea" + r).GetComponentsInChildren(typeof(Destruct)).Cast<Destruct>()) k.Hurt(999, HurtType.BALL);
			Host.Run(1.5f);
			Rune rune = Object.FindObjectsOfType(typeof(Rune)).Cast<Rune>().First(x => x.mTimeSinceDrop > 0 && x.mRuneModel);
			// Setting the rigidbody and the transform together moves the ring at once, with no
			// drag.
			Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = rune.transform.position;
			Host.Run(0.5f);
		}
	}

	[Fact]
	public void A_barrel_smashed_by_the_ball_breaks_into_wood_and_explodes_breaking_the_crate_beside_it() {
		Level("TileDungeon0");
		Destruct barrel = D("barrel"), crate = D("crate");
		// Hits with the ball's own damage every 0.2 s, at most 30 times, until the barrel breaks.
		// The crate is never hit directly, so it can only break from the barrel's explosion.
		for (int i = 0; i < 30 && !barrel.mDestructed; i++) { barrel.Hurt(Smashball.The.GetDamage(), HurtType.BALL); Host.Run(0.2f); }
		Assert.True(barrel.mDestructed && crate.mDestructed);
		Assert.True(LevelStatistics.gDestructNum >= 2);
		Assert.Contains(Game.The.mWood, w => w.gameObject.active);
	}

	[Fact]
	public void Breaking_a_rune_keeper_drops_the_rune_and_the_ring_picks_it_up_for_the_HUD() {
		Level("TileDungeon0");
		foreach (Destruct k in GameObject.Find("RuneArea2").GetComponentsInChildren(typeof(Destruct)).Cast<Destruct>()) k.Hurt(999, HurtType.BALL);
		Host.Run(1.5f);
		Rune rune = Object.FindObjectsOfType(typeof(Rune)).Cast<Rune>().Single(x => x.mTimeSinceDrop > 0);
		// The area's indicator now points at the dropped rune.
		Assert.Equal(rune.gameObject, GameObject.Find("RuneArea2").GetComponent<Indicator>().mOwner);
		Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = rune.transform.position;
		Host.Run(0.5f);
		// Only area 2 is marked collected, and the HUD shows rune_1.png.
		Assert.Equal(new[] { 0, 0, 1, 0, 0 }, Game.The.mRuneAreasState);
		Assert.Contains("rune_1.png", Screen());
	}

	[Fact]
	public void With_all_runes_the_gate_opens_takes_the_ring_the_story_plays_and_Next_loads_the_next_level() {
		Prefs.SetInt("TileDungeonLearningStart_original_gatecntr", 1);
		Level("TileDungeonLearning");
		CollectRunes();
		DimGate gate = GameObject.Find("RunedDimDoorPrefab").GetComponent<DimGate>();
		// Holding the ring at 16,1,10 for 4 s must carve all 5 runes into the gate.
		Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = new Vector3(16, 1, 10);
		Host.Run(4);
		Assert.Equal(5, gate.mRunesCarved);
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos);
		Host.TouchDown(p.x, p.y);
		Host.Run(0.3f);
		// The ring is grabbed and pulled forward to 16,1,16, into the gate.
		Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = new Vector3(16, 1, 16);
		Host.Run(1);
		Host.TouchUp();
		string seen = "";
		// Runs up to 80 steps of 0.25 s, 20 s in all, and collects all screen text until
		// Congratulations appears.
		for (int i = 0; i < 80 && !seen.Contains("Congratulations!"); i++) { Host.Run(0.25f); seen += Screen(); }
		Assert.Contains("The training is over.", seen);
		Assert.Contains("Smash your way through!", seen);
		Assert.Contains("Congratulations!", seen);
		Assert.Contains("Objects destroyed", Screen());
		Press("Next");
		Host.Run(3);
		// Next from the learning level loads SwampArena.
		Assert.Equal("SwampArena", Application.loadedLevelName);
	}

	[Fact]
	public void The_swamp_swallows_a_rune_keeper_and_the_area_hides_its_rune_again() {
		Level("SwampX");
		RuneArea area = GameObject.Find("RuneArea0").GetComponent<RuneArea>();
		// Single requires exactly one real rune keeper in area 0.
		Destruct keeper = area.GetComponentsInChildren(typeof(Destruct)).Cast<Destruct>().Single(x => x.IsRealRuneKeeper());
		DragRingTo(new Vector3(-30, 1, 2));
		Host.Run(1);
		float destroyed = LevelStatistics.gDestructNum;
		// Places the keeper over the swamp. Within 2 s it must sink below y 1, count as one more
		// destruct, stop being the real keeper, and have the indicator move to another object.
		keeper.rigidbody.position = keeper.transform.position = new Vector3(-30, 3, 36);
		Host.Run(2);
		Assert.True(keeper.mDestructed && !keeper.collider.enabled && keeper.transform.position.y < 1);
		Assert.Equal(destroyed + 1, LevelStatistics.gDestructNum);
		Assert.False(keeper.IsRealRuneKeeper());
		Assert.NotNull(area.mIndicator.mOwner);
		Assert.NotEqual(keeper.gameObject, area.mIndicator.mOwner);
		DragRingTo(new Vector3(-30, 1, 36));
		Host.Run(1);
		// When the ring itself is dragged into the swamp, "SwampFall" is logged.
		Assert.Contains("SwampFall", mLog);
		Host.Run(8); // its particles live out after the ring's death
		Assert.Null(GameObject.Find("SwampSinkEffect(Clone)"));
		Assert.DoesNotContain(mLog, l => l.Contains("Exception"));
	}

	[Fact]
	public void A_moving_island_passes_each_of_its_waypoints_in_turn() {
		Level("TileDungeon0");
		Transform island = GameObject.Find("Island").transform;
		// The last waypoint equals the first, so the island has to come back to where it started.
		// next moves on when the island is within 1 unit, with a 40 s cap.
		Vector3[] way = { new(-100, 0.5f, 70), new(-70, 0.5f, 70), new(-100, 0.5f, 60), new(-100, 0.5f, 70) };
		int next = 0;
		for (float t = 0; t < 40 && next < way.Length; t += Host.FrameTime) {
			Host.Frame();
			if ((island.position - way[next]).magnitude < 1) next++;
		}
		Assert.Equal(way.Length, next);
	}

	[Fact]
	public void A_ring_thrown_into_the_teleport_comes_out_at_its_exit_with_the_camera() {
		Level("TileDungeonLearningStart");
		DragRingTo(new Vector3(-45, 1, -10));
		DragRingTo(new Vector3(-62, 1, -37));
		// The ring is held for 1.5 s so it is at rest before the throw.
		HoldAt(new Vector3(-62, 1, -37), 1.5f);
		Vector3 r = CameraMove.WorldToScreenPoint(Smashball.mRingPos), q = CameraMove.WorldToScreenPoint(new Vector3(-55, 1, -30));
		// Four touch moves go to the quarter points between the ring and -55,1,-30; releasing the
		// touch throws the ring.
		for (int i = 1; i <= 4; i++) { Host.TouchMove(r.x + (q.x - r.x) * i / 4, r.y + (q.y - r.y) * i / 4); Host.Frame(); }
		Host.TouchUp();
		// Waits up to 30 frames for the teleport's controller to take over the camera.
		for (int i = 0; i < 30 && !CameraMove.The.mController; i++) Host.Frame();
		Assert.Equal(GameObject.Find("Teleport").GetComponent<CamContoller>(), CameraMove.The.mController);
		Host.Run(2);
		Assert.Null(CameraMove.The.mController);
		// Within 2 s the controller lets go, the ring is within 10 units of the exit at 75,2,40,
		// and camera rotation mode is 1.
		Assert.True((Smashball.mRingPos - new Vector3(75, 2, 40)).magnitude < 10);
		Assert.Equal(1, CameraMove.The.mCamRotMode);
	}

	[Fact]
	public void The_dragon_heads_blow_the_ball_and_burn_the_ring_while_open() {
		Level("TileDungeonLearningStart");
		DragRingTo(new Vector3(40, 1, 5));
		DragRingTo(new Vector3(60, 1, 10));
		bool blown = false;
		// Holds frame by frame for 6 s; blown records whether the ball was ever under a slider.
		for (float t = 0; t < 6; t += Host.FrameTime) { HoldAt(new Vector3(60, 1, 10), Host.FrameTime); blown |= Smashball.The.mSlider; }
		Assert.True(blown);
		Slider wind = GameObject.Find("WindDragon").GetComponent<Slider>();
		Rigidbody ball = Smashball.The.mBallRb;
		Host.TouchUp(); // the ring lies in the zone and the ball comes to rest before the next gust
		// Waits up to 12 s for the gust to stop and the ball to sleep, then up to 8 s for the next
		// gust.
		for (float t = 0; t < 12 && (wind.mActive || !ball.IsSleeping()); t += Host.FrameTime) Host.Frame();
		Vector3 rest = ball.position;
		for (float t = 0; t < 8 && !wind.mActive; t += Host.FrameTime) Host.Frame();
		Host.Run(2f);
		Assert.True((ball.position - rest).magnitude > 1, "the next gust blows the resting ball");
		int hp = Smashball.mHealth;
		string seen = "";
		DragRingTo(new Vector3(60, 1, 30));
		for (int i = 0; i < 30; i++) { HoldAt(new Vector3(60, 1, 30), 0.25f); seen += Screen(); }
		// The burn must take more than 30 health over 7.5 s, and a "10" damage text shows at x
		// 512.
		Assert.True(Smashball.mHealth < hp - 30);
		Assert.Contains("text '10' at 512,", seen);
	}

	[Fact]
	public void A_fire_head_without_effect_roots_burns_the_ring_a_few_times_a_second_not_every_step() {
		Level("TileDungeon_Catapult");
		Slider fire = GameObject.Find("FireDragon").GetComponent<Slider>();
		int hits = 0, lives = LevelStatistics.gLives;
		DragRingTo(new Vector3(40, 1, 5));
		DragRingTo(new Vector3(60, 1, 30));
		// Waits up to 10 s for the fire head to become active.
		for (int i = 0; i < 100 && !fire.mActive; i++) HoldAt(new Vector3(60, 1, 30), 0.1f);
		for (float t = 0; t < 1; t += Host.FrameTime) {
			int hp = Smashball.mHealth;
			HoldAt(new Vector3(60, 1, 30), Host.FrameTime);
			if (Smashball.mHealth < hp) hits++;
		}
		Assert.Equal(lives, LevelStatistics.gLives);
		// Over 1 s of frames, health may drop on only 1 to 5 frames, and no life may be lost.
		Assert.InRange(hits, 1, 5);
	}

	[Fact]
	public void The_camera_zones_turn_and_stop_the_view_and_torches_burn_only_in_sight() {
		Level("TileDungeonLearningStart");
		SwitcherGO4 torches = GameObject.Find("Torches").GetComponent<SwitcherGO4>();
		Assert.True(torches.mEffect0.active);
		DragRingTo(new Vector3(0, 1, -38));
		Host.Run(0.5f);
		Assert.Equal(2, CameraMove.The.mCamRotMode);
		DragRingTo(new Vector3(40, 1, -40));
		DragRingTo(new Vector3(90, 1, -40));
		Assert.Equal(GameObject.Find("CameraStop").collider, CameraMove.The.mStopCollider);
		Assert.False(torches.mEffect0.active);
	}

	[Fact]
	public void The_catapult_takes_its_price_and_throws_the_resting_ring_but_not_with_too_few_coins() {
		Level("TileDungeonLearningStart");
		Catapult c = GameObject.Find("Catapult").GetComponent<Catapult>();
		// Adds price - 1 - current coins, which leaves exactly one coin less than the catapult
		// price.
		Smashball.AddCoin(c.mPrice.mPrice - 1 - Smashball.GetCoins());
		DragRingTo(new Vector3(-70, 1, -5));
		HoldAt(new Vector3(-70, 1, -5), 2);
		// One coin short, the catapult is prepared but unpaid and does not shoot. Adding 10 gives
		// price + 9, so 9 coins remain after paying.
		Assert.True(c.mPrepared && !c.mPrice.mPaid && !Smashball.The.mShoot);
		Assert.Contains("pickup_check.png", Screen());
		Smashball.AddCoin(10);
		HoldAt(new Vector3(-70, 1, -5), 1);
		Assert.True(Smashball.The.mShoot);
		Assert.Equal(9, Smashball.GetCoins());
		// The thrown ball rises above y 10.
		Assert.True(Smashball.The.GetBallPosition().y > 10);
	}

	[Fact]
	public void A_paid_catcher_holds_the_ball_and_shoots_it_away_from_where_the_player_pulls() {
		Level("TileDungeonLearningStart");
		Catcher c = GameObject.Find("Catcher").GetComponent<Catcher>();
		DragRingTo(new Vector3(40, 1, 5));
		DragRingTo(new Vector3(60, 1, -34));
		HoldAt(new Vector3(60, 1, -34), 3); // the ball comes to rest before the ring is let go
		Host.TouchUp();
		Host.Run(1);
		// Taps the screen point 6 units above the catcher to pay its price.
		Vector3 tag = CameraMove.WorldToScreenPoint(c.transform.position + Vector3.up * 6);
		Host.Tap(tag.x, tag.y);
		Assert.True(c.mPrice.mPaid);
		DragRingTo(new Vector3(60, 1, -36));
		HoldAt(new Vector3(60, 1, -36), 3);
		Assert.Equal(c.gameObject, Smashball.The.mController);
		// Pulling to 42,1,-40, west of the catcher, makes the release shoot the ball east past x
		// 90.
		HoldAt(new Vector3(42, 1, -40), 0.5f);
		Host.TouchUp();
		Host.Run(1);
		Assert.True(Smashball.The.mShoot && Smashball.The.GetBallPosition().x > 90);
	}

	[Fact]
	public void The_cannon_turns_to_a_near_ring_and_its_homing_balls_hurt_it() {
		Level("TileDungeon_Catapult");
		DragRingTo(new Vector3(-45, 1, -10));
		DragRingTo(new Vector3(-62, 1, -64));
		int hp = Smashball.mHealth;
		HoldAt(new Vector3(-62, 1, -64), 6);
		// Six seconds near the cannon must cost at least 40 health. The cannon head's right axis
		// must be within 15 degrees of the flat direction from the cannon to the ring.
		Assert.True(Smashball.mHealth <= hp - 40);
		Vector3 aim = GameObject.Find("Cannon/head").transform.right, to = Smashball.mRingPos - new Vector3(-80, 2, -75);
		Assert.True(Vector3.Angle(aim, new Vector3(to.x, 0, to.z)) < 15);
	}

	[Fact]
	public void Arrows_point_at_off_screen_enemies_and_the_next_rune_which_the_rune_button_sells_for_coins() {
		Level("TileDungeon0");
		Host.Run(1.5f); // the skeletons are still on their way in
		Assert.Contains("indicator_enemy.png", Screen());
		Assert.Contains("indicator_check_", Screen());
		Assert.Equal(GameObject.Find("RuneArea0").GetComponent<Indicator>(), Indicator.gRune);
		// The rune price comes from the level's current price config.
		int coins = Smashball.GetCoins(), price = GamePriceConfig.gActualLevel.mRunePrice;
		Press("currency_rune.png");
		Host.Run(0.3f);
		Press("Buy");
		Assert.Contains("text '-" + price + "'", Screen());
		Host.Run(2);
		Assert.Equal(coins - price, Smashball.GetCoins());
		// Buying marks area 0 as collected and moves gRune away from area 0; ?. covers the case
		// where the area object is gone.
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Game.The.mRuneAreasState);
		Assert.NotEqual(GameObject.Find("RuneArea0")?.GetComponent<Indicator>(), Indicator.gRune);
	}
}
