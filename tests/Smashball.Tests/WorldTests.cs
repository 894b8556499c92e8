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
		for (int r = 0; r < 5; r++) {
			foreach (Destruct k in GameObject.Find("RuneArea" + r).GetComponentsInChildren(typeof(Destruct)).Cast<Destruct>()) k.Hurt(999, HurtType.BALL);
			Host.Run(1.5f);
			mLog.Add("area " + r + " " + Screen().Replace("\n", " | "));
			mLog.Add(Host.DescribeObjects("RunePrefab"));
			System.IO.File.WriteAllText("/tmp/world.log", string.Join("\n", mLog));
			Rune rune = Object.FindObjectsOfType(typeof(Rune)).Cast<Rune>().First(x => x.mTimeSinceDrop > 0 && x.mRuneModel);
			Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = rune.transform.position;
			Host.Run(0.5f);
			mLog.Add("runes " + Game.The.GetCollectedRunesNum());
		}
		DimGate gate = GameObject.Find("RunedDimDoorPrefab").GetComponent<DimGate>();
		Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = new Vector3(0, 0.5f, 0);
		Host.Run(2);
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos), q = CameraMove.WorldToScreenPoint(new Vector3(16, 1, 16));
		mLog.Add("screen " + p + " -> " + q);
		Host.TouchDown(p.x, p.y); Host.Run(0.3f);
		for (int i = 1; i <= 40 && new Vector2(Smashball.mRingPos.x - 16, Smashball.mRingPos.z - 16).magnitude > 1.5f; i++) { Host.TouchMove(p.x + (q.x - p.x) * System.Math.Min(i, 10) / 10, p.y + (q.y - p.y) * System.Math.Min(i, 10) / 10); Host.Run(0.04f); }
		Host.TouchUp();
		mLog.Add("runes " + Game.The.GetCollectedRunesNum() + " chk " + GameObject.Find("GateRuneCheck").GetComponent<DimGateRuneCheck>().enabled + " " + string.Join(",", Physics.OverlapSphere(new Vector3(16, 0, 16), 8).Select(c => c.name + ":" + c.gameObject.layer)) + " ringcoll " + Smashball.The.mRingCollider.enabled + " det " + Smashball.The.mFingerRb.detectCollisions);
		for (int i = 0; i < 8; i++) { Host.Run(0.5f); mLog.Add("ring " + Smashball.mRingPos + " picked " + Smashball.The.mPickedUp + " state " + gate.mState + " open " + gate.mOpen + " carved " + gate.mRunesCarved + " en " + gate.enabled + " coll " + gate.collider.enabled); }
		p = CameraMove.WorldToScreenPoint(Smashball.mRingPos);
		Host.TouchDown(p.x, p.y);
		for (int i = 0; i < 8; i++) { Host.Run(0.3f); mLog.Add("ring " + Smashball.mRingPos + " picked " + Smashball.The.mPickedUp + " state " + gate.mState + " game " + Game.The.mState); }
		Host.Run(1);
		mLog.Add("state " + gate.mState + " game " + Game.The.mState);
		Host.TouchUp();
		Host.Run(4);
		mLog.Add("state " + gate.mState + " game " + Game.The.mState + " story " + (bool)Menu_Storyline.The);
		System.IO.File.WriteAllText("/tmp/world.log", string.Join("\n", mLog) + "\n---\n" + Screen() + "\n---\n" + Host.DescribeObjects(""));
	}
}
