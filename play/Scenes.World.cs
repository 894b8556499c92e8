// The level's world elements (destructibles, rune areas, the exit gate, a moving island, traps, launchers) and the prefabs they load by path.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Scenes.Arena;

public static partial class Scenes {
	/// <summary>
	/// Each name is registered as a prefab whose factory is Fx, so each entry yields an unparented
	/// object of that name with one particle child.
	/// </summary>
	static readonly string[] WorldFx = { "GolemDestroyedEffect", "GeneralDestroyEffect", "SnowyDestroyedEffect_X", "SnowyCollapseEffect",
		"ObjectExplosion", "RuneEffect", "RuneEffectPickup", "CatapultReadyEffect", "RatBloodEffect", "SwampSinkEffect" };
	// the levels (index in the level list) that end with a story, in story order (Txt's STORY0..10)
	static readonly int[] Story = { 1, 2, 4, 5, 9, 10, 16, 21, 22, 24, 25 };

	/// <summary>
	/// Registers factories, not objects: the lambdas do not run here, so the effects, rune,
	/// shockwave and storylines are not built by this call. World.Build is the one step that makes
	/// objects in the level.
	/// </summary>
	static partial void AddWorld(GameObject aLevel) {
		// The foreach variable is fresh on each pass, so each lambda keeps its own name. For
		// example, the "RuneEffect" factory builds Fx("RuneEffect").
		foreach (string e in WorldFx) Host.RegisterPrefab(e, () => Fx(e));
		Host.RegisterPrefab("RunePrefab", World.Rune);
		Host.RegisterPrefab("BoomShockwave", World.Shockwave);
		// n copies i because a for variable is shared by all the lambdas. Without the copy, every
		// factory would read i after the loop, which is 11, and Story[11] is out of range. For
		// example, Story[3] = 5 registers "GUI - storyline5", which builds Storyline(5, 3): the
		// level index names the object, and the position in Story picks the story.
		for (int i = 0; i < Story.Length; i++) { int n = i; Host.RegisterPrefab("GUI - storyline" + Story[i], () => World.Storyline(Story[n], n)); }
		World.Build(aLevel);
	}

	/// <summary>
	/// An unparented root named aName, with one child "ps" that carries the three particle
	/// components; the root itself has none of them.
	/// </summary>
	static GameObject Fx(string aName) {
		GameObject go = Go(aName, null);
		Go("ps", go, typeof(ParticleSystem), typeof(ParticleEmitter), typeof(ParticleAnimator));
		return go;
	}

	/// <summary>
	/// The builders of the level's world objects: Build lays out the fixed scene, and Rune,
	/// Shockwave and Storyline are the factories AddWorld registers.
	/// </summary>
	internal static class World {
		// a destructible: crate/barrel (wood, rigidbody), pottery (staged explode animations), with hp and sounds
		internal static Destruct Prop(string aName, GameObject aParent, Vector3 aPos, string aMat, DebrisType aDebris, AudioType aAudio, float aHp) {
			GameObject go = Box(aName, aParent, aPos, new Vector3(2, 2, 2), 19);
			go.AddComponent(typeof(BoxCollider));
			go.AddComponent(typeof(AudioSource));
			C<MeshRenderer>(go).material = new Material { name = aMat };
			if (aDebris == DebrisType.WOOD) go.AddComponent(typeof(Rigidbody));
			Destruct d = C<Destruct>(go);
			// aHp goes to the minimum health with a delta of 0; every prop built in this file
			// passes 20.
			d.mMinHealth = aHp;
			d.mDeltaHealth = 0;
			d.mDebrisType = aDebris;
			d.mAudioType = d.mHurtAudioType = aAudio;
			d.mFlashing = true;
			d.mMaterial = new Material { name = aMat };
			C<Shadow>(go);
			return d;
		}

		internal static void Build(GameObject aLevel) {
			GameObject w = Go("World", aLevel);
			// free props near the start: a crate, a barrel that explodes, staged pottery
			Prop("crate", w, new Vector3(14, 1, -7), "crate", DebrisType.WOOD, AudioType.WOOD, 20);
			Prop("barrel", w, new Vector3(11, 1, -10), "barrel", DebrisType.WOOD, AudioType.WOOD, 20).mRandomExplode = true;
			Destruct pot = Prop("pottery", w, new Vector3(-11, 1, 11), "pottery", DebrisType.ROCK, AudioType.POTTERY, 20);
			// Only the pottery gets an Animation, with two 0.5 s clips under the names explode0
			// and explode.
			Animation an = C<Animation>(pot.gameObject);
			an.AddClip(new AnimationClip { length = 0.5f }, "explode0");
			an.AddClip(new AnimationClip { length = 0.5f }, "explode");
			// five rune areas, each with two keepers
			Vector3[] areas = { new(-30, 0, 20), new(30, 0, 20), new(-30, 0, -30), new(30, 0, -30), new(0, 0, -50) };
			// The bound 5 must match the length of areas. Each area is a sphere trigger of radius
			// 10 with rune index i and an indicator, plus a disabled EnemySpawn with an issue
			// limit of 1 that becomes the area's secure spawn.
			for (int i = 0; i < 5; i++) {
				GameObject a = Go("RuneArea" + i, w, typeof(SphereCollider));
				a.transform.position = areas[i];
				RuneArea ra = C<RuneArea>(a);
				ra.mRuneIndex = i;
				ra.mCollider = SphereTrigger(a, 10);
				ra.mIndicator = C<Indicator>(a);
				EnemySpawn es = C<EnemySpawn>(a);
				es.mIssueLimit = 1;
				es.mPrefab = (GameObject)Resources.Load("Skeleton/SkeletonWarriorPrefab");
				es.enabled = false;
				ra.mSecureEnemySpawn = es;
				// Only area 4, at (0, 0, -50), and only in TileDungeon0: its objects list gets the
				// skeleton spawn instead of two keeper crates.
				if (i == 4 && Application.loadedLevelName == "TileDungeon0") { // in the skeletons' dungeon the last rune rides one of a spawn's skeletons
					// The spawn sits at areas[4] + (0, 4, 8) = (0, 4, -42).
					EnemySpawn sk = Foes.Spawn(a, "Skeleton/SkeletonWarriorPrefab", areas[i] + new Vector3(0, 4, 8), 30, 3, SpawnStyle.ONE_BY_ONE);
					sk.mRestartTime = 3; sk.mRestartLimit = 1; // they come back once, called by a trigger on the way there
					// The trigger is placed by world position, so it sits at (0, 3, -10) whatever
					// the area's position; this radius-5 sphere is the spawn's outside trigger.
					GameObject t = Go("SpawnTrigger", a);
					t.transform.position = new Vector3(0, 3, -10);
					SphereTrigger(t, 5);
					sk.mOutsideTrigger = C<EnemySpawnTrigger>(t);
					ra.mObjects.Add(sk.gameObject);
				}
				else for (int k = 0; k < 2; k++)
					ra.mObjects.Add(Prop("keeper" + i + k, a, areas[i] + new Vector3(k * 5 - 2.5f, 1, 3), "crate", DebrisType.WOOD, AudioType.WOOD, 20).gameObject);
			}
			// the exit gate and its rune check
			GameObject g = Go("RunedDimDoorPrefab", w, typeof(MeshRenderer), typeof(BoxCollider), typeof(Indicator));
			g.transform.position = new Vector3(16, 0, 16);
			C<BoxCollider>(g).isTrigger = true;
			C<BoxCollider>(g).size = new Vector3(8, 8, 4);
			C<Indicator>(g).mGate = true;
			DimGate dg = C<DimGate>(g);
			dg.mCenterPoint = At(Go("center", g), 0, 1, 0);
			dg.mGateMesh = Go("gatemesh", g, typeof(MeshRenderer));
			dg.mGateEffect = Go("gateeffect", g, typeof(ParticleEmitter));
			// Five runes, rune1..rune5, at x = i - 3, that is -2, -1, 0, 1 and 2, all 5 up.
			for (int i = 1; i <= 5; i++) At(Go("rune" + i, g, typeof(MeshRenderer)), i - 3, 5, 0);
			dg.mFinalCameraController = C<CamContoller>(At(Go("FinalCam", g), 0, 6, -14));
			dg.mFinalCameraController.mLerpTime = 1;
			// The check copies the gate's position when it is built, so it must come after the
			// gate is placed; moving the gate later leaves the radius-8 check behind.
			GameObject chk = Go("GateRuneCheck", w, typeof(SphereCollider));
			chk.transform.position = g.transform.position;
			SphereTrigger(chk, 8);
			C<DimGateRuneCheck>(chk).mGate = g;
			// a moving island: to its two waypoints, then back to where it starts
			MovingObject isl = C<MovingObject>(Box("Island", w, new Vector3(-100, 0.5f, 60), new Vector3(6, 1, 6), 0));
			isl.mWayPoints.Add(At(Go("IslandWay0", w), -100, 0.5f, 70));
			isl.mWayPoints.Add(At(Go("IslandWay1", w), -70, 0.5f, 70));
			// The ?? "" keeps the StartsWith and != tests in Traps and Launchers from meeting a
			// null name.
			string lv = Application.loadedLevelName ?? "";
			Traps(w, lv);
			Launchers(w, lv);
		}

		/// <summary>
		/// A box trigger of size aSize at world position aPos, built together with a MeshRenderer.
		/// </summary>
		static GameObject Trigger(string aName, GameObject aParent, Vector3 aPos, Vector3 aSize) {
			GameObject go = Go(aName, aParent, typeof(MeshRenderer));
			go.transform.position = aPos;
			BoxCollider b = C<BoxCollider>(go);
			b.isTrigger = true;
			b.size = aSize;
			return go;
		}

		/// <summary>
		/// Makes aNum children, fx0..fx(aNum-1), each with a ParticleEmitter, and returns them in
		/// that order; callers hand them out by index.
		/// </summary>
		static GameObject[] Emitters(GameObject aParent, int aNum) {
			GameObject[] e = new GameObject[aNum];
			for (int i = 0; i < aNum; i++) e[i] = Go("fx" + i, aParent, typeof(ParticleEmitter));
			return e;
		}

		// swamp (in the swamps), teleport pair, wind and fire dragon heads (the catapult level's fire head flames through its plain emitters), camera zones, torches that switch with visibility
		static void Traps(GameObject w, string aLevel) {
			// The swamp pit exists only in levels whose name starts with "Swamp".
			if (aLevel.StartsWith("Swamp")) {
				GameObject sw = Box("SwampPit", w, new Vector3(-30, -0.4f, 36), new Vector3(14, 1, 8), 20);
				C<BoxCollider>(sw);
				C<Swamp>(sw).mRoot = sw;
			}
			// The teleport is a 4×8×4 trigger at (-55, 1, -30) with an inside point 1 up. Its
			// camera controller (type 1, 1 s lerp) uses a camera 10 up and 10 back, pitched down
			// 45°. The exit sits at (75, 0, 40) with its spawn point 2 up.
			GameObject tp = Trigger("Teleport", w, new Vector3(-55, 1, -30), new Vector3(4, 8, 4));
			Teleport t = C<Teleport>(tp);
			t.mInsidePoint = At(Go("inside", tp), 0, 1, 0);
			CamContoller cc = C<CamContoller>(tp);
			cc.mType = 1;
			cc.mLerpTime = 1;
			cc.mCamera = At(Go("TeleportCam", tp), 0, 10, -10);
			cc.mCamera.transform.rotation = Quaternion.Euler(45, 0, 0);
			t.mPair = Go("TeleportExit", w);
			t.mPair.transform.position = new Vector3(75, 0, 40);
			TeleportExit te = C<TeleportExit>(t.mPair);
			te.mSpawnPos = At(Go("spawn", t.mPair), 0, 2, 0);
			te.mCamRotAtExit = 1;
			for (int i = 0; i < 2; i++) {
				// i = 0 is the wind head at (60, 1, 10) and i = 1 the fire head at (60, 1, 30).
				// Both get strength 400, damage 10, a head 6 along x with four 0.5 s clips, and
				// three emitters.
				GameObject d = Trigger(i == 0 ? "WindDragon" : "FireDragon", w, new Vector3(60, 1, i * 20 + 10), new Vector3(12, 6, 8));
				d.AddComponent(typeof(AudioSource));
				Slider sl = C<Slider>(d);
				sl.mFire = i == 1;
				sl.mStrength = 400;
				sl.mDamage = 10;
				sl.mHead = At(Go("head", d, typeof(MeshRenderer)), 6, 1, 0);
				sl.mHeadRenderer = C<MeshRenderer>(sl.mHead);
				foreach (string c in new[] { "opening", "opened", "closing", "closed" }) C<Animation>(sl.mHead).AddClip(new AnimationClip { length = 0.5f }, c);
				GameObject[] fx = Emitters(d, 3);
				sl.mEffect0 = fx[0]; sl.mEffect1 = fx[1]; sl.mEffect2 = fx[2];
				// Only the fire head outside TileDungeon_Catapult gets particle roots: fx0 as the
				// active one and fx1 as the passive one. In the catapult level both stay unset,
				// and fx2 gets no root in any case.
				if (sl.mFire && aLevel != "TileDungeon_Catapult") { sl.mEffectRoot = C<ParticleActivate>(fx[0]); sl.mPassiveEffectRoot = C<ParticleActivate>(fx[1]); }
				// The -90 yaw is set after the head and emitters exist, and the children turn with
				// their parent.
				d.transform.rotation = Quaternion.Euler(0, -90, 0);
			}
			// Both camera zones are trigger boxes: the rotate zone is 30×6×6 at (0, 1, -38) in
			// rotation mode 2, and the stop zone is 40×10×40 at (100, 1, -40).
			C<CameraRotate>(Trigger("CameraRotate", w, new Vector3(0, 1, -38), new Vector3(30, 6, 6))).mRotMode = 2;
			C<CameraStop>(Trigger("CameraStop", w, new Vector3(100, 1, -40), new Vector3(40, 10, 40)));
			GameObject torch = Box("Torches", w, new Vector3(-6, 1, -8), Vector3.one, 0);
			// The torches' two emitters become the switcher's two effects.
			SwitcherGO4 sg = C<SwitcherGO4>(torch);
			GameObject[] fl = Emitters(torch, 2);
			sg.mEffect0 = fl[0]; sg.mEffect1 = fl[1];
		}

		// the paid launchers (catcher, catapult) and, past the training, a cannon
		static void Launchers(GameObject w, string aLevel) {
			// The catcher is a radius-8 trigger with a looping 1 s idle clip and a 0.5 s catch
			// clip; its socket, arrow root and both rings sit 3 up.
			GameObject ca = Box("Catcher", w, new Vector3(60, 0, -40), Vector3.one, 0);
			Catcher k = C<Catcher>(ca);
			k.mCollider = SphereTrigger(ca, 8);
			Animation an = C<Animation>(ca);
			an.AddClip(new AnimationClip { length = 1, wrapMode = WrapMode.Loop }, "idle");
			an.AddClip(new AnimationClip { length = 0.5f }, "catch");
			k.mAffectPosition = At(Go("socket", ca), 0, 3, 0);
			k.mArrowRoot = At(Go("arrowroot", ca), 0, 3, 0);
			k.mArrow = Go("arrow", k.mArrowRoot, typeof(MeshRenderer));
			k.mRing0 = At(Go("ring0", ca), 0, 3, 0);
			k.mRing1 = At(Go("ring1", ca), 0, 3, 0);
			// Magnet force values are start 200, step 20 and max 2000; the shoot force lies
			// between 20 and 90. Its price tag asks 30.
			k.mMagnetForceStart = 200; k.mMagnetForceStep = 20; k.mMagnetForceMax = 2000;
			k.mMaxDeflexion = 2; k.mMinShootForce = 20; k.mMaxShootForce = 90; k.mYMod = 0.3f;
			(k.mPrice = C<PriceTag>(ca)).mPrice = 30;
			GameObject cp = Box("Catapult", w, new Vector3(-70, 2, -5), Vector3.one, 0);
			// The catapult is tilted 45° about z, with a sphere trigger, shoot force 60 and a
			// price tag of 40.
			cp.transform.rotation = Quaternion.Euler(0, 0, -45);
			C<SphereCollider>(cp).isTrigger = true;
			Catapult c = C<Catapult>(cp);
			c.mAffectPosition = At(Go("cup", cp), 0, 2, 0);
			c.mAnimGO = Go("arm", cp, typeof(Animation));
			c.mAnimGO.animation.AddClip(new AnimationClip { length = 0.5f }, "prepare");
			c.mAnimGO.animation.AddClip(new AnimationClip { length = 0.5f }, "shoot");
			c.mShootForce = 60; c.mYMod = 0.3f;
			(c.mPrice = C<PriceTag>(cp)).mPrice = 40;
			// Both learning levels stop here: "TileDungeonLearning" and "TileDungeonLearningStart"
			// each start with the tested name, so neither gets the cannon.
			if (aLevel.StartsWith("TileDungeonLearning")) return;
			GameObject cn = Box("Cannon", w, new Vector3(-80, 0, -75), Vector3.one, 0);
			Cannon n = C<Cannon>(cn);
			C<Animation>(cn);
			n.mHead = At(Go("head", cn, typeof(MeshRenderer)), 0, 2, 0);
			// The head is pitched -90, and the muzzle sits 2 along the head's x. The charge object
			// under the muzzle is both the collect effect and the parent of its two emitters.
			n.mHead.transform.rotation = Quaternion.Euler(-90, 0, 0);
			n.mAffector = At(Go("muzzle", n.mHead), 2, 0, 0);
			Emitters(n.mCollectEffect = Go("charge", n.mAffector), 2);
			n.mDefaultBetweenIssueTime = 3;
			n.mRange = 30;
		}

		/// <summary>
		/// A radius-2 sphere trigger with a rune model, an audio source and an effect root that
		/// carries a particle system. Both self-purge components start disabled.
		/// </summary>
		internal static GameObject Rune() {
			GameObject go = Go("RunePrefab", null, typeof(SphereCollider), typeof(SelfPurge));
			SphereTrigger(go, 2);
			C<SelfPurge>(go).enabled = false;
			Rune r = C<Rune>(go);
			r.mRuneModel = Go("runemodel", go, typeof(MeshRenderer));
			r.mRuneMeshRenderer = C<MeshRenderer>(r.mRuneModel);
			r.mEffectRoot = Go("effectroot", go, typeof(TimerSelfPurge));
			C<TimerSelfPurge>(r.mEffectRoot).enabled = false;
			Go("ps", r.mEffectRoot, typeof(ParticleSystem));
			r.mAudio = C<AudioSource>(go);
			return go;
		}

		/// <summary>
		/// A renderer and an Animation holding a 1 s "idle" clip set to play automatically.
		/// </summary>
		internal static GameObject Shockwave() {
			GameObject go = Go("BoomShockwave", null, typeof(MeshRenderer), typeof(Animation));
			BoomShockwave b = C<BoomShockwave>(go);
			b.mRenderer = C<MeshRenderer>(go);
			Animation a = C<Animation>(go);
			a.AddClip(new AnimationClip { length = 1f }, "idle");
			a.playAutomatically = true;
			return go;
		}

		// the end-of-level story: four slides with a line of the level's story each
		internal static GameObject Storyline(int aLevel, int aStory) {
			GameObject go = Go("GUI - storyline" + aLevel, null);
			Menu_Storyline m = C<Menu_Storyline>(go);
			m.mAutoPlay = m.mShowLoading = false;
			m.mToolkit = C<UIToolkit>(Go("UIToolkit - story", go));
			m.mTextToolkit = C<UIToolkit>(Go("UIToolkit - storytext", go));
			StorySlideShowText t = C<StorySlideShowText>(go);
			t.mStoryIndex = aStory;
			for (int i = 0; i < 4; i++) {
				C<StorySlide>(Go("StorySlide" + i, go, typeof(UIToolkit))).mTime = 2;
				t.mTextTimes.Add(new Vector2(i * 4.8f + 1, i * 4.8f + 4));
				t.mStoryTexts.Add("t" + i);
			}
			return go;
		}
	}
}
