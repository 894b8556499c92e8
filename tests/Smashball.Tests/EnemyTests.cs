/*
 * Plays game levels in the simulated host and checks enemy behaviour: spawns and their waves,
 * skeleton damage and pooling, the bosses, traps and small creatures. Level loads the config
 * tables and a scene with a fixed random seed and gets past the start frames. Hit copies the
 * ball's collision path so a test can deal exact damage. RunUntil polls a condition in
 * quarter-second steps, and MoveRing and HoldRing turn world points into screen drags of the ring.
 * Live leaves out disabled and hibernated enemies, so dead pooled ones drop out of the checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Fresh {
	/// <summary>
	/// One-argument calls pick this method over Fresh's static Level, since C# looks in the most
	/// derived class first. Unlike that one, it seeds the random generator and loads both config
	/// tables itself instead of passing through the start screen.
	/// </summary>
	void Level(string aName) {
		Random.seed = 7;
		// The object is kept across scene loads so the config loads started on its Layer component
		// outlive the LoadScene below.
		GameObject go = new GameObject("StartLoad");
		Object.DontDestroyOnLoad(go);
		MonoBehaviour mb = (MonoBehaviour)go.AddComponent(typeof(Layer));
		new GameConfig().StartLoad(mb, "gameConfig", false);
		new GamePriceConfig().StartLoad(mb, "gamePriceConfig", false);
		Host.LoadScene(aName);
		Host.Run(0.5f);
		Press("Play");
		Host.Run(0.5f);
		// UIScreen.Press returns false when no OK button is shown, so levels without that frame
		// skip the extra wait.
		if (UIScreen.Press("OK")) Host.Run(0.5f);
	}

	static T[] All<T>() where T : Object => (T[])Object.FindObjectsOfType(typeof(T));
	static EnemyBase[] Live() => All<EnemyBase>().Where(e => e.enabled && e.mState != EnemyState.HIBERNATED).ToArray();

	// the ball's collision damage path (EnemySkeleton.OnCollisionEnter): Hurt by the ball's damage, then knock-back
	static int Hit(EnemyBase aEnemy, int aDamage) {
		// The knock-back uses the ball's current damage, not aDamage. The return value is Hurt's
		// own result, which some tests check directly.
		int r = aEnemy.Hurt(aDamage, HurtType.BALL);
		aEnemy.Impact((int)Smashball.The.GetDamage());
		return r;
	}

	/// <summary>
	/// First throws when no live enemy matches, so a missing issue fails the test right here.
	/// </summary>
	static EnemyBase Issued(string aName) => Live().First(e => e.name.StartsWith(aName));

	[Fact]
	public void Spawn_issues_one_by_one_when_the_ring_enters_counts_the_dead_and_drops_the_energy_wall() {
		Level("TileDungeonLearningStart");
		EnemySpawn sp = All<EnemySpawn>().First(s => s.name == "EnemySpawn_SkeletonWarriorPrefab");
		Assert.Empty(Live());
		EnergyWall wall = All<EnergyWall>().Single();
		Host.Run(2);
		// Two seconds in, the ring is inside the area: the wall is bound and the first skeleton
		// has come from this spawn.
		Assert.True(wall.mBound);
		EnemyBase e = Issued("SkeletonWarrior");
		Assert.Equal(sp, e.mSpawn);
		Assert.Equal(1, sp.mIssues);
		Hit(e, 9999);
		Host.Run(0.5f);
		// gEnemyNum is a float count of the dead; it reads 1 after the first kill.
		Assert.Equal(1f, LevelStatistics.gEnemyNum);
		Host.Run(2);
		Assert.Equal(2, sp.mIssues);
		Assert.Single(Live());
		Hit(Live()[0], 9999);
		Host.Run(2.5f);
		Hit(Live()[0], 9999);
		Host.Run(2.5f);
		// Issues one by one: each kill leads to the next issue, up to three. Once the third dies,
		// the wall unbinds and its laser is gone 0.2 s later.
		Assert.Equal(3, sp.mIssues);
		Assert.Empty(Live());
		Assert.Equal(3f, LevelStatistics.gEnemyNum);
		Assert.False(wall.mBound);
		Host.Run(0.2f);
		Assert.Null(GameObject.Find("EnergyWall/laser"));
	}

	[Fact]
	public void A_triggered_spawns_skeleton_carries_the_rune_of_its_area_drops_it_when_killed_and_the_spawn_restarts() {
		Level("TileDungeon0");
		GameObject area = GameObject.Find("RuneArea4");
		EnemySpawn sp = area.transform.Find("EnemySpawn_SkeletonWarriorPrefab").GetComponent<EnemySpawn>();
		Assert.True(sp.IsRealRuneKeeper());
		Host.Run(2);
		// Nothing is issued until the ring reaches the spawn's trigger.
		Assert.Equal(0, sp.mIssues);
		MoveRing(new Vector3(0, 3, -10)); // into its trigger on the way
		EnemyBase carrier = null;
		for (int i = 0; i < 3 && !carrier; i++) { // the skeletons before the rune's issue die without it
			Assert.True(RunUntil(() => Live().Any(e => e.mSpawn == sp), 8), "issued");
			EnemyBase e = Live().First(x => x.mSpawn == sp);
			// mRuneIssue is the index of the issue that carries the rune. Earlier issues are
			// killed, which makes the spawn go on issuing, for at most three rounds.
			if (e.mSpawnIndex == sp.mRuneIssue) carrier = e; else Hit(e, 9999);
		}
		// The area's Indicator points at the carrier while it lives, and at the dropped Rune once
		// it dies.
		Assert.Equal(carrier.gameObject, area.GetComponent<Indicator>().mOwner);
		Hit(carrier, 9999);
		Host.Run(0.5f);
		Assert.Contains(All<Rune>(), r => r.mTimeSinceDrop > 0 && r.gameObject == area.GetComponent<Indicator>().mOwner);
		for (int i = 0; i < 6 && (sp.mIssues < 3 || Live().Any(e => e.mSpawn == sp)); i++) { // the rest of the wave
			RunUntil(() => Live().Any(e => e.mSpawn == sp), 3);
			foreach (EnemyBase e in Live().Where(x => x.mSpawn == sp)) Hit(e, 9999);
		}
		// With the wave done, the spawn turns itself off until the ring enters its trigger again.
		Assert.False(sp.enabled);
		Host.Run(3);
		MoveRing(new Vector3(0, 3, -10));
		Assert.True(RunUntil(() => Live().Any(e => e.mSpawn == sp), 4), "the spawn restarts once");
	}

	[Fact]
	public void Skeleton_takes_the_swung_balls_damage_is_knocked_back_and_dies_into_the_pool_with_coins() {
		Level("TileDungeonLearningStart");
		Host.Run(1.5f);
		EnemyBase e = Issued("SkeletonWarrior");
		int hp = e.mHealth;
		HoldRing(Smashball.mRingPos); // the player holds the ring and swings it to and fro before the skeleton
		for (int i = 0; i < 160 && e.mHealth == hp; i++) {
			// The target swings ±14 units in x at 0.15 rad a frame, a full swing about every 42
			// frames, so 160 frames give nearly four passes.
			Vector3 q = CameraMove.WorldToScreenPoint(e.transform.position + new Vector3(14 * Mathf.Sin(i * 0.15f), 0, -9));
			Host.TouchMove(q.x, q.y);
			Host.Frame();
		}
		Host.TouchUp();
		Assert.True(e.mHealth < hp, "the swung ball hits");
		hp = e.mHealth;
		// The 20-point hit lowers health by exactly 20 and sets the hurt colour flag, and one
		// frame later the knock-back velocity shows.
		Assert.Equal(2, Hit(e, 20));
		Assert.Equal(hp - 20, e.mHealth);
		Assert.True(e.mHurtColorChange);
		Host.Frame();
		Assert.True(e.rigidbody.velocity.magnitude > 1, "knock-back");
		Assert.Contains(All<FloatingNumber>(), f => f.enabled);
		Hit(e, 9999);
		// A killed skeleton is not destroyed: it goes HIBERNATED and back into EnemyFactory's
		// skeleton pool.
		Assert.Equal(EnemyState.HIBERNATED, e.mState);
		Assert.Contains(e.gameObject, EnemyFactory.The.mSkeletons);
		Host.Run(0.2f);
		Assert.NotEmpty(All<Coin>());
	}

	[Fact]
	public void Skeletons_hunting_the_ring_steer_a_little_round_each_other_however_long_they_hunt() {
		Level("TileDungeon0");
		var turns = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 900; i++, Host.Frame()) // each elude step taken while facing the ring, as it turns from the way there
			foreach (EnemyBase e in Live()) {
				Vector3 to = Smashball.mRingPos - e.transform.position;
				// A sample is taken only in MOVE, on the frame the elude timer equals its maximum,
				// and while the skeleton faces within 20° of the ring. Over 900 frames every
				// sampled elude vector must stay under 70° from the ring.
				if (e.mState == EnemyState.MOVE && e.mEludeTime == e.mEludeTimeMax && Vector3.Angle(e.transform.forward, to) < 20) turns.Add(Vector3.Angle(e.mEludeVec, to));
			}
		Assert.NotEmpty(turns);
		Assert.All(turns, t => Assert.True(t < 70, "elude turn " + t));
	}

	[Fact]
	public void Skeleton_family_maces_rise_where_they_stand_axes_fly_shields_fall_and_kamikazes_blow_up() {
		Level("TileDungeon0");
		EnemyBase mace = null;
		// The assignment inside the condition stops the loop at the first mace skeleton, waiting
		// at most 90 frames.
		for (int i = 0; i < 90 && !(mace = Live().FirstOrDefault(e => e.mType == EnemyType.MACESKELETON)); i++) Host.Frame();
		Assert.NotEqual(EnemyState.JUMP, mace.mState); // its spawn stands it up there to hunt, no leap in
		Host.Run(2);
		EnemySkeleton shield = (EnemySkeleton)Issued("ShieldSkeleton");
		GameObject sh = shield.mLeftHandDummy.transform.GetChild(0).gameObject;
		// Three 60-point ball hits break the shield: it leaves the hand and its ExplodeFly starts.
		for (int i = 0; i < 3; i++) shield.Hurt(60, HurtType.BALL);
		Assert.Null(sh.transform.parent);
		Assert.True(((ExplodeFly)sh.GetComponent(typeof(ExplodeFly))).enabled);
		EnemyBase kamikaze = Issued("Kamikaze");
		bool axe = false;
		// Polls up to 100 times 0.25 s. axe stays true once any Javelin reaches state 1, and a
		// kamikaze that is destroyed tests false, like one in DIE.
		for (int i = 0; i < 100 && !(axe && (!kamikaze || kamikaze.mState == EnemyState.DIE)); i++) {
			Host.Run(0.25f);
			axe |= All<Javelin>().Any(j => j.mState == 1);
		}
		Assert.True(axe, "axe thrown");
		Assert.True(!kamikaze || kamikaze.mState == EnemyState.DIE, "kamikaze blew up");
	}

	// the boss comes some seconds into the level
	EnemyBase Boss(string aLevel, EnemyType aType) {
		Level(aLevel);
		// The boss is looked up after 12.5 s; First throws if it has not appeared by then.
		Host.Run(12.5f);
		return Live().First(e => e.mType == aType);
	}

	static bool RunUntil(System.Func<bool> aCond, float aSeconds) {
		// The condition is checked again after the loop, so a state reached on the last step still
		// counts. If it holds at once, no time passes; with 8 s it runs at most 32 steps.
		for (float t = 0; t < aSeconds && !aCond(); t += 0.25f) Host.Run(0.25f);
		return aCond();
	}

	// the player drags the ring to a place
	static void MoveRing(Vector3 aTo, float aSeconds = 0.6f) {
		// Both points are turned into screen coordinates at the start, and the drag takes
		// aSeconds.
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos), q = CameraMove.WorldToScreenPoint(aTo);
		Host.Drag(p.x, p.y, q.x, q.y, aSeconds);
	}

	// the player drags the ring to a place and keeps holding it
	static void HoldRing(Vector3 aTo) {
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos), q = CameraMove.WorldToScreenPoint(aTo);
		Host.TouchDown(p.x, p.y);
		// Touches the ring, then makes 31 moves, one frame each, in even steps from the ring to
		// the target. There is no TouchUp, so the caller must release the touch.
		for (int i = 0; i <= 30; i++, Host.Frame()) Host.TouchMove(p.x + (q.x - p.x) * i / 30, p.y + (q.y - p.y) * i / 30);
	}

	/// <summary>
	/// Bosses drop gold, so any gold coin in the scene counts as the drop.
	/// </summary>
	static bool Gold() => All<Coin>().Any(c => c.mType == CoinType.GOLD);

	[Fact]
	public void Spider_lays_eggs_hatching_mini_spiders_spits_burning_acid_and_dies_with_its_brood() {
		EnemySpider s = (EnemySpider)Boss("Swamp", EnemyType.SPIDER);
		Assert.True(RunUntil(() => All<SpiderEgg>().Length > 0, 5), "egg laid");
		Assert.True(RunUntil(() => Live().Any(e => e.mType == EnemyType.MINISPIDER), 6), "mini spider hatched");
		EnemyBase mini = Live().First(e => e.mType == EnemyType.MINISPIDER);
		Assert.Equal(s, mini.mCreator);
		Vector3 front = s.transform.position + s.transform.forward * 10 + Vector3.up * 3;
		DragRingTo(front); // and holds it there: a flick can throw it past the spider
		// Holds the ring before the spider frame by frame, for at most 8 s, until an acid spit
		// exists.
		for (float t = 0; t < 8 && All<SpiderVomit>().Length == 0; t += Host.FrameTime) HoldAt(front, Host.FrameTime);
		Assert.True(All<SpiderVomit>().Length > 0, "acid spit");
		Smashball.The.HealPercent(100); // a potion: the swamp's shamans and larvas have hurt the ring on the way
		int hp = Smashball.mHealth;
		HoldRing(All<SpiderVomit>()[0].mCollider.transform.position + Vector3.up * 3); // the player holds the ring in the acid
		// The acid both lowers the ring's health and plays the acid sound.
		Assert.True(Smashball.mHealth < hp && All<AudioSource>().Any(a => a.clip && a.clip.name == "spider acid no loop"), "the acid burns the ring");
		Host.TouchUp();
		Hit(s, 99999);
		Assert.Equal(EnemyState.DIE, s.mState);
		Assert.True(s.mDieStuff.activeSelf);
		Host.Run(0.5f);
		// The mini spider it created leaves the live list half a second after the spider dies.
		Assert.DoesNotContain(mini, Live());
		Assert.True(RunUntil(Gold, 5), "gold dropped");
	}

	[Fact]
	public void Spider_idles_while_the_shop_has_taken_the_ball_away_for_a_skin_change() {
		PlayerPrefs.SetString("cramp", "gotit");
		EnemyBase s = Boss("Swamp", EnemyType.SPIDER);
		// The coin button opens the shop, where the drags below move the skin carousel.
		Press("currency_coin.png");
		Host.Run(2);
		for (int i = 0; i < 8 && Menu_Store.The.mCenterIndex > 1; i++, Host.Run(1)) Host.Drag(300, 400, 800, 400, 0.3f); // to the owned skin
		Press("Equip"); // the ball is gone until the shop closes
		Host.Run(1);
		Assert.Equal(EnemyState.IDLE, s.mState); // it does not hunt the ring of the ball that is gone
	}

	[Fact]
	public void Mastodon_walks_in_stomps_is_stunned_on_a_wall_the_ring_is_safe_at_the_checkpoint_and_dies() {
		EnemyBase m = Boss("TileDungeon_Arena_Octogon", EnemyType.MASTODON);
		Assert.True(RunUntil(() => m.mState != EnemyState.MOVIE, 8), "intro walk ends");
		bool hurt = false; // the swinging ball may knock it out of reach before a stomp lands
		// Waits up to 40 s for each stomp and up to 2 s for it to hurt, trying up to four stomps.
		for (int i = 0; i < 4 && !hurt; i++) {
			Assert.True(RunUntil(() => m.animation.IsPlaying("stomp_copy"), 40), "stomp");
			hurt = RunUntil(() => Smashball.mHealth < 500, 2);
		}
		Assert.True(hurt, "stomp hurts the ring");
		// Hurt returns 1 for a 500-point hit that leaves the mastodon alive until the wall stun.
		Assert.Equal(1, m.Hurt(500, HurtType.BALL));
		MoveRing(Smashball.mRingPos + new Vector3(0, 0, 25));
		// Moving the ring 25 units along z puts it away from any checkpoint, so gNearCheckPoint
		// reads false.
		Assert.False(CheckPoint.gNearCheckPoint);
		MoveRing(new Vector3(0, 3, -26)); // behind the south wall: it charges its head into the wall
		Assert.True(RunUntil(() => m.animation["stunned"].enabled, 15), "stunned on the wall");
		Hit(m, 99999);
		Assert.Equal(EnemyState.DIE, m.mState);
		Assert.True(RunUntil(Gold, 6), "gold dropped");
	}

	[Fact]
	public void Hell_hound_leaves_its_post_to_charge_the_ring_goes_home_and_dies_of_the_ball() {
		EnemyBase h = Boss("TileDungeon_Pillars", EnemyType.HELLHOUND);
		Vector3 home = h.mSpawn.transform.position;
		// Home takes the hound's own height, so the distances below compare ground positions.
		home.y = h.transform.position.y;
		Host.Run(1);
		Assert.Equal(EnemyState.IDLE, h.mState); // it guards its post while the ring rests out of its guard range
		MoveRing(new Vector3(8, 3, -3));
		Assert.True(RunUntil(() => (h.transform.position - home).magnitude > 4, 5), "charges");
		Host.Run(2);
		for (int i = 0; i < 2; i++, Host.Run(1.5f)) MoveRing(Smashball.mRingPos + new Vector3(-15, 0, 20)); // the player takes the ring far off
		// mGoHome is the hound's flag for giving up the chase.
		Assert.True(RunUntil(() => ((EnemyHellHound)h).mGoHome, 3), "gives up");
		Assert.True(RunUntil(() => (h.transform.position - home).magnitude < 5, 12), "goes home");
		int hp = h.mHealth;
		// A 60-point hit lowers the hound's health by exactly 60.
		Hit(h, 60);
		Assert.Equal(hp - 60, h.mHealth);
		Hit(h, 99999);
		Assert.Equal(EnemyState.DIE, h.mState);
	}

	[Fact]
	public void Knight_attacks_from_range_falls_rises_summons_skeletons_and_dies_for_good() {
		EnemyKnight k = (EnemyKnight)Boss("TileDungeon_Arena", EnemyType.THE_KNIGHT);
		Assert.True(RunUntil(() => k.mState == EnemyState.FIGHTRANGE, 15), "walks in to its range attack");
		Assert.True(RunUntil(() => Smashball.mHealth < 500, 4), "the range attack hurts the ring");
		Hit(k, 99999);
		// The first lethal hit puts the knight into MOVIE, its fall, not DIE, and it rises again
		// with health above 0.
		Assert.Equal(EnemyState.MOVIE, k.mState);
		Assert.True(RunUntil(() => k.mState != EnemyState.MOVIE, 10), "rises");
		Assert.True(k.mHealth > 0);
		Host.Run(1.5f);
		MoveRing(new Vector3(0, 3, 15));
		Assert.True(RunUntil(() => k.mCreatures.Count > 0, 20), "summons skeletons");
		EnemyBase sk = k.mCreatures[0];
		Hit(k, 99999);
		Assert.Equal(EnemyState.DIE, k.mState);
		// Within a second of the knight's death, the summoned skeleton is destroyed, dying or back
		// in the pool.
		Assert.True(RunUntil(() => !sk || sk.mState == EnemyState.DIE || sk.mState == EnemyState.HIBERNATED, 1), "summoned die with it");
		Assert.True(RunUntil(Gold, 6), "gold dropped");
	}

	[Fact]
	public void Shamans_drum_cannon_balls_warriors_wake_from_statues_and_throw_javelins_mines_blow() {
		// Each Level call loads a new scene and reseeds, so this test checks three levels one
		// after another.
		Level("SwampX");
		Assert.True(RunUntil(() => All<CannonBall>().Length > 0, 10), "shaman shoots");
		EnemyBase king = Live().Single(e => e.mType == EnemyType.SHAMANKING);
		Assert.True(RunUntil(() => All<CannonBall>().Any(b => b.mCreator == king), 10), "the king shoots a blue ball");
		MoveRing(new Vector3(-5, 3, -12)); // the ring dodges it: the ball lands and a skeleton rises there
		Assert.True(RunUntil(() => king.mCreatures.Count > 0, 10), "skeleton from the blue ball");
		Level("NorthPole02");
		Javelin jav = null;
		// Steps frame by frame, for at most 10 s, until a Javelin reaches state 1.
		for (float t = 0; t < 10 && jav == null; t += Host.FrameTime) { Host.Frame(); jav = All<Javelin>().FirstOrDefault(j => j.mState == 1); }
		Assert.True(jav != null, "javelin thrown");
		float far = (jav.transform.position - Smashball.mRingPos).magnitude;
		Host.Run(0.1f);
		// In 0.1 s the javelin must close in on the ring by more than one unit.
		Assert.True((jav.transform.position - Smashball.mRingPos).magnitude < far - 1, "the javelin flies at the ring");
		// The statue starts disabled, so it is looked up among all enemies; Live would leave it
		// out.
		EnemyBase statue = All<EnemyBase>().Single(e => e.mType == EnemyType.STATUETCWARRIOR);
		Vector3 at = statue.transform.position;
		Host.Run(2);
		Assert.False(statue.enabled);
		// Before it is hit, the statue stays disabled and does not move.
		Assert.Equal(at, statue.transform.position);
		Hit(statue, 30);
		Assert.True(statue.enabled, "statue wakes when hit");
		Level("TileDungeon_MineMaze");
		// The mine is chosen by an x of exactly 0 and lies on the ring's path to z 18.
		EnemyBase mine = Live().First(e => e.mType == EnemyType.MINE && e.transform.position.x == 0);
		MoveRing(new Vector3(0, 3, 18));
		// A destroyed mine tests false, so both a removed mine and a dying one count as blown up.
		Assert.True(RunUntil(() => !mine || mine.mState == EnemyState.DIE, 8), "blown up");
		Assert.True(Smashball.mHealth < 500, "blast hurts the ring " + Smashball.mHealth);
	}

	[Fact]
	public void A_terracotta_warrior_killed_as_its_spawn_issues_comes_again_with_a_javelin_in_hand() {
		Level("NorthPole02");
		EnemySpawn sp = All<EnemySpawn>().First(s => s.name == "EnemySpawn_TCWarriorPrefab");
		Assert.True(RunUntil(() => sp.mIssues == 1, 10), "issued");
		EnemyTCWar w = (EnemyTCWar)Live().First(e => e.mSpawn == sp);
		while (Game.gOptimizer % 7 != 6) Host.Frame();
		foreach (EnemyBase e in Live()) Hit(e, 9999); // killed at the spawn place, with the skeleton there, just before the spawn looks again
		Host.Frame();
		Assert.Equal(2, sp.mIssues);
		// The same warrior object comes back from the pool, re-enabled as the second issue, and
		// one frame later it holds a javelin.
		Assert.True(w.enabled, "the pooled warrior is issued again");
		Host.Frame();
		Assert.True(w.mHandJavelin, "javelin in hand");
	}

	[Fact]
	public void Metal_golem_lasers_burns_the_ground_and_dies_in_its_show_with_health_bar() {
		EnemyBase g = Boss("NorthPoleConstruction", EnemyType.METALGOLEM);
		MetalGolemLaser l = (MetalGolemLaser)g.GetComponentInChildren(typeof(MetalGolemLaser));
		Assert.True(RunUntil(() => l.mLine.enabled, 4), "laser on");
		Assert.True(RunUntil(() => All<GolemLaserStay>().Length > 0, 3), "burn patch");
		HealthBar bar = g.GetComponent<HealthBar>();
		Assert.NotNull(bar);
		// The first hit leaves the golem alive, and the second kills it.
		Hit(g, 200);
		Hit(g, 99999);
		Assert.Equal(EnemyState.DIE, g.mState);
		MetalGolemDie d = g.GetComponent<MetalGolemDie>();
		// Up to 1 s for the energy collect, then up to 5 s for the boom, after which gold must
		// already be there.
		Assert.True(RunUntil(() => d.mEnergyCollect.activeSelf, 1), "death show starts on die0's event");
		Assert.True(RunUntil(() => d.mBoomEffect.activeSelf, 5), "boom");
		Assert.True(Gold());
	}

	[Fact]
	public void Spears_stab_the_ring_and_bees_fly_off_from_it() {
		Level("TileDungeon_StairwayToHeaven");
		MoveRing(new Vector3(12, 3, 0));
		// Moving the ring 12 units in x brings it to the spears, which must hurt it within 3 s.
		Assert.True(RunUntil(() => Smashball.mHealth < 500, 3), "spears hurt the ring " + Smashball.mRingPos);
		Level("SwampX");
		GameObject bees = GameObject.Find("Bees");
		Vector3 home = bees.transform.position;
		HoldRing(home + new Vector3(2, 0, 0)); // held: a thrown ring takes the camera and the bees out of sight
		Assert.True(RunUntil(() => (bees.transform.position - home).magnitude > 20, 5), "bees fly off");
	}

	[Fact]
	public void Larva_steals_coins_flees_when_full_and_drops_them_when_killed() {
		Level("SwampX");
		// The seed is set after Level has seeded the random generator with 7, so it decides the
		// rest of this run.
		Random.seed = 2; // a run where a larva fills up before the swinging ball kills it
		// The 20 added coins give the larva something to steal; it must take at least 5.
		Smashball.AddCoin(20);
		int coins = Smashball.GetCoins();
		Assert.True(RunUntil(() => Live().Any(e => e.mType == EnemyType.LARVA && e.mState == EnemyState.FULL), 20), "full larva flees");
		Assert.True(Smashball.GetCoins() <= coins - 5);
		EnemyBase larva = Live().First(e => e.mState == EnemyState.FULL);
		int bronze = All<Coin>().Count(c => c.mType == CoinType.BRONZE);
		Hit(larva, 999);
		// Killing the full larva drops at least 5 more bronze coins than were in the scene.
		Assert.True(All<Coin>().Count(c => c.mType == CoinType.BRONZE) >= bronze + 5);
	}

	[Fact]
	public void Broken_crate_lets_out_a_rat_the_ball_kills_and_a_sword_rack_flings_its_swords() {
		Level("TileDungeon_StairwayToHeaven");
		((Destruct)GameObject.Find("ratcrate").GetComponent(typeof(Destruct))).Hurt(100, HurtType.BALL);
		Assert.True(RunUntil(() => All<Rat>().Any(r => r.mVulnerable), 2), "rat runs");
		Rat rat = All<Rat>().First();
		// The rat is placed one mDir short of the ball, so running on, it meets the ball.
		rat.transform.position = Smashball.The.GetBallPosition() - rat.mDir;
		Host.Run(0.2f);
		// The killed rat is destroyed, so it tests false, and the ratkiller pref counts one kill.
		Assert.False(rat);
		Assert.Equal(1, Prefs.GetInt("ratkiller", 0));
		GameObject holder = GameObject.Find("swordholder"), sw = ((SwordHolder)holder.GetComponent(typeof(SwordHolder))).mSwords[0];
		((Destruct)holder.GetComponent(typeof(Destruct))).Hurt(100, HurtType.BALL);
		// Breaking the rack frees its first sword, which loses its parent and starts its
		// ExplodeFly.
		Assert.Null(sw.transform.parent);
		Assert.True(((ExplodeFly)sw.GetComponent(typeof(ExplodeFly))).enabled);
	}
}
