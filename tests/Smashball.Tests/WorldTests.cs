using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Fresh {
	void Level(string aName) {
		GameObject go = new GameObject("StartLoad");
		Object.DontDestroyOnLoad(go);
		MonoBehaviour mb = (MonoBehaviour)go.AddComponent(typeof(Layer));
		new GameConfig().StartLoad(mb, "gameConfig", false);
		new GamePriceConfig().StartLoad(mb, "gamePriceConfig", false);
		Host.LoadScene(aName);
		Host.Run(0.5f);
		Press("Play");
		Host.Run(1);
	}

	static Destruct D(string aName) => GameObject.Find(aName).GetComponent<Destruct>();

	[Fact]
	public void Scratch() {
		Level("TileDungeon0");
		Destruct c = D("crate");
		for (int i = 0; i < 10; i++) { mLog.Add("crate " + c.transform.position + " coll " + c.collider.enabled + " sleep " + c.rigidbody.IsSleeping() + " vel " + c.rigidbody.velocity); Host.Run(0.2f); }
		mLog.Add("hpmul " + Destruct.gObjetHPMul + " dmg " + Smashball.The.GetDamage() + " max " + LevelStatistics.gMaxDestructNum);
		for (int i = 0; i < 10 && !c.mDestructed; i++) { c.Hurt(Smashball.The.GetDamage(), HurtType.BALL); Host.Run(0.1f); }
		mLog.Add("destructed " + c.mDestructed + " num " + LevelStatistics.gDestructNum);
		Host.Run(1);
		System.IO.File.WriteAllText("/tmp/world.log", string.Join("\n", mLog) + "\n---\n" + Screen() + "\n---\n" + Host.DescribeObjects(""));
	}
}
