// The enemies of the levels: enemy prefabs the code loads by path (with their animation clips and events) and the spawns the arena holds.
using System;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Entries are separated by spaces. "name~len" adds a looping clip and "name=len" a clip that
	/// plays once; for example "idle~1" loops for 1 s, while "attack0=1.2" plays once over 1.2 s.
	/// </summary>
	const string SkelClips = "idle~1 charge~0.8 walk~1 attack0=1.2 attack1=1.2 spawn=1.5 jump~0.6 jumpstart=0.5 jumpendloop=1 swordout=0.5 hurt0=0.5 hurt1=0.5 " +
		"falltoface=1 getupfromface=1 fallback_v2=1 die0=1.5 wakeup=1 fall~1 victory=2 taunt=2 throw=1 prepareToDefend=0.3 defend~1 hitDefend=0.4 stopDefend=0.3";
	const string SkelEvents = "attack0@0.6:HurtAvatar:20 attack1@0.6:HurtAvatar:25 throw@0.5:ThrowAxe";
	/// <summary>
	/// Each of these becomes a bare MeshRenderer object named after the last path segment:
	/// "Skeleton/MiniWeapons/miniweapon0" gives "miniweapon0", and "ChainPrefab" stays whole.
	/// </summary>
	static readonly string[] Props = { "Skeleton/Shieldbearer_Shield", "Skeleton/GiantSwordPrefab", "Skeleton/skeletonWarrior_sword1", "Skeleton/skeletonWarrior_sword2",
		"Skeleton/skeletonWarrior_helmet1", "Skeleton/skeletonWarrior_helmet2", "Skeleton/Skeleton_Hair", "Skeleton/Skeleton_Hair_gray", "Skeleton/Skeleton_Arrowhead",
		"Skeleton/MiniWeapons/miniweapon0", "Skeleton/MiniWeapons/miniweapon1", "Skeleton/MiniWeapons/miniweapon2", "Skeleton/MiniWeapons/miniweapon3",
		"Skeleton/MiniWeapons/miniweapon4", "Skeleton/MiniWeapons/miniweapon5", "ChainPrefab", "BombPrefab" };
	// prefab path, enemy type
	static readonly (string, EnemyType)[] Skeletons = { ("Skeleton/SkeletonWarriorPrefab", EnemyType.SKELETON), ("Skeleton/ShieldSkeletonPrefab", EnemyType.SHIELDSKELETON),
		("Skeleton/MaceSkeletonPrefab", EnemyType.MACESKELETON), ("Skeleton/SkeletonRopiPrefab", EnemyType.SKELETONROPI), ("Skeleton/KamikazePrefab", EnemyType.KAMIKAZE),
		("Skeleton/AxerPrefab", EnemyType.AXER), ("Wanted/DarkSkeletonPrefab", EnemyType.DARKSKELETON) };

	/// <summary>
	/// Runs on every arena build. It first registers the enemy prefab factories, then places spawns
	/// chosen by the loaded level's name.
	/// </summary>
	static partial void AddEnemies(GameObject aLevel) {
		foreach (string p in Props) Host.RegisterPrefab(p, () => Arena.Go(p.Substring(p.LastIndexOf('/') + 1), null, typeof(MeshRenderer)));
		Host.RegisterPrefab("Skeleton/AxePrefab", Foes.Axe);
		foreach (var (p, t) in Skeletons) Host.RegisterPrefab(p, () => Foes.Skeleton(p, t));
		Host.RegisterPrefab("spiderBoss/SpiderPrefab", Foes.Spider);
		Host.RegisterPrefab("spiderBoss/SpiderEggPrefab", Foes.Egg);
		// The "!sphere:1" dummy gives the root a sphere collider of radius 1 instead of a child
		// (see Foe).
		Host.RegisterPrefab("spiderBoss/MiniSpiderPrefab", () => Foes.Foe("spiderBoss/MiniSpiderPrefab", typeof(EnemyMiniSpider), EnemyType.MINISPIDER, "walk~0.5", null, "!sphere:1"));
		Host.RegisterPrefab("acidVomitBase", () => Foes.Vomit("acidVomitBase", 2));
		Host.RegisterPrefab("vomitStay", () => Foes.Vomit("vomitStay", 5));
		Host.RegisterPrefab("Mastodon/MastodonPrefab", Foes.Mastodon);
		Host.RegisterPrefab("HellHound/HellHoundPrefab", Foes.HellHound);
		Host.RegisterPrefab("Knight/KnightPrefab", Foes.Knight);
		Host.RegisterPrefab("Larva/LarvaPrefab", () => Foes.Foe("Larva/LarvaPrefab", typeof(EnemyLarva), EnemyType.LARVA, "idle~1 move1~0.6 wake=1", null));
		// Both shamans share EnemyShaman and their clips, and differ only in path and type. The
		// lambda captures each iteration's own p and t.
		foreach (var (p, t) in new[] { ("Shaman/ShamanPrefab", EnemyType.SHAMAN), ("Shaman/ShamanKingPrefab", EnemyType.SHAMANKING) })
			Host.RegisterPrefab(p, () => Foes.Foe(p, typeof(EnemyShaman), t, "idle~1 spawn=1.5 ascend=1 hoveridle~1 hitdrum=1 descend=1", "hitdrum@0.5:Shoot", "projectileDummy"));
		foreach (string c in new[] { "CannonBallPrefab", "BlueCannonBallPrefab" }) Host.RegisterPrefab(c, () => Foes.CannonBall(c));
		Host.RegisterPrefab("TCWarrior/TCWarriorPrefab", () => Foes.TCWarrior(false));
		Host.RegisterPrefab("TCWarrior/StatuePrefab", () => Foes.TCWarrior(true));
		Host.RegisterPrefab("TCWarrior/JavelinPrefab", () => Foes.Javelin(false));
		Host.RegisterPrefab("TCWarrior/HandJavelinPrefab", () => Arena.Go("HandJavelin", null, typeof(MeshRenderer)));
		Host.RegisterPrefab("MetalGolem/MetalGolemPrefab", Foes.MetalGolem);
		Host.RegisterPrefab("MetalGolem/LaserStayPrefab", Foes.LaserStay);
		Host.RegisterPrefab("Critters/RatPrefab", Foes.Rat);
		// The ?? turns a null name into an empty one, so the string tests below can't throw.
		string lv = Application.loadedLevelName ?? "";
		// the bosses in the levels the map names (LevelDesc.LoadLockedTexture) and the guard dog, a little ahead of the start
		string boss = lv == "Swamp" ? "spiderBoss/SpiderPrefab" : lv == "TileDungeon_Arena_Octogon" ? "Mastodon/MastodonPrefab"
			: lv == "TileDungeon_Arena" ? "Knight/KnightPrefab" : lv.Contains("Pillars") || lv.Contains("Pyramid") ? "HellHound/HellHoundPrefab" : null;
		// without a boss, the first spawn at the start: skeletons one by one
		if (boss == null) {
			// The first spawn stands at (0,4,22) with a radius of 30 and issues at most 3
			// warriors.
			EnemySpawn first = Foes.Spawn(aLevel, "Skeleton/SkeletonWarriorPrefab", new Vector3(0, 4, 22), 30, 3, SpawnStyle.ONE_BY_ONE);
			// an energy wall across the way to the next checkpoint stays until the first wave is dead
			GameObject wall = Arena.Box("EnergyWall", aLevel, new Vector3(0, 5, 45), new Vector3(240, 10, 1), 14);
			Arena.C<BoxCollider>(wall);
			EnergyWall ew = Arena.C<EnergyWall>(wall);
			ew.mSpawns = new[] { first };
			ew.mWallObjects.Add(Arena.Go("laser", wall, typeof(MeshRenderer)));
		}
		// The loop runs over indices 1..5. Index 0, the plain warrior, is already the first spawn
		// in this level, since it has no boss. At i = 1 the spawn stands near (18.9, 4, -29.5), on
		// a circle of radius 35.
		if (lv == "TileDungeon0") // every kind of skeleton but the wanted one, which only a bounty's hide-out issues; the mace skeletons rise where they stand
			for (int i = 1; i < Skeletons.Length - 1; i++)
				Foes.Spawn(aLevel, Skeletons[i].Item1, new Vector3(35 * Mathf.Cos(i), 4, -35 * Mathf.Sin(i)), 40, 2, SpawnStyle.ONE_BY_ONE,
					i == 2 ? EnemySpawnMode.STAND_THEN_HUNT : EnemySpawnMode.AIRBORN);
		// the swamps: shamans, their king and coin-stealing larvas; the north: terracotta warriors; the mine maze: floating mines
		if (lv.StartsWith("Swamp") && lv != "SwampArena") {
			Foes.Spawn(aLevel, "Shaman/ShamanPrefab", new Vector3(-25, 4, 10), 30, 2, SpawnStyle.ONE_BY_ONE);
			Foes.Spawn(aLevel, "Shaman/ShamanKingPrefab", new Vector3(25, 4, 10), 30, 1, SpawnStyle.ONE_BY_ONE);
			Foes.Spawn(aLevel, "Larva/LarvaPrefab", new Vector3(0, 4, 15), 30, 3, SpawnStyle.CONTINIOUS);
		}
		// This covers NorthPole01, 02, 03 and NorthPoleConstruction; the last also gets a golem
		// below.
		if (lv.StartsWith("NorthPole") && lv != "NorthPoleTop") {
			Foes.Spawn(aLevel, "TCWarrior/TCWarriorPrefab", new Vector3(0, 4, 25), 35, 3, SpawnStyle.CONTINIOUS);
			Foes.Spawn(aLevel, "TCWarrior/StatuePrefab", new Vector3(-15, 4, -10), 30, 1, SpawnStyle.ONE_BY_ONE);
		}
		if (lv.Contains("MineMaze"))
			for (int i = 0; i < 3; i++) Foes.Mine(aLevel, new Vector3(-20 + 20 * i, 2, 25));
		if (lv == "NorthPoleConstruction" || lv == "TileDungeon_SegmentedLevel")
			Foes.Spawn(aLevel, "MetalGolem/MetalGolemPrefab", new Vector3(0, 4, -25), 30, 1, SpawnStyle.ONE_BY_ONE);
		if (lv == "TileDungeon_StairwayToHeaven" || lv == "SwampX") Foes.Traps(aLevel);
		bool hound = boss != null && boss.Contains("Hound");
		// The hound spawns at (20,4,-8) with a radius of 25 in GUARD mode. Any other boss spawns
		// at (-25,4,-35) with a radius of 45, airborne. Every boss waits 12 before its first
		// issue.
		if (boss != null) Foes.Spawn(aLevel, boss, new Vector3(hound ? 20 : -25, 4, hound ? -8 : -35), hound ? 25 : 45, 1, SpawnStyle.ONE_BY_ONE, hound ? EnemySpawnMode.GUARD : EnemySpawnMode.AIRBORN).mInitWaitTime = 12;
	}

	internal static class Foes {
		internal static void Clips(Animation aAnim, string aClips, string aEvents) {
			foreach (string c in aClips.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				// Whether a clip loops depends only on a '~' being present. '=' or any other form
				// plays once.
				bool loop = c.Contains("~");
				string[] nl = c.Split('~', '=');
				// Parsing with the invariant culture makes "0.8" read the same under any locale.
				// An entry with no '~' or '=' has no nl[1] and throws.
				aAnim.AddClip(new AnimationClip { name = nl[0], length = float.Parse(nl[1], System.Globalization.CultureInfo.InvariantCulture), wrapMode = loop ? WrapMode.Loop : WrapMode.Once }, nl[0]);
			}
			if (string.IsNullOrEmpty(aEvents)) return;
			foreach (string e in aEvents.Split(' ')) {
				string[] p = e.Split('@', ':');
				AnimationEvent ev = new AnimationEvent { time = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), functionName = p[2] };
				if (p.Length > 3) ev.intParameter = int.Parse(p[3]);
				// aAnim[p[0]] finds the clip by name, so events can only follow clips added in the
				// loop above.
				aAnim[p[0]].clip.AddEvent(ev);
			}
		}

		// an enemy: root with the enemy script and its animation, a model child with the renderer, named dummies
		internal static GameObject Foe(string aPath, Type aScript, EnemyType aType, string aClips, string aEvents, params string[] aDummies) {
			// The name is the last path segment, and "Mine" has no '/' so it stays whole. Every
			// enemy root goes on layer 11.
			GameObject go = Arena.Go(aPath.Substring(aPath.LastIndexOf('/') + 1), null, typeof(Animation));
			go.layer = 11;
			Clips(go.GetComponent<Animation>(), aClips, aEvents);
			Arena.Go("model", go, typeof(MeshRenderer));
			foreach (string d in aDummies) {
				// A dummy starting with '!' isn't a child: Substring(8) skips "!sphere:" and reads
				// the rest as the root's sphere collider radius.
				if (d.StartsWith("!")) { Arena.C<SphereCollider>(go).radius = float.Parse(d.Substring(8)); continue; }
				// Named dummies all sit at (0,3,1). Callers that need them elsewhere move them
				// after Foe returns.
				Arena.At(Arena.Go(d, go), 0, 3, 1);
			}
			// The script is added last, after the clips, the model and the dummies exist.
			EnemyBase e = (EnemyBase)go.AddComponent(aScript);
			e.mType = aType;
			// Larvas drop no coins and every other enemy drops 2, until Boss raises it to 10.
			e.mCoinDrop = aType == EnemyType.LARVA ? 0 : 2;
			return go;
		}

		internal static GameObject Skeleton(string aPath, EnemyType aType) {
			GameObject go = Foe(aPath, typeof(EnemySkeleton), aType, SkelClips, SkelEvents, "sword", "helmet", "lefthand");
			EnemySkeleton s = go.GetComponent<EnemySkeleton>();
			// Foe created these three dummies from the names passed above. Find looks only at
			// direct children.
			s.mSwordDummy = go.transform.Find("sword").gameObject;
			s.mHelmetDummy = go.transform.Find("helmet").gameObject;
			s.mLeftHandDummy = go.transform.Find("lefthand").gameObject;
			// This path is the one registered to Foes.Axe in AddEnemies.
			if (aType == EnemyType.AXER) s.mAxePrefab = (GameObject)Resources.Load("Skeleton/AxePrefab");
			if (aType == EnemyType.DARKSKELETON) go.AddComponent(typeof(NameBanner));
			return go;
		}

		/// <summary>
		/// Find returns null for a missing child, so a wrong name throws at .gameObject.
		/// </summary>
		static GameObject D(GameObject aGo, string aName) => aGo.transform.Find(aName).gameObject;
		static T Part<T>(GameObject aGo, string aName) where T : Component => Arena.C<T>(Arena.Go(aName, aGo));
		/// <summary>
		/// The cut cameras are created disabled, so they don't render alongside the main camera.
		/// </summary>
		static Camera Cam(GameObject aGo, string aName) { Camera c = Part<Camera>(aGo, aName); c.enabled = false; return c; }

		/// <summary>
		/// Requires an EnemyBase already on aGo, which Foe adds. The health bar flag and 10 coins
		/// set the boss apart.
		/// </summary>
		static EnemyBase Boss(GameObject aGo, int aHealth) {
			EnemyBase e = aGo.GetComponent<EnemyBase>();
			e.mHealth = aHealth;
			e.mBar = true;
			e.mCoinDrop = 10;
			return e;
		}

		internal static GameObject Spider() {
			GameObject go = Foe("spiderBoss/SpiderPrefab", typeof(EnemySpider), EnemyType.SPIDER, "idle~1 walk~1 charge~1 spawn=2 turnLeft=1 turnRight=1 spit=2 die0=3 stunned=2 wakeup=1",
				null, "spiderBone24", "spiderBone15", "spiderBone07", "vomitPoint", "DieStuff");
			// The cast holds because Foe added EnemySpider as the script.
			EnemySpider s = (EnemySpider)Boss(go, 1500);
			s.mDieStuff = D(go, "DieStuff");
			s.mDieCutCamera = Cam(go, "DieCam");
			return go;
		}

		internal static GameObject Egg() {
			// Not built with Foe, so it gets no enemy script, layer or type.
			GameObject go = Arena.Go("SpiderEggPrefab", null, typeof(SphereCollider));
			Arena.SphereTrigger(go, 2);
			SpiderEgg e = Arena.C<SpiderEgg>(go);
			e.mModel = Arena.Go("model", go, typeof(MeshRenderer), typeof(Animation));
			Clips(e.mModel.GetComponent<Animation>(), "explode=0.5", null);
			e.mRenderer = e.mModel.GetComponent<MeshRenderer>();
			e.mSmoke = Arena.Go("smoke", go, typeof(ParticleSystem));
			e.mExplode = Arena.Go("explode", go, typeof(ParticleSystem));
			e.mHatchTime = 0.5f;
			return go;
		}

		internal static GameObject Vomit(string aName, float aLife) {
			GameObject go = Arena.Go(aName, null, typeof(ParticleActivate), typeof(Rigidbody));
			go.GetComponent<Rigidbody>().isKinematic = true; // the acid's trigger child reports to the script here
			SpiderVomit v = Arena.C<SpiderVomit>(go);
			// Only acidVomitBase gets a particle system; vomitStay's mParticle stays unset.
			if (aName == "acidVomitBase") v.mParticle = Arena.C<ParticleSystem>(go);
			v.mCollider = Arena.SphereTrigger(Arena.Go("acid", go), 2);
			v.mLifeTimeLimit = aLife;
			return go;
		}

		internal static GameObject Mastodon() {
			GameObject go = Foe("Mastodon/MastodonPrefab", typeof(EnemyMastodon), EnemyType.MASTODON,
				"idle~1 walk~1 charge~0.8 spawn=2 stomp_copy=1.5 stunned=3 wakeup=1 turnLeft=1 turnRight=1 die0=3", "stomp_copy@0.8:HurtAvatarRange",
				"IK Chain01", "IK Chain02", "IK Chain03", "IK Chain04", "Box12");
			EnemyMastodon m = (EnemyMastodon)Boss(go, 2500);
			D(go, "Box12").transform.localPosition = new Vector3(0, 4, 7); // the head bone, at the front: its trigger meets walls first
			m.mSpeed = 5000; // the prefab's walk force: EnemyBase's default 1900 barely beats ground friction at the fixed step
			m.mSmoke = Part<ParticleSystem>(go, "smoke");
			m.mImpactEffect = Arena.Go("impact", go, typeof(ParticleActivate));
			// mCamera holds the disabled camera's object, not the Camera component.
			m.mCamera = Cam(go, "cam").gameObject;
			m.mDieSmoke = Part<ParticleActivate>(go, "dieSmoke");
			return go;
		}

		internal static GameObject HellHound() {
			GameObject go = Foe("HellHound/HellHoundPrefab", typeof(EnemyHellHound), EnemyType.HELLHOUND,
				"idle~1 charge~0.6 spawn=1 turnLeft=0.5 turnRight=0.5 hurt0=0.5 fallback_v2=1 falltoface=1 wakeup=1 die0=2", null, "fejcsont");
			// The hound doesn't go through Boss: it keeps 2 coins and no bar, with only its health
			// raised to 400.
			EnemyHellHound h = go.GetComponent<EnemyHellHound>();
			h.mHealth = 400;
			Rigidbody rb = Arena.C<Rigidbody>(go); // a heavy hound: the ball's knock-back impulses throw it a few metres
			rb.mass = 2000; rb.drag = 0.5f; rb.angularDrag = 5; rb.constraints = RigidbodyConstraints.FreezeRotation;
			h.mRunSmoke = Part<ParticleSystem>(go, "runSmoke");
			h.mBreathSmoke = Part<ParticleActivate>(go, "breath");
			return go;
		}

		internal static GameObject Knight() {
			GameObject go = Foe("Knight/KnightPrefab", typeof(EnemyKnight), EnemyType.THE_KNIGHT,
				"idle~1 walk~1 attackWalk~1 attack0=1.5 attack1=1.5 attackStart=1 attackStuck~1 attackEnd=1 die_first=3 rise=3 die0=3 dkdie=3 summon=2 spawn=2",
				"attackEnd@0.3:HurtAvatarRange die_first@1:DieFirstEffect rise@1:RiseEffect", "shadow");
			CapsuleCollider c = Arena.C<CapsuleCollider>(go);
			// The capsule is 8 tall, centred at y 4, so it spans y 0 to 8 with radius 2.
			c.height = 8; c.radius = 2; c.center = new Vector3(0, 4, 0);
			EnemyKnight k = (EnemyKnight)Boss(go, 1500);
			k.mSpeed = 6000; // the prefab's walk force against its drag of 3
			k.mEludeHalfFOV = c.radius + 0.2f; // how far aside it looks and steers past a wall, as AddCapsuleCollider sets it for the others
			// mUndeadHealth matches the first-life health of 1500 set by Boss.
			k.mUndeadHealth = 1500;
			k.mShadowObject = D(go, "shadow");
			k.mTrail = Part<TrailRenderer>(go, "trail");
			k.mDieHoverEffect = Arena.Go("dieHover", go, typeof(ParticleSystem));
			k.mDieEffect = Arena.Go("dieEffect", go, typeof(ParticleSystem));
			k.mMovieEffect0 = Arena.Go("movie0", go, typeof(ParticleSystem));
			k.mMovieEffect1 = Arena.Go("movie1", go, typeof(ParticleSystem));
			k.mMovieEffect2 = Arena.Go("movie2", go, typeof(ParticleSystem));
			k.mRebornCutCamera = Cam(go, "rebornCam");
			k.mFinalDieCutCamera = Cam(go, "dieCam");
			k.mBloodyMaterial = new Material();
			k.mSummonEffect = Part<ParticleActivate>(go, "summon");
			// The sword trigger sits 4 ahead and 4 up, with a radius of 3, and deals 25.
			GameObject sw = Arena.At(Arena.Go("sword", go, typeof(SphereCollider)), 0, 4, 4);
			Arena.SphereTrigger(sw, 3);
			EnemyKnightSword ks = Arena.C<EnemyKnightSword>(sw);
			ks.mOwner = k;
			ks.mDamage = 25;
			return go;
		}

		internal static GameObject CannonBall(string aName) {
			GameObject go = Arena.Go(aName, null, typeof(SphereCollider), typeof(Rigidbody));
			go.GetComponent<SphereCollider>().isTrigger = true;
			go.GetComponent<Rigidbody>().isKinematic = true; // a moved trigger: it meets the ground too
			CannonBall b = Arena.C<CannonBall>(go);
			b.mEffectRoot = Arena.Go("effect", go, typeof(ParticleSystem));
			b.mExplodeEffect = Arena.Go("explode", go, typeof(ParticleSystem));
			// Speed starts at 10 and rises to 25 over 1; the ball lives 5 and hits for 40.
			b.mStartSpeed = 10; b.mMaxSpeed = 25; b.mSpeedUpTime = 1; b.mLifeTime = 5; b.mDamage = 40;
			return go;
		}

		internal static GameObject TCWarrior(bool aStatue) {
			GameObject go = Foe(aStatue ? "TCWarrior/StatuePrefab" : "TCWarrior/TCWarriorPrefab", typeof(EnemyTCWar), aStatue ? EnemyType.STATUETCWARRIOR : EnemyType.TCWARRIOR,
				"idle~1 charge~0.8 spawn=1.5 standPose~1 taunt=2 throw=1 throwidle~1 victory=2 wakeup=1 die0=1.5 falltoface=1 getupfromface=1", "throw@0.5:ThrowJavelen:1", "javelin");
			EnemyTCWar w = go.GetComponent<EnemyTCWar>();
			w.mFakeStatue = aStatue;
			w.mJavelinDummy = D(go, "javelin");
			w.mJavelinDummy.transform.localPosition = new Vector3(0, 1, 0.25f); // the hand of a warrior scaled 4 (EnemyTCWar)
			w.mJavelinDummy.transform.localRotation = Quaternion.Euler(0, 180, 0); // a javelin flies along its -forward (Javelin.Fly)
			// These paths are registered in AddEnemies to Arena.Go and Foes.Javelin(false).
			w.mHandJavelinPrefab = (GameObject)Resources.Load("TCWarrior/HandJavelinPrefab");
			w.mThrowJavelinPrefab = (GameObject)Resources.Load("TCWarrior/JavelinPrefab");
			return go;
		}

		internal static void Mine(GameObject aLevel, Vector3 aPos) {
			// The empty clip list leaves the root with no clips; the mine's clips go on its child
			// "mine".
			GameObject go = Foe("Mine", typeof(EnemyMine), EnemyType.MINE, "", null);
			// Foe builds a root object, so the mine is parented to the level first, then given its
			// world position.
			go.transform.parent = aLevel.transform;
			go.transform.position = aPos;
			Clips(Arena.Go("mine", go, typeof(Animation)).GetComponent<Animation>(), "idle~1 blink~0.3 dangeridle~1", null);
		}

		// the metal golem: its own class is not among the scripts, so the prefab holds the common enemy core, the laser and the death show
		internal static GameObject MetalGolem() {
			GameObject go = Foe("MetalGolem/MetalGolemPrefab", typeof(EnemyBase), EnemyType.METALGOLEM, "idle~1 die0=3", "die0@0.3:Activate", "laser");
			CapsuleCollider c = Arena.C<CapsuleCollider>(go);
			// The capsule is 10 tall, centred at y 5, so it spans y 0 to 10 with radius 3.
			c.height = 10; c.radius = 3; c.center = new Vector3(0, 5, 0);
			EnemyBase e = Boss(go, 1500);
			MetalGolemDie d = Arena.C<MetalGolemDie>(go);
			d.mOwner = e;
			d.mColors = new System.Collections.Generic.List<Color> { Color.white, Color.red, Color.white, Color.red };
			// "model" is the child Foe created with the MeshRenderer.
			d.mRenderer = D(go, "model").GetComponent<MeshRenderer>();
			d.mBoomEffect = Arena.Go("boom", go, typeof(ParticleSystem));
			d.mEnergyCollect = Arena.Go("energy", go, typeof(ParticleSystem));
			d.mShockwave = Arena.Go("shockwave", go, typeof(Animation));
			Clips(d.mShockwave.GetComponent<Animation>(), "idle=1", null);
			d.mExhaust0 = Arena.Go("exhaust0", go); d.mExhaust1 = Arena.Go("exhaust1", go); d.mExhaust2 = Arena.Go("exhaust2", go); d.mExhaust3 = Arena.Go("exhaust3", go);
			Camera cam = Cam(go, "cutCam");
			d.mCamera = Arena.C<CutCamera>(cam.gameObject);
			GameObject l = D(go, "laser");
			l.transform.localPosition = new Vector3(0, 8, 4);
			// Rotating 160° about x turns the beam's local up to about (0, -0.94, 0.34): down and
			// a little forward from 8 up.
			l.transform.localRotation = Quaternion.Euler(160, 0, 0);
			CapsuleCollider beam = Arena.C<CapsuleCollider>(l);
			// direction 1 is the Y axis. Height 20 with centre 10 runs the beam from the laser
			// origin 20 along that tilted axis.
			beam.isTrigger = true; beam.direction = 1; beam.radius = 1.5f; beam.height = 20; beam.center = new Vector3(0, 10, 0);
			Arena.C<LineRenderer>(l);
			MetalGolemLaser ml = Arena.C<MetalGolemLaser>(l);
			ml.mOwner = e;
			ml.mEndPoint = Arena.Go("end", l).transform;
			ml.mStartEffect = Part<ParticleActivate>(l, "start");
			ml.mEndEffect = Part<ParticleActivate>(l, "endFx");
			// This loads the path registered to Foes.LaserStay, a fire trigger of radius 1.5 that
			// lasts 3.
			ml.mStayEffectPrefab = (GameObject)Resources.Load("MetalGolem/LaserStayPrefab");
			return go;
		}

		internal static GameObject LaserStay() {
			GameObject go = Arena.Go("LaserStay", null, typeof(SphereCollider));
			Arena.SphereTrigger(go, 1.5f);
			GolemLaserStay s = Arena.C<GolemLaserStay>(go);
			s.mParticle = Part<ParticleActivate>(go, "fire");
			s.mLifeTimeLimit = 3;
			return go;
		}

		// a spear trap and a bee swarm beside the start
		internal static void Traps(GameObject aLevel) {
			// The spear box stands 12 to the right of the start, with a stab trigger of radius 3.
			GameObject sp = Arena.Box("Spears", aLevel, new Vector3(12, 0.5f, 0), Vector3.one, 0);
			Arena.SphereTrigger(sp, 3);
			Spears s = Arena.C<Spears>(sp);
			s.mMainObject = Arena.Go("spears", sp, typeof(MeshRenderer), typeof(Animation));
			Clips(s.mMainObject.GetComponent<Animation>(), "back=0.5 stab=0.3 roll~1", null);
			sp.AddComponent(typeof(AudioSource));
			s.mDamage = 20; s.mHitFreqTime = 0.5f; s.mWaitTime = 2; s.mStabTime = 1;
			GameObject b = Arena.Box("Bees", aLevel, new Vector3(-14, 3, 0), Vector3.one, 0);
			Bees bees = Arena.C<Bees>(b);
			bees.mRenderer = b.GetComponent<MeshRenderer>();
			// The bees sit 14 to the left with a wider trigger of radius 6; AudioSource is added
			// through C.
			bees.mCollider = Arena.SphereTrigger(b, 6);
			bees.mAudioSource = Arena.C<AudioSource>(b);
			// a crate with a rat inside and a rack of swords
			Destruct rc = World.Prop("ratcrate", aLevel, new Vector3(0, 1, -12), "crate", DebrisType.WOOD, AudioType.WOOD, 20);
			// The crate holds the rat prefab registered to Foes.Rat, and is rotated 90° about x.
			rc.mCritter = (GameObject)Resources.Load("Critters/RatPrefab");
			rc.transform.rotation = Quaternion.Euler(90, 0, 0);
			Destruct r = World.Prop("swordholder", aLevel, new Vector3(-6, 1, -12), "crate", DebrisType.WOOD, AudioType.WOOD, 20);
			r.mSpecialType = SpecialType.SWORDHOLDER;
			SwordHolder sh = Arena.C<SwordHolder>(r.gameObject);
			// The three swords sit at x -1, 0 and 1 inside the holder, 1 up.
			for (int i = 0; i < 3; i++) sh.mSwords.Add(Arena.At(Arena.Go("sword" + i, r.gameObject, typeof(MeshRenderer), typeof(ExplodeFly)), i - 1, 1, 0));
		}

		internal static GameObject Rat() {
			GameObject go = Arena.Go("Rat", null, typeof(MeshRenderer), typeof(Animation), typeof(SphereCollider), typeof(Rat));
			// The rat's trigger has radius 1, raised 0.5 off its origin.
			Arena.SphereTrigger(go, 1).center = new Vector3(0, 0.5f, 0);
			Clips(go.GetComponent<Animation>(), "idle~0.5", null);
			return go;
		}

		internal static GameObject Axe() => Javelin(true);

		internal static GameObject Javelin(bool aAxe) {
			// The model child is named "axe" for both the axe and the javelin.
			GameObject go = Arena.Go(aAxe ? "AxePrefab" : "JavelinPrefab", null, typeof(SphereCollider), typeof(Rigidbody));
			go.GetComponent<Rigidbody>().isKinematic = true;
			Javelin j = Arena.C<Javelin>(go);
			j.mAxe = aAxe;
			j.mModel = Arena.Go("axe", go, typeof(MeshRenderer), typeof(Animation));
			Clips(j.mModel.GetComponent<Animation>(), "forog~0.4 falba=0.3", null);
			j.mTrail = Arena.C<TrailRenderer>(Arena.Go("trail", go));
			// The axe's Javelin script starts disabled; the javelin's starts enabled.
			j.enabled = !aAxe;
			return go;
		}

		internal static EnemySpawn Spawn(GameObject aLevel, string aPrefab, Vector3 aPos, float aRadius, int aLimit, SpawnStyle aStyle,
			EnemySpawnMode aMode = EnemySpawnMode.AIRBORN) {
			// The object is named after the last prefab segment, e.g.
			// "EnemySpawn_SkeletonWarriorPrefab".
			GameObject go = Arena.Go("EnemySpawn_" + aPrefab.Substring(aPrefab.LastIndexOf('/') + 1), aLevel);
			go.transform.position = aPos;
			// The spawn's trigger of radius aRadius is created disabled.
			Arena.SphereTrigger(go, aRadius).enabled = false;
			EnemySpawn s = Arena.C<EnemySpawn>(go);
			s.mPrefab = (GameObject)Resources.Load(aPrefab);
			s.mIssueLimit = aLimit;
			s.mSpawnStyle = aStyle;
			s.mSpawnMode = aMode;
			// Callers keep the returned spawn to set more on it, such as the boss's mInitWaitTime
			// or the energy wall's mSpawns.
			return s;
		}
	}
}
