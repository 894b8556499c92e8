// The game's own tuning table: StartLoad reads Resources "gameConfig" (key=value lines, one "skin=" line per ball skin).
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Every tuning value is static and shared by all instances; an instance only carries the load
/// state. The statics keep their values until a load replaces them.
/// </summary>
[System.Serializable]
public class GameConfig {
	[System.NonSerialized]	public static int gStartCoinsNum;
	[System.NonSerialized]	public static int gStartSkillPoints;
	[System.NonSerialized]	public static int gMaxHealth;
	[System.NonSerialized]	public static int gSkillHealthIncrease;
	[System.NonSerialized]	public static float gSkillDamageIncrease;
	[System.NonSerialized]	public static int gBannerHealth;
	[System.NonSerialized]	public static float gObjectHPMul;
	[System.NonSerialized]	public static int gExplodePerObjects;
	[System.NonSerialized]	public static float gBoomCoinChance;
	[System.NonSerialized]	public static int gBaseCoindropPerObjects;
	[System.NonSerialized]	public static int gBaseCoindropPerObjectsMinValue;
	[System.NonSerialized]	public static int gBaseCoindropPerObjectsMaxValue;
	[System.NonSerialized]	public static int gGoldCoinPrecent;
	[System.NonSerialized]	public static int gGoldCoinValue;
	[System.NonSerialized]	public static int gSilverCoinValue;
	[System.NonSerialized]	public static int gBloodCoinValue;
	[System.NonSerialized]	public static int gBloodCoinHealing;
	[System.NonSerialized]	public static int gBloodCoinSmashNum;
	[System.NonSerialized]	public static float gBloodCoinSmashTimeLimit;
	[System.NonSerialized]	public static int gBallSkinsNum;
	/// <summary>
	/// Starts as an empty list, not null, so GetBallSkinConfig before a load logs and returns null
	/// instead of throwing.
	/// </summary>
	[System.NonSerialized]	public static List<BallSkinConfig> gSkinSkills = new List<BallSkinConfig>();

	// 0: loading, 1: values read and in use, 2: checked, 3: done (Menu_StartScreen shows it as dots)
	public int mState;

	// the shipped file is the only source; both callers pass aFromServer = false
	public void StartLoad(MonoBehaviour aOwner, string aName, bool aFromServer) {
		// The load runs as a coroutine of aOwner, so it stops with the owner; aFromServer is not
		// read.
		mState = 0;
		aOwner.StartCoroutine(Load(aName));
	}

	// the values are published before the first yield: menus built on the first frame already read them
	IEnumerator Load(string aName) {
		List<KeyValuePair<string,string>> entries = ReadEntries(aName);
		// A missing or empty file ends the load with mState left at 0 and every static as it was.
		if (entries == null)
			yield break;
		// Skins are gathered in a local list and published at once, and a skin line Parse rejects
		// is dropped. Other keys go to Set in file order, so a repeated key keeps its last value.
		List<BallSkinConfig> skins = new List<BallSkinConfig>();
		foreach (KeyValuePair<string,string> entry in entries) {
			if (entry.Key == "skin") {
				BallSkinConfig skin = BallSkinConfig.Parse(entry.Value);
				if (skin != null) skins.Add(skin);
			}
			else Set(entry.Key, entry.Value);
		}
		gSkinSkills = skins;
		gBallSkinsNum = skins.Count;
		mState = 1;
		yield return null;
		// The check runs one frame later; a missing "original" skin is only logged, and the state
		// still advances.
		if (GetBallSkinConfig("original") == null)
			Debug.Log("gameConfig error : no \"original\" ball skin");
		mState = 2;
		yield return null;
		mState = 3;
	}

	/// <summary>
	/// Unknown keys are logged and skipped, and a value that fails to parse becomes 0. The key
	/// "goldCoinPercent" fills gGoldCoinPrecent.
	/// </summary>
	static void Set(string aKey, string aValue) {
		switch (aKey) {
			case "startCoinsNum": gStartCoinsNum = ParseInt(aValue); break;
			case "startSkillPoints": gStartSkillPoints = ParseInt(aValue); break;
			case "maxHealth": gMaxHealth = ParseInt(aValue); break;
			case "skillHealthIncrease": gSkillHealthIncrease = ParseInt(aValue); break;
			case "skillDamageIncrease": gSkillDamageIncrease = ParseFloat(aValue); break;
			case "bannerHealth": gBannerHealth = ParseInt(aValue); break;
			case "objectHPMul": gObjectHPMul = ParseFloat(aValue); break;
			case "explodePerObjects": gExplodePerObjects = ParseInt(aValue); break;
			case "boomCoinChance": gBoomCoinChance = ParseFloat(aValue); break;
			case "baseCoindropPerObjects": gBaseCoindropPerObjects = ParseInt(aValue); break;
			case "baseCoindropPerObjectsMinValue": gBaseCoindropPerObjectsMinValue = ParseInt(aValue); break;
			case "baseCoindropPerObjectsMaxValue": gBaseCoindropPerObjectsMaxValue = ParseInt(aValue); break;
			case "goldCoinPercent": gGoldCoinPrecent = ParseInt(aValue); break;
			case "goldCoinValue": gGoldCoinValue = ParseInt(aValue); break;
			case "silverCoinValue": gSilverCoinValue = ParseInt(aValue); break;
			case "bloodCoinValue": gBloodCoinValue = ParseInt(aValue); break;
			case "bloodCoinHealing": gBloodCoinHealing = ParseInt(aValue); break;
			case "bloodCoinSmashNum": gBloodCoinSmashNum = ParseInt(aValue); break;
			case "bloodCoinSmashTimeLimit": gBloodCoinSmashTimeLimit = ParseFloat(aValue); break;
			default: Debug.Log("gameConfig : unknown key " + aKey); break;
		}
	}

	/// <summary>
	/// Searches linearly by name. An unknown name falls back to the first skin in file order, so
	/// null comes back only when no skin is loaded.
	/// </summary>
	public static BallSkinConfig GetBallSkinConfig(string aSkinName) {
		if (gSkinSkills.Count == 0) {
			Debug.Log("gameConfig error : ball skins not loaded");
			return null;
		}
		foreach (BallSkinConfig skin in gSkinSkills)
			if (skin.mName == aSkinName)
				return skin;
		Debug.Log("gameConfig error : unknown ball skin " + aSkinName + ", using " + gSkinSkills[0].mName);
		return gSkinSkills[0];
	}

	// key=value lines of Resources/<aName>.txt; blank lines and lines starting with # are skipped; null if the file is missing
	public static List<KeyValuePair<string,string>> ReadEntries(string aName) {
		TextAsset asset = Resources.Load(aName, typeof(TextAsset)) as TextAsset;
		if (asset == null || string.IsNullOrEmpty(asset.text)) {
			Debug.Log("config load error : " + aName);
			return null;
		}
		List<KeyValuePair<string,string>> entries = new List<KeyValuePair<string,string>>();
		foreach (string rawLine in asset.text.Split('\n')) {
			// Trimming also drops the '\r' that Windows line ends leave after the split on '\n'.
			string line = rawLine.Trim();
			if (line.Length == 0 || line[0] == '#')
				continue;
			// The split is at the first '=', so the value keeps any later ones: "skin=original
			// hp=3" gives key "skin" and value "original hp=3". An eq of -1 (no '=') or 0 (empty
			// key) logs a bad line.
			int eq = line.IndexOf('=');
			if (eq <= 0) {
				Debug.Log(aName + " : bad line " + line);
				continue;
			}
			entries.Add(new KeyValuePair<string,string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
		}
		return entries;
	}

	// "name key=value key=value ...": the fields after the name; null for an empty line
	public static List<KeyValuePair<string,string>> ReadFields(string aLine, string aWhat, out string aName) {
		// Runs of spaces and tabs count as one separator. The first token is the name, and each
		// later token splits at its first '='; a token with no '=' or an empty key is logged and
		// dropped.
		string[] parts = aLine.Split(new char[] {' ', '\t'}, System.StringSplitOptions.RemoveEmptyEntries);
		aName = parts.Length > 0 ? parts[0] : null;
		if (parts.Length == 0) return null;
		List<KeyValuePair<string,string>> fields = new List<KeyValuePair<string,string>>();
		for (int i = 1; i < parts.Length; i++) {
			int eq = parts[i].IndexOf('=');
			if (eq <= 0)
				Debug.Log(aWhat + " : bad field " + parts[i]);
			else
				fields.Add(new KeyValuePair<string,string>(parts[i].Substring(0, eq), parts[i].Substring(eq + 1)));
		}
		return fields;
	}

	// "1,2,3"
	public static int[] ParseInts(string aValue) {
		// Every comma makes an item, so "1,,3" gives 1, 0, 3, with the empty item logged as not a
		// whole number.
		string[] items = aValue.Split(',');
		int[] values = new int[items.Length];
		for (int i = 0; i < items.Length; i++)
			values[i] = ParseInt(items[i]);
		return values;
	}

	public static int ParseInt(string aValue) {
		int value;
		// The invariant culture makes parsing independent of the device's locale. TryParse leaves
		// 0 on failure, so a bad value reads as 0 after the log.
		if (!int.TryParse(aValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			Debug.Log("config : not a whole number " + aValue);
		return value;
	}

	public static float ParseFloat(string aValue) {
		float value;
		// NumberStyles.Float allows a sign, a decimal point and an exponent but no thousands
		// separator, so "1,000" fails and gives 0.
		if (!float.TryParse(aValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			Debug.Log("config : not a number " + aValue);
		return value;
	}
}
