// The game's own per-skin table: gear count, skill maxima and the points each skill level needs.
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BallSkinConfig {
	public string mName;
	public int mMaxGear;
	public int mSkillHealthMax;
	public int mSkillDamageMax;
	public int mSkillSpinMax;
	public int[] mSkillHealthLimits;
	public int[] mSkillDamageLimits;
	public int[] mSkillSpinLimits;

	// "original gear=3 health=2,4,6 damage=2,4,6 spin=3,6": the maximum of a skill is the number of its limits
	public static BallSkinConfig Parse(string aLine) {
		string name;
		List<KeyValuePair<string,string>> fields = GameConfig.ReadFields(aLine, "gameConfig skin", out name);
		if (fields == null) return null;
		BallSkinConfig config = new BallSkinConfig();
		config.mName = name;
		// Every skill starts as an empty list, so a line that omits a skill gives it maximum 0 and
		// a one-entry padded table instead of a null array.
		config.mSkillHealthLimits = new int[0];
		config.mSkillDamageLimits = new int[0];
		config.mSkillSpinLimits = new int[0];
		foreach (KeyValuePair<string,string> field in fields) {
			string key = field.Key;
			string value = field.Value;
			switch (key) {
				// If a key appears twice, the later value overwrites the earlier one.
				case "gear": config.mMaxGear = GameConfig.ParseInt(value); break;
				case "health": config.mSkillHealthLimits = GameConfig.ParseInts(value); break;
				case "damage": config.mSkillDamageLimits = GameConfig.ParseInts(value); break;
				case "spin": config.mSkillSpinLimits = GameConfig.ParseInts(value); break;
				default: Debug.Log("gameConfig : unknown skin field " + key); break;
			}
		}
		// The maxima are taken before padding, so spin=3,6 gives mSkillSpinMax 2 and a padded
		// table of {3,6,6}.
		config.mSkillHealthMax = config.mSkillHealthLimits.Length;
		config.mSkillDamageMax = config.mSkillDamageLimits.Length;
		config.mSkillSpinMax = config.mSkillSpinLimits.Length;
		config.mSkillHealthLimits = Pad(config.mSkillHealthLimits);
		config.mSkillDamageLimits = Pad(config.mSkillDamageLimits);
		config.mSkillSpinLimits = Pad(config.mSkillSpinLimits);
		return config;
	}

	// the skill meter also asks the limit of the level above the maximum (SkillMeter.Refresh): repeat the last one
	static int[] Pad(int[] aLimits) {
		int[] padded = new int[aLimits.Length + 1];
		for (int i = 0; i < aLimits.Length; i++)
			padded[i] = aLimits[i];
		// An empty list pads to {1}, so the level above a zero maximum still has a usable limit.
		padded[aLimits.Length] = aLimits.Length > 0 ? aLimits[aLimits.Length - 1] : 1;
		return padded;
	}
}
