// The enemies of the levels: enemy prefabs the code loads by path (with their animation clips and events) and the spawns the arena holds.
using System;
using UnityEngine;

public static partial class Scenes {
	const string SkelClips = "idle~1 charge~0.8 walk~1 attack0=1.2 attack1=1.2 spawn=1.5 jump~0.6 jumpstart=0.5 jumpendloop=1 swordout=0.5 hurt0=0.5 hurt1=0.5 " +
		"falltoface=1 getupfromface=1 fallback_v2=1 die0=1.5 wakeup=1 fall~1 victory=2 taunt=2 throw=1 prepareToDefend=0.3 defend~1 hitDefend=0.4 stopDefend=0.3";
	const string SkelEvents = "attack0@0.6:HurtAvatar:20 attack1@0.6:HurtAvatar:25 throw@0.5:ThrowAxe";
	static readonly string[] Props = { "Skeleton/Shieldbearer_Shield", "Skeleton/GiantSwordPrefab", "Skeleton/skeletonWarrior_sword1", "Skeleton/skeletonWarrior_sword2",
		"Skeleton/skeletonWarrior_helmet1", "Skeleton/skeletonWarrior_helmet2", "Skeleton/Skeleton_Hair", "Skeleton/Skeleton_Hair_gray", "Skeleton/Skeleton_Arrowhead",
		"Skeleton/MiniWeapons/miniweapon0", "Skeleton/MiniWeapons/miniweapon1", "Skeleton/MiniWeapons/miniweapon2", "Skeleton/MiniWeapons/miniweapon3",
		"Skeleton/MiniWeapons/miniweapon4", "Skeleton/MiniWeapons/miniweapon5", "ChainPrefab", "BombPrefab" };
	// prefab path, enemy type
	static readonly (string, EnemyType)[] Skeletons = { ("Skeleton/SkeletonWarriorPrefab", EnemyType.SKELETON), ("Skeleton/ShieldSkeletonPrefab", EnemyType.SHIELDSKELETON),
		("Skeleton/MaceSkeletonPrefab", EnemyType.MACESKELETON), ("Skeleton/SkeletonRopiPrefab", EnemyType.SKELETONROPI), ("Skeleton/KamikazePrefab", EnemyType.KAMIKAZE),
		("Skeleton/AxerPrefab", EnemyType.AXER), ("Wanted/DarkSkeletonPrefab", EnemyType.DARKSKELETON) };

	static partial void AddEnemies(GameObject aLevel) {
		foreach (string p in Props) Host.RegisterPrefab(p, () => Arena.Go(p.Substring(p.LastIndexOf('/') + 1), null, typeof(MeshRenderer)));
		Host.RegisterPrefab("Skeleton/AxePrefab", Foes.Axe);
		foreach (var (p, t) in Skeletons) Host.RegisterPrefab(p, () => Foes.Skeleton(p, t));
		string lv = Application.loadedLevelName ?? "";
		// the first spawn at the start: skeletons one by one
		Foes.Spawn(aLevel, "Skeleton/SkeletonWarriorPrefab", new Vector3(0, 4, 22), 30, 3, SpawnStyle.ONE_BY_ONE);
		if (lv.StartsWith("TileDungeon0") || lv.Contains("Learning") == false && lv.StartsWith("TileDungeon"))
			for (int i = 1; i < Skeletons.Length; i++)
				Foes.Spawn(aLevel, Skeletons[i].Item1, new Vector3(-90 + 30 * i, 4, -60), 14, 2, SpawnStyle.CONTINIOUS);
	}

	internal static class Foes {
		internal static void Clips(Animation aAnim, string aClips, string aEvents) {
			foreach (string c in aClips.Split(' ')) {
				bool loop = c.Contains("~");
				string[] nl = c.Split('~', '=');
				aAnim.AddClip(new AnimationClip { name = nl[0], length = float.Parse(nl[1], System.Globalization.CultureInfo.InvariantCulture), wrapMode = loop ? WrapMode.Loop : WrapMode.Once }, nl[0]);
			}
			if (string.IsNullOrEmpty(aEvents)) return;
			foreach (string e in aEvents.Split(' ')) {
				string[] p = e.Split('@', ':');
				AnimationEvent ev = new AnimationEvent { time = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), functionName = p[2] };
				if (p.Length > 3) ev.intParameter = int.Parse(p[3]);
				aAnim[p[0]].clip.AddEvent(ev);
			}
		}

		// an enemy: root with the enemy script and its animation, a model child with the renderer, named dummies
		internal static GameObject Foe(string aPath, Type aScript, EnemyType aType, string aClips, string aEvents, params string[] aDummies) {
			GameObject go = Arena.Go(aPath.Substring(aPath.LastIndexOf('/') + 1), null, typeof(Animation));
			go.layer = 11;
			Clips(go.GetComponent<Animation>(), aClips, aEvents);
			Arena.Go("model", go, typeof(MeshRenderer));
			foreach (string d in aDummies) Arena.At(Arena.Go(d, go), 0, 3, 1);
			EnemyBase e = (EnemyBase)go.AddComponent(aScript);
			e.mType = aType;
			return go;
		}

		internal static GameObject Skeleton(string aPath, EnemyType aType) {
			GameObject go = Foe(aPath, typeof(EnemySkeleton), aType, SkelClips, SkelEvents, "sword", "helmet", "lefthand");
			EnemySkeleton s = go.GetComponent<EnemySkeleton>();
			s.mSwordDummy = go.transform.Find("sword").gameObject;
			s.mHelmetDummy = go.transform.Find("helmet").gameObject;
			s.mLeftHandDummy = go.transform.Find("lefthand").gameObject;
			if (aType == EnemyType.AXER) s.mAxePrefab = (GameObject)Resources.Load("Skeleton/AxePrefab");
			if (aType == EnemyType.DARKSKELETON) go.AddComponent(typeof(NameBanner));
			return go;
		}

		internal static GameObject Axe() {
			GameObject go = Arena.Go("AxePrefab", null, typeof(SphereCollider), typeof(Rigidbody));
			go.GetComponent<Rigidbody>().isKinematic = true;
			Javelin j = Arena.C<Javelin>(go);
			j.mAxe = true;
			j.mModel = Arena.Go("axe", go, typeof(MeshRenderer), typeof(Animation));
			Clips(j.mModel.GetComponent<Animation>(), "forog~0.4 falba=0.3", null);
			j.mTrail = Arena.C<TrailRenderer>(Arena.Go("trail", go));
			j.enabled = false;
			return go;
		}

		internal static EnemySpawn Spawn(GameObject aLevel, string aPrefab, Vector3 aPos, float aRadius, int aLimit, SpawnStyle aStyle,
			EnemySpawnMode aMode = EnemySpawnMode.AIRBORN) {
			GameObject go = Arena.Go("EnemySpawn_" + aPrefab.Substring(aPrefab.LastIndexOf('/') + 1), aLevel);
			go.transform.position = aPos;
			SphereCollider c = Arena.C<SphereCollider>(go);
			c.isTrigger = true;
			c.radius = aRadius;
			c.enabled = false;
			EnemySpawn s = Arena.C<EnemySpawn>(go);
			s.mPrefab = (GameObject)Resources.Load(aPrefab);
			s.mIssueLimit = aLimit;
			s.mSpawnStyle = aStyle;
			s.mSpawnMode = aMode;
			return s;
		}
	}
}
