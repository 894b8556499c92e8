// The level's world elements (destructibles, rune areas, the exit gate, traps, launchers) and the prefabs they load by path.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Scenes.Arena;

public static partial class Scenes {
	static readonly string[] WorldFx = { "GolemDestroyedEffect", "GeneralDestroyEffect", "SnowyDestroyedEffect_X", "SnowyCollapseEffect",
		"ObjectExplosion", "RuneEffect", "RuneEffectPickup", "CatapultReadyEffect", "RatBloodEffect", "SwampSinkEffect" };

	static partial void AddWorld(GameObject aLevel) {
		foreach (string e in WorldFx) Host.RegisterPrefab(e, () => Fx(e));
		Host.RegisterPrefab("RunePrefab", World.Rune);
		Host.RegisterPrefab("BoomShockwave", World.Shockwave);
		foreach (int n in new[] { 9 }) Host.RegisterPrefab("GUI - storyline" + n, () => World.Storyline(n));
		World.Build(aLevel);
	}

	static GameObject Fx(string aName) {
		GameObject go = Go(aName, null);
		Go("ps", go, typeof(ParticleSystem));
		return go;
	}

	internal static class World {
		// a destructible: crate/barrel (wood, rigidbody), pottery (staged explode animations), with hp and sounds
		internal static Destruct Prop(string aName, GameObject aParent, Vector3 aPos, string aMat, DebrisType aDebris, AudioType aAudio, float aHp) {
			GameObject go = Box(aName, aParent, aPos, new Vector3(2, 2, 2), 19);
			go.AddComponent(typeof(BoxCollider));
			go.AddComponent(typeof(AudioSource));
			C<MeshRenderer>(go).material = new Material { name = aMat };
			if (aDebris == DebrisType.WOOD) go.AddComponent(typeof(Rigidbody));
			Destruct d = C<Destruct>(go);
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
			Animation an = C<Animation>(pot.gameObject);
			an.AddClip(new AnimationClip { length = 0.5f }, "explode0");
			an.AddClip(new AnimationClip { length = 0.5f }, "explode");
			// five rune areas, each with two keepers
			Vector3[] areas = { new(-30, 0, 20), new(30, 0, 20), new(-30, 0, -30), new(30, 0, -30), new(0, 0, -50) };
			for (int i = 0; i < 5; i++) {
				GameObject a = Go("RuneArea" + i, w, typeof(SphereCollider));
				a.transform.position = areas[i];
				RuneArea ra = C<RuneArea>(a);
				ra.mRuneIndex = i;
				ra.mCollider = C<SphereCollider>(a);
				ra.mCollider.isTrigger = true;
				ra.mCollider.radius = 10;
				ra.mIndicator = C<Indicator>(a);
				EnemySpawn es = C<EnemySpawn>(a);
				es.mIssueLimit = 1;
				es.enabled = false;
				ra.mSecureEnemySpawn = es;
				for (int k = 0; k < 2; k++)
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
			for (int i = 1; i <= 5; i++) At(Go("rune" + i, g, typeof(MeshRenderer)), i - 3, 5, 0);
			dg.mFinalCameraController = C<CamContoller>(At(Go("FinalCam", g), 0, 6, -14));
			dg.mFinalCameraController.mLerpTime = 1;
			GameObject chk = Go("GateRuneCheck", w, typeof(SphereCollider));
			chk.transform.position = g.transform.position;
			C<SphereCollider>(chk).isTrigger = true;
			C<SphereCollider>(chk).radius = 8;
			C<DimGateRuneCheck>(chk).mGate = g;
		}

		internal static GameObject Rune() {
			GameObject go = Go("RunePrefab", null, typeof(SphereCollider), typeof(SelfPurge));
			C<SphereCollider>(go).isTrigger = true;
			C<SphereCollider>(go).radius = 2;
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

		internal static GameObject Shockwave() {
			GameObject go = Go("BoomShockwave", null, typeof(MeshRenderer), typeof(Animation));
			BoomShockwave b = C<BoomShockwave>(go);
			b.mRenderer = C<MeshRenderer>(go);
			Animation a = C<Animation>(go);
			a.AddClip(new AnimationClip { length = 1f }, "idle");
			a.playAutomatically = true;
			return go;
		}

		// the end-of-level story: three slides with a text each
		internal static GameObject Storyline(int aLevel) {
			GameObject go = Go("GUI - storyline" + aLevel, null);
			Menu_Storyline m = C<Menu_Storyline>(go);
			m.mToolkit = C<UIToolkit>(Go("UIToolkit - story", go));
			m.mTextToolkit = C<UIToolkit>(Go("UIToolkit - storytext", go));
			StorySlideShowText t = C<StorySlideShowText>(go);
			t.mStoryIndex = aLevel % 11;
			for (int i = 0; i < 3; i++) {
				StorySlide s = C<StorySlide>(Go("StorySlide" + i, go, typeof(UIToolkit)));
				s.mTime = 2;
				t.mTextTimes.Add(new Vector2(i * 4.8f + 1, i * 4.8f + 4));
				t.mStoryTexts.Add("t" + i);
			}
			return go;
		}
	}
}
