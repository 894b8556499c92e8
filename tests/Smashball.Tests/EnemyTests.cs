using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Fresh {
	void Level(string aName) {
		GameObject go = new GameObject("StartLoad");
		Object.DontDestroyOnLoad(go);
		MonoBehaviour mb = (MonoBehaviour)go.AddComponent(typeof(Layer));
		new GameConfig().StartLoad(mb, "gameConfig", false);
		new GamePriceConfig().StartLoad(mb, "gamePriceConfig", false);
		Host.LoadScene(aName);
		Host.Run(0.5f);
		Press("Play");
		Host.Run(0.5f);
	}

	static T[] All<T>() where T : Object => (T[])Object.FindObjectsOfType(typeof(T));

	void Dump(string aFile) {
		System.IO.File.WriteAllText("/tmp/en/" + aFile, string.Join("\n", mLog) + "\n---\n" + Host.DescribeObjects(""));
	}

	[Fact]
	public void Scratch() {
		Level("TileDungeonLearningStart");
		mLog.Add("ring " + Smashball.mRingPos);
		Host.Run(3);
		mLog.Add("ring " + Smashball.mRingPos + " enemies " + All<EnemyBase>().Length);
		Dump("scratch");
	}
}
