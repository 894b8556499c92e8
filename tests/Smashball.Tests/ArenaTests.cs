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
		Host.Run(0.5f);
		Assert.Equal(1, Smashball.The.mGear);
		Assert.Equal(coins - price, Smashball.GetCoins());
		Assert.Contains("text '" + (coins - price) + "'", Screen());
		Assert.Equal("xrot1", Smashball.The.mMusicAudio.clip.name);
		Vector3 p = RingOnScreen(), q = CameraMove.WorldToScreenPoint(new Vector3(0, 3, 16));
		Host.Drag(p.x, p.y, q.x, q.y, 1);
		Host.Run(1);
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
	public void Scratch() {
		Level("TileDungeonLearning");
		Press("Play");
		Host.Run(1);
		Press("spin_3.0.png");
		Host.Run(0.5f);
		Vector3 p = RingOnScreen(), q = CameraMove.WorldToScreenPoint(new Vector3(0, 3, 16));
		Host.TouchDown(p.x, p.y);
		for (int i = 1; i <= 40; i++) { Host.TouchMove(p.x + (q.x - p.x) * i / 30, p.y + (q.y - p.y) * i / 30); Host.Frame(); mLog.Add("ball " + Smashball.The.mBallRb.position + " gear " + Smashball.The.mGear + " ring " + Smashball.mRingPos + " dock " + CheckPoint.gDockIndex+ " pick " + Smashball.The.mPickedUp); }
		Host.TouchUp();
		for (int i = 0; i < 30; i++) { Host.Frame(); mLog.Add("ball " + Smashball.The.mBallRb.position + " gear " + Smashball.The.mGear + " ring " + Smashball.mRingPos + " dock " + CheckPoint.gDockIndex + " throw " + Smashball.The.mThrow); }
		if (System.Environment.GetEnvironmentVariable("ARENA_LOG") != null) System.IO.File.WriteAllText(System.Environment.GetEnvironmentVariable("ARENA_LOG"), string.Join("\n", mLog) + "\n---\n" + Screen() + "\n---\n" + Host.DescribeObjects(""));
	}
}
