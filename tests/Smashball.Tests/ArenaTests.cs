using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests : Fresh {
	// the start screen loads the game's tables before any level (Menu_StartScreen.Awake); then the level is loaded
	void Level(string aName) {
		GameObject go = new GameObject("StartLoad");
		Object.DontDestroyOnLoad(go);
		MonoBehaviour mb = (MonoBehaviour)go.AddComponent(typeof(Layer));
		new GameConfig().StartLoad(mb, "gameConfig", false);
		new GamePriceConfig().StartLoad(mb, "gamePriceConfig", false);
		Host.LoadScene(aName);
		Host.Run(0.5f);
	}

	[Fact]
	public void Scratch() {
		Level("TileDungeon0");
		mLog.Add("pre ring " + Smashball.mRingPos + " ball " + Smashball.The.GetBallPosition());
		Press("Play");
		Host.Run(2);
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos);
		mLog.Add("ring " + Smashball.mRingPos + " screen " + p + " ball " + Smashball.The.GetBallPosition() + " picked " + Smashball.The.mPickedUp + " dock " + CheckPoint.gDockIndex + " health " + Smashball.mHealth);
		Host.Drag(p.x, p.y, p.x + 200, p.y, 1);
		mLog.Add("ring " + Smashball.mRingPos + " ball " + Smashball.The.GetBallPosition() + " picked " + Smashball.The.mPickedUp + " dock " + CheckPoint.gDockIndex + " throw " + Smashball.The.mThrow);
		Host.Run(2);
		mLog.Add("ring " + Smashball.mRingPos + " ball " + Smashball.The.GetBallPosition() + " picked " + Smashball.The.mPickedUp + " dock " + CheckPoint.gDockIndex + " throw " + Smashball.The.mThrow);
		if (System.Environment.GetEnvironmentVariable("ARENA_LOG") != null) System.IO.File.WriteAllText(System.Environment.GetEnvironmentVariable("ARENA_LOG"), string.Join("\n", mLog) + "\n---\n" + Screen() + "\n---\n" + Host.DescribeObjects(""));
	}
}
