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
	static EnemyBase[] Live() => All<EnemyBase>().Where(e => e.enabled && e.mState != EnemyState.HIBERNATED).ToArray();

	// the player drags the ring past the enemy and back, so the ball on its chain swings into it
	static void Swing(EnemyBase aEnemy) {
		Vector3 e = aEnemy.transform.position, d = Smashball.mRingPos - e;
		d.y = 0;
		d = d.sqrMagnitude < 1 ? Vector3.right : d.normalized;
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos), a = CameraMove.WorldToScreenPoint(e + d * 14), b = CameraMove.WorldToScreenPoint(e - d * 8);
		Host.Drag(p.x, p.y, a.x, a.y, 0.5f);
		Host.Drag(a.x, a.y, b.x, b.y, 0.3f);
	}

	// the ball flies into the enemy (placed beside it, as a swing would bring it); its own collision does the damage
	static void Smash(EnemyBase aEnemy, float aSpeed = 40) {
		Vector3 d = aEnemy.transform.position - Smashball.The.GetBallPosition();
		d.y = 0;
		d.Normalize();
		Rigidbody b = Smashball.The.mBallRb;
		b.position = b.transform.position = aEnemy.transform.position + Vector3.up * 2 - d * 3;
		b.velocity = d * aSpeed;
		Host.Run(0.2f);
	}

	void Dump(string aFile) {
		System.IO.File.WriteAllText("/tmp/en/" + aFile, string.Join("\n", mLog) + "\n---\n" + Host.DescribeObjects(""));
	}

	// the ball's collision damage path (EnemySkeleton.OnCollisionEnter): Hurt by the ball's damage, then knock-back
	static int Hit(EnemyBase aEnemy, int aDamage) {
		int r = aEnemy.Hurt(aDamage, HurtType.BALL);
		aEnemy.Impact(aDamage);
		return r;
	}

	static EnemyBase Issued(string aName) => Live().First(e => e.name.StartsWith(aName));

	[Fact]
	public void SpawnIssuesOneByOneWhenTheRingEntersAndCountsTheDead() {
		Level("TileDungeonLearningStart");
		EnemySpawn sp = All<EnemySpawn>().First(s => s.name == "EnemySpawn_SkeletonWarriorPrefab");
		Assert.Empty(Live());
		Host.Run(2);
		EnemyBase e = Issued("SkeletonWarrior");
		Assert.Equal(sp, e.mSpawn);
		Assert.Equal(1, sp.mIssues);
		Hit(e, 9999);
		Host.Run(0.5f);
		Assert.Equal(1f, LevelStatistics.gEnemyNum);
		Host.Run(2);
		Assert.Equal(2, sp.mIssues);
		Assert.Single(Live());
		Hit(Live()[0], 9999);
		Host.Run(2.5f);
		Hit(Live()[0], 9999);
		Host.Run(2.5f);
		Assert.Equal(3, sp.mIssues);
		Assert.Empty(Live());
		Assert.Equal(3f, LevelStatistics.gEnemyNum);
	}

	[Fact]
	public void SkeletonTakesTheBallsDamageAndDiesIntoThePoolWithCoins() {
		Level("TileDungeonLearningStart");
		Host.Run(3);
		EnemyBase e = Issued("SkeletonWarrior");
		int hp = e.mHealth;
		Assert.Equal(2, Hit(e, 20));
		Assert.Equal(hp - 20, e.mHealth);
		Assert.True(e.mHurtColorChange);
		Host.Frame();
		Assert.True(e.rigidbody.velocity.magnitude > 1, "knock-back");
		Assert.Contains(All<FloatingNumber>(), f => f.enabled);
		Hit(e, 9999);
		Assert.Equal(EnemyState.HIBERNATED, e.mState);
		Assert.Contains(e.gameObject, EnemyFactory.The.mSkeletons);
		Host.Run(0.2f);
		Assert.NotEmpty(All<Coin>());
	}

	[Fact]
	public void SkeletonFamilyThrowsAxesLosesShieldsAndKamikazesBlowUp() {
		Level("TileDungeon0");
		Host.Run(2);
		EnemySkeleton shield = (EnemySkeleton)Issued("ShieldSkeleton");
		GameObject sh = shield.mLeftHandDummy.transform.GetChild(0).gameObject;
		for (int i = 0; i < 3; i++) shield.Hurt(60, HurtType.BALL);
		Assert.Null(sh.transform.parent);
		Assert.True(((ExplodeFly)sh.GetComponent(typeof(ExplodeFly))).enabled);
		EnemyBase kamikaze = Issued("Kamikaze");
		bool axe = false;
		for (int i = 0; i < 60 && !(axe && kamikaze.mState != EnemyState.MOVE); i++) {
			Host.Run(0.25f);
			axe |= All<Javelin>().Any(j => j.mState == 1);
		}
		Assert.True(axe, "axe thrown");
		Assert.NotEqual(kamikaze, Live().FirstOrDefault(e => e.mType == EnemyType.KAMIKAZE && e == kamikaze));
	}
}
