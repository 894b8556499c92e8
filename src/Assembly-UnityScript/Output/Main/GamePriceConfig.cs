// The game's own price table: StartLoad reads Resources "gamePriceConfig" (key=value lines, one "level=" line per level).
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LevelPriceConfig {
	public string mName;
	public int mPrice;
	public int mXP;
	public int mXPTimeLimit;
	public int mDamageMul;
	public int mEnemyHPMul;
	public int mCoinDropPerObject;
	public int mCoinDropPerObjectMin;
	public int mCoinDropPerObjectMax;
	public int mMaxCoinDrop;
	public int mRunePrice;
	public int mHealPrice;
	public Dictionary<string,int> mObjectPrices = new Dictionary<string,int>();

	// "SwampX price=700 xp=3 xptime=420 damage=2 hp=3 drop=3 dropmin=2 dropmax=5 maxdrop=600 rune=100 heal=20 [price.<object>=N ...]"
	public static LevelPriceConfig Parse(string aLine) {
		string name;
		List<KeyValuePair<string,string>> fields = GameConfig.ReadFields(aLine, "gamePriceConfig level", out name);
		if (fields == null) return null;
		LevelPriceConfig level = new LevelPriceConfig();
		level.mName = name;
		foreach (KeyValuePair<string,string> field in fields) {
			string key = field.Key;
			// Every field is read as a whole number, so "damage=1.5" is logged and stored as 0.
			int value = GameConfig.ParseInt(field.Value);
			switch (key) {
				case "price": level.mPrice = value; break;
				case "xp": level.mXP = value; break;
				case "xptime": level.mXPTimeLimit = value; break;
				case "damage": level.mDamageMul = value; break;
				case "hp": level.mEnemyHPMul = value; break;
				case "drop": level.mCoinDropPerObject = value; break;
				case "dropmin": level.mCoinDropPerObjectMin = value; break;
				case "dropmax": level.mCoinDropPerObjectMax = value; break;
				case "maxdrop": level.mMaxCoinDrop = value; break;
				case "rune": level.mRunePrice = value; break;
				case "heal": level.mHealPrice = value; break;
				default:
					// The Length check rejects a bare "price." with no object name. For example,
					// "price.Catapult=40" stores 40 under "Catapult", and a repeated key
					// overwrites the earlier one.
					if (key.StartsWith("price.") && key.Length > 6)
						level.mObjectPrices[key.Substring(6)] = value;
					else
						Debug.Log("gamePriceConfig : unknown level field " + key);
					break;
			}
		}
		return level;
	}
}

[System.Serializable]
public class GamePriceConfig {
	[System.NonSerialized]	public static List<LevelPriceConfig> gLevelPrice = new List<LevelPriceConfig>();
	[System.NonSerialized]	public static int gLevelNum;
	[System.NonSerialized]	public static LevelPriceConfig gActualLevel;
	/// <summary>
	/// There are five spin gears, indexed 0 to 4.
	/// </summary>
	[System.NonSerialized]	public static int[] gSpinPrice = new int[5];
	[System.NonSerialized]	public static int gSkillPointPrice;
	[System.NonSerialized]	public static int gCrampBallSkinPrice;
	[System.NonSerialized]	public static int gThornBallSkinPrice;
	[System.NonSerialized]	public static int gCubeBallSkinPrice;
	[System.NonSerialized]	public static int gHealPrice;
	[System.NonSerialized]	public static float gHealTime;

	// 0: loading, 1: values read and in use, 2: checked, 3: done (Menu_StartScreen shows it as dots)
	public int mState;

	// the shipped file is the only source; both callers pass aFromServer = false
	public void StartLoad(MonoBehaviour aOwner, string aName, bool aFromServer) {
		mState = 0;
		aOwner.StartCoroutine(Load(aName));
	}

	// the values are published before the first yield: menus built on the first frame already read them
	IEnumerator Load(string aName) {
		List<KeyValuePair<string,string>> entries = GameConfig.ReadEntries(aName);
		if (entries == null)
			yield break;
		List<LevelPriceConfig> levels = new List<LevelPriceConfig>();
		foreach (KeyValuePair<string,string> entry in entries) {
			if (entry.Key == "level") {
				LevelPriceConfig level = LevelPriceConfig.Parse(entry.Value);
				if (level != null) levels.Add(level);
			}
			else Set(entry.Key, entry.Value);
		}
		gLevelPrice = levels;
		gLevelNum = levels.Count;
		// This must run after gLevelPrice is replaced, or gActualLevel would keep pointing at a
		// record from the old list.
		RefreshActualLevel();
		mState = 1;
		yield return null;
		// Any gear left at 0 or less is only logged. For example, "spinPrice=10,20,30" leaves
		// gears 4 and 5 at 0 and logs both.
		for (int i = 0; i < gSpinPrice.Length; i++)
			if (gSpinPrice[i] <= 0)
				Debug.Log("gamePriceConfig error : no price for spin gear " + (i + 1));
		mState = 2;
		yield return null;
		mState = 3;
	}

	static void Set(string aKey, string aValue) {
		switch (aKey) {
			case "spinPrice":
				int[] prices = GameConfig.ParseInts(aValue);
				// Each "spinPrice" line starts from a fresh array: values past the fifth are
				// dropped, and gears not listed become 0.
				gSpinPrice = new int[5];
				System.Array.Copy(prices, gSpinPrice, Mathf.Min(prices.Length, gSpinPrice.Length));
				break;
			case "skillPointPrice": gSkillPointPrice = GameConfig.ParseInt(aValue); break;
			case "crampBallSkinPrice": gCrampBallSkinPrice = GameConfig.ParseInt(aValue); break;
			case "thornBallSkinPrice": gThornBallSkinPrice = GameConfig.ParseInt(aValue); break;
			case "cubeBallSkinPrice": gCubeBallSkinPrice = GameConfig.ParseInt(aValue); break;
			case "healPrice": gHealPrice = GameConfig.ParseInt(aValue); break;
			case "healTime": gHealTime = GameConfig.ParseFloat(aValue); break;
			default: Debug.Log("gamePriceConfig : unknown key " + aKey); break;
		}
	}

	/// <summary>
	/// If two levels share a name, the first one in the file wins.
	/// </summary>
	static LevelPriceConfig GetLevel(string aName) {
		foreach (LevelPriceConfig level in gLevelPrice)
			if (level.mName == aName)
				return level;
		return null;
	}

	// the record of the level being played (Game.gLevel), null outside the levels of the table
	public static void RefreshActualLevel() {
		gActualLevel = GetLevel(Game.gLevel);
	}

	public static int GetLevelPrice(string aName) {
		LevelPriceConfig level = GetLevel(aName);
		return level != null ? level.mPrice : 0;
	}

	public static int GetLevelSkillPoints(string aName) {
		LevelPriceConfig level = GetLevel(aName);
		return level != null ? level.mXP : 0;
	}

	public static int GetLevelSkillPointsTimeLimit(string aName) {
		LevelPriceConfig level = GetLevel(aName);
		return level != null ? level.mXPTimeLimit : 0;
	}

	public static int GetHealPrice() {
		// The level's own heal price is used only when it is above 0; "heal=0" falls back to the
		// global healPrice.
		if (gActualLevel != null && gActualLevel.mHealPrice > 0)
			return gActualLevel.mHealPrice;
		return gHealPrice;
	}

	// seconds a checkpoint takes to heal 75% of the health (50% for the cramp skin)
	public static float GetHealTime() {
		return gHealTime;
	}

	// the actual level's price for a buyable world object (by GameObject name), -1 if the level keeps the object's own price
	public static int GetPrice(string aObjectName) {
		int price;
		// -1 means the level sets no price, since 0 could be a real price.
		if (gActualLevel != null && gActualLevel.mObjectPrices.TryGetValue(aObjectName, out price))
			return price;
		return -1;
	}
}
