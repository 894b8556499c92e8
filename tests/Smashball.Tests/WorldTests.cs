using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Fresh {
	// as typed `load <level>` after the start screen, then Play
	static void Level(string aName) {
		Host.LoadScene("StartScreen");
		Host.Run(1);
		Host.LoadScene(aName);
		Host.Run(0.5f);
		Press("Play");
		Host.Run(1);
	}

	// the player drags the ring towards a point of the ground and lets go when it is above it
	static void DragRingTo(Vector3 aTo, bool aRelease = true) {
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos), q;
		Host.TouchDown(p.x, p.y);
		Host.Run(0.3f);
		for (int i = 1; i <= 60 && new Vector2(Smashball.mRingPos.x - aTo.x, Smashball.mRingPos.z - aTo.z).magnitude > 1.5f; i++) {
			q = CameraMove.WorldToScreenPoint(aTo);
			Host.TouchMove(q.x, q.y);
			Host.Run(0.04f);
		}
		if (aRelease) Host.TouchUp();
	}

	static Destruct D(string aName) => GameObject.Find(aName).GetComponent<Destruct>();

	// breaks every keeper of each rune area and touches the dropped rune with the ring
	static void CollectRunes() {
		for (int r = 0; r < 5; r++) {
			foreach (Destruct k in GameObject.Find("RuneArea" + r).GetComponentsInChildren(typeof(Destruct)).Cast<Destruct>()) k.Hurt(999, HurtType.BALL);
			Host.Run(1.5f);
			Rune rune = Object.FindObjectsOfType(typeof(Rune)).Cast<Rune>().First(x => x.mTimeSinceDrop > 0 && x.mRuneModel);
			Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = rune.transform.position;
			Host.Run(0.5f);
		}
	}

	[Fact]
	public void A_barrel_smashed_by_the_ball_breaks_into_wood_and_explodes_breaking_the_crate_beside_it() {
		Level("TileDungeon0");
		Destruct barrel = D("barrel"), crate = D("crate");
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
		Assert.Equal(rune.gameObject, GameObject.Find("RuneArea2").GetComponent<Indicator>().mOwner);
		Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = rune.transform.position;
		Host.Run(0.5f);
		Assert.Equal(new[] { 0, 0, 1, 0, 0 }, Game.The.mRuneAreasState);
		Assert.Contains("rune_1.png", Screen());
	}

	[Fact]
	public void With_all_runes_the_gate_opens_carves_them_takes_the_ring_and_the_congratulations_count_the_level() {
		Level("TileDungeon0");
		CollectRunes();
		DimGate gate = GameObject.Find("RunedDimDoorPrefab").GetComponent<DimGate>();
		Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = new Vector3(16, 1, 10);
		Host.Run(4);
		Assert.Equal(5, gate.mRunesCarved);
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos);
		Host.TouchDown(p.x, p.y);
		Host.Run(0.3f);
		Smashball.The.mFingerRb.position = Smashball.The.mFingerTr.position = new Vector3(16, 1, 16);
		Host.Run(4);
		Host.TouchUp();
		Host.Run(2);
		Assert.Contains("Congratulations!", Screen());
		Assert.Contains("Objects destroyed", Screen());
	}
}
