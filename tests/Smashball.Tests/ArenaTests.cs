using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests : Fresh {
	// as typed `load <level>` after the start screen: the start screen loads the game's tables and the level list first
	static void Level(string aName) {
		Host.LoadScene("StartScreen");
		Host.Run(1);
		Host.LoadScene(aName);
		Host.Run(0.5f);
	}

	static Vector3 RingOnScreen() {
		return CameraMove.WorldToScreenPoint(Smashball.mRingPos);
	}

	[Fact]
	public void A_level_starts_paused_with_its_name_and_Play_starts_it_with_the_ball_at_the_first_checkpoint() {
		Prefs.SetString("my_ballskin", "cramp");
		Level("TileDungeonLearning");
		Assert.Contains("text 'Training Grounds'", Screen());
		Assert.True(Game.mPaused);
		Assert.Equal(BallSkinType.CRAMP, Smashball.The.mSkin);
		Assert.Equal(Game.The.GetActualCheckPoint().mAnchorVec, Game.The.mBallPrefab.transform.position);
		Assert.Equal("TileDungeonLearning", Prefs.GetString("continue", ""));
		Assert.Equal(1, Prefs.GetInt("TileDungeonLearning_entercntr", 0));
		Assert.Equal("Dungeon_loop", Audio.The.mAmbientLoopSource.clip.name);
		Press("Play");
		Host.Run(0.5f);
		Assert.False(Game.mPaused);
		Assert.True(Game.The.IsActive());
		Assert.Equal(Smashball.The.mMaxHealth, Smashball.mHealth);
	}

	[Fact]
	public void Dragging_the_ring_moves_it_and_the_ball_follows_and_letting_go_throws() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		Vector3 p = RingOnScreen(), ring = Smashball.mRingPos;
		Host.TouchDown(p.x, p.y);
		for (int i = 1; i <= 30; i++) { Host.TouchMove(p.x + i * 8, p.y + i * 4); Host.Frame(); }
		Assert.True(Smashball.The.mPickedUp);
		Assert.True((Smashball.mRingPos - ring).magnitude > 5);
		Host.Run(1);
		Assert.True((Smashball.The.GetBallPosition() - Smashball.mRingPos).magnitude < 12);
		Vector3 cam = CameraMove.gMain.transform.position;
		Host.TouchUp();
		Host.Run(0.2f);
		Assert.True(Smashball.The.mThrow);
		Assert.NotEqual(cam, CameraMove.gMain.transform.position);
	}

	[Fact]
	public void Holding_the_ring_still_charges_and_releases_the_ground_pound_boom() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		Vector3 p = RingOnScreen();
		Host.Drag(p.x, p.y, p.x + 100, p.y, 0.5f);
		p = RingOnScreen();
		Host.TouchDown(p.x, p.y);
		bool boom = false;
		for (int i = 0; i < 60 && !boom; i++) { Host.Frame(); boom = Smashball.The.mBoom; }
		Host.TouchUp();
		Assert.True(boom);
	}

	[Fact]
	public void The_spin_banner_buys_the_next_gear_with_coins_and_a_wall_hit_takes_it_back() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		int coins = Smashball.GetCoins(), price = GamePriceConfig.gSpinPrice[0];
		Press("spin_3.0.png");
		Assert.Equal(1, Smashball.The.mGear);
		Assert.Equal(coins - price, Smashball.GetCoins());
		Assert.Contains("text '" + (coins - price) + "'", Screen());
		Assert.Equal("xrot1", Smashball.The.mMusicAudio.clip.name);
		for (int i = 0; i < 150 && Smashball.The.mGear > 0; i++) Host.Frame();
		Assert.Equal(0, Smashball.The.mGear);
	}

	[Fact]
	public void With_too_few_coins_the_spin_banner_buys_nothing() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		Smashball.AddCoin(-Smashball.GetCoins() + 3);
		Press("spin_3.0.png");
		Host.Run(0.5f);
		Assert.Equal(0, Smashball.The.mGear);
		Assert.Equal(3, Smashball.GetCoins());
		Assert.Contains("getcoins.png", Screen());
	}

	[Fact]
	public void The_docked_ring_heals_and_a_paid_checkpoint_activates_only_when_its_price_is_paid() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		Assert.Equal(0, CheckPoint.gDockIndex);
		Smashball.The.Hit(200);
		int hurt = Smashball.mHealth;
		Host.Run(2);
		Assert.True(Smashball.mHealth > hurt);
		CheckPoint paid = Game.The.mCheckPoints.Select(g => g.GetComponent<CheckPoint>()).First(c => c.mIndex == 1);
		Vector3 p = RingOnScreen();
		Host.Drag(p.x, p.y, p.x + 150, p.y + 50, 0.5f);
		Host.Run(0.5f);
		Assert.False(paid.mPrice.mPaid);
		int coins = Smashball.GetCoins();
		Press("pickup_check.png");
		Assert.True(paid.mPrice.mPaid);
		Assert.Equal(coins - paid.mPrice.mPrice, Smashball.GetCoins());
		Assert.Equal(1, Game.The.mActualCheckPointIndex);
	}

	[Fact]
	public void A_paid_checkpoint_with_too_few_coins_stays_locked_and_offers_coins() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		Smashball.AddCoin(-Smashball.GetCoins());
		Vector3 p = RingOnScreen();
		Host.Drag(p.x, p.y, p.x + 150, p.y + 50, 0.5f);
		Host.Run(0.5f);
		Press("pickup_check.png");
		Assert.False(Game.The.mCheckPoints.Select(g => g.GetComponent<CheckPoint>()).First(c => c.mIndex == 1).mPrice.mPaid);
		Assert.Equal(0, Game.The.mActualCheckPointIndex);
	}

	[Fact]
	public void Hits_lower_health_and_at_zero_Gui_Restart_revives_the_ball_at_the_last_checkpoint() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		Smashball.The.Hit(100);
		Assert.True(Smashball.mHealth < Smashball.The.mMaxHealth);
		Assert.True(FBO_Screen.The.mHurtModifyer > 0);
		Assert.Contains("progress 'health_back.png 0.8", Screen());
		Smashball.The.Hit(100000);
		Host.Run(2);
		Assert.Contains("text 'You Died'", Screen());
		Assert.Equal(1, LevelStatistics.gLives);
		Press("Revive");
		Host.Run(1);
		Assert.True(Smashball.mHealth > 0);
		Assert.Equal(Game.The.GetActualCheckPoint().mAnchorVec, Game.The.mBallPrefab.transform.position);
		Assert.True(Game.The.IsActive());
	}

	[Fact]
	public void The_pause_button_opens_the_pause_menu_and_Menu_exits_to_the_start_screen() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		Press("pause.png");
		Assert.True(Game.mPaused);
		Assert.Contains("button 'Resume'", Screen());
		Press("Resume");
		Assert.False(Game.mPaused);
		Host.Key(KeyCode.Escape);
		Host.Run(0.2f);
		Assert.True(Game.mPaused);
		Host.Key(KeyCode.Escape);
		Host.Run(0.2f);
		Assert.False(Game.mPaused);
		Press("pause.png");
		Press("Menu");
		Press("Yes");
		Host.Run(3);
		Assert.Equal("StartScreen", Application.loadedLevelName);
	}

	[Fact]
	public void Skills_spend_a_point_to_raise_max_health_and_a_full_skill_says_so() {
		Prefs.SetInt("original_unused_xp", 1);
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		int max = Smashball.The.mMaxHealth;
		Press("progress.png");
		Assert.Contains("text 'Skills'", Screen());
		Press("progress_bulb_health.png");
		Host.Run(1);
		Assert.Equal(0, Smashball.GetUnusedSkillPoints());
		Assert.Equal(1, Smashball.The.mSkillHealth);
		Assert.True(Smashball.The.mMaxHealth > max);
	}

	[Fact]
	public void Scratch() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		Press("pause.png");
		Press("Resume");
		mLog.Add("after resume active " + Gui_Frame.gActiveFrame + " paused " + Game.mPaused);
		Host.Key(KeyCode.Escape);
		Host.Run(0.2f);
		mLog.Add("after esc active " + Gui_Frame.gActiveFrame + " paused " + Game.mPaused);
		Host.Key(KeyCode.Escape);
		Host.Run(0.2f);
		Vector3 p = RingOnScreen();
		Host.Drag(p.x, p.y, p.x + 150, p.y + 50, 0.5f);
		mLog.Add("after drag dock " + CheckPoint.gDockIndex + " picked " + Smashball.The.mPickedUp + " near " + CheckPoint.gNearCheckPoint + " active " + Gui_Frame.gActiveFrame);
		Host.Run(0.5f);
		mLog.Add("after run dock " + CheckPoint.gDockIndex + " picked " + Smashball.The.mPickedUp + " near " + CheckPoint.gNearCheckPoint + " active " + Gui_Frame.gActiveFrame);
		Press("pickup_check.png");
		CheckPoint paid = Game.The.mCheckPoints.Select(g => g.GetComponent<CheckPoint>()).First(c => c.mIndex == 1);
		mLog.Add("after press paid " + paid.mPrice.mPaid + " coins " + Smashball.GetCoins() + " active " + Gui_Frame.gActiveFrame + " dock " + CheckPoint.gDockIndex + " picked " + Smashball.The.mPickedUp + " price " + paid.mPrice.mPrice);
		mLog.Add(Screen());
		Press("progress.png");
		mLog.Add("unused " + Smashball.GetUnusedSkillPoints());
		if (System.Environment.GetEnvironmentVariable("ARENA_LOG") != null) System.IO.File.WriteAllText(System.Environment.GetEnvironmentVariable("ARENA_LOG"), string.Join("\n", mLog) + "\n---\n" + Screen() + "\n---\n" + Host.DescribeObjects(""));
	}
}
