/*
 * Wraps preference storage, writing through P31Prefs. The getters read PlayerPrefs when iCloud is
 * unavailable. Otherwise they return the default for a missing key and the P31Prefs value for a
 * present one. Delete resets Game Center achievements, removes the listed per-skin, per-level and
 * fixed keys, and then clears PlayerPrefs. Save synchronizes P31Prefs when iCloud is available and
 * always saves PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class Prefs : MonoBehaviour {
    public Prefs()
    {
    }

    public static void SetString(string aName, string aValue)
    {
        P31Prefs.setString(aName, aValue);
    }

    /// <summary>
    /// Name and value arrive as objects and are cast. A non-string name or a boxed value that is
    /// not an int, such as a boxed long, throws InvalidCastException.
    /// </summary>
    public static void SetInt(object aName, object aValue)
    {
        P31Prefs.setInt(((string)aName), ((int)aValue));
    }

    /// <summary>
    /// The value must be a boxed float; a boxed double fails the cast.
    /// </summary>
    public static void SetFloat(object aName, object aValue)
    {
        P31Prefs.setFloat(((string)aName), ((float)aValue));
    }

    public static string GetString(string aName, string aDefault)
    {
        if (!P31Prefs.iCloudAvailable)
            return PlayerPrefs.GetString(aName, aDefault);
        // The key is checked first so that a missing key yields the caller's default.
        if (!P31Prefs.HasKey(aName))
            return aDefault;
        return P31Prefs.getString(aName);
    }

    public static int GetInt(string aName, int aDefault)
    {
        if (!P31Prefs.iCloudAvailable)
            return PlayerPrefs.GetInt(aName, aDefault);
        if (!P31Prefs.HasKey(aName))
            return aDefault;
        return P31Prefs.getInt(aName);
    }

    public static float GetFloat(string aName, float aDefault)
    {
        if (!P31Prefs.iCloudAvailable)
            return PlayerPrefs.GetFloat(aName, aDefault);
        if (!P31Prefs.HasKey(aName))
            return aDefault;
        return P31Prefs.getFloat(aName);
    }

    public static void Delete()
    {
        Debug.Log("prefs - delete");
        GameCenterBinding.resetAchievements();
        int i = 0;
        int j = 0;
        string name;
        // Each skin has five keys: its name followed by _skill_health, _skill_damage, _skill_gear
        // and _unused_xp, plus the bare name.
        for (i = 0; i < GameConfig.gBallSkinsNum; i++)
        {
            name = GameConfig.gSkinSkills[i].mName + "_skill_health";
            P31Prefs.removeObjectForKey(name);
            name = GameConfig.gSkinSkills[i].mName + "_skill_damage";
            P31Prefs.removeObjectForKey(name);
            name = GameConfig.gSkinSkills[i].mName + "_skill_gear";
            P31Prefs.removeObjectForKey(name);
            name = GameConfig.gSkinSkills[i].mName + "_unused_xp";
            P31Prefs.removeObjectForKey(name);
            name = GameConfig.gSkinSkills[i].mName;
            P31Prefs.removeObjectForKey(name);
        }
        P31Prefs.removeObjectForKey("camera_near");
        P31Prefs.removeObjectForKey("option_edge");
        P31Prefs.removeObjectForKey("option_mute");
        P31Prefs.removeObjectForKey("left_handed");
        P31Prefs.removeObjectForKey("num_of_coins");
        P31Prefs.removeObjectForKey("my_ballskin");
        P31Prefs.removeObjectForKey("intro_played");
        P31Prefs.removeObjectForKey("continue");
        P31Prefs.removeObjectForKey("taigetos");
        P31Prefs.removeObjectForKey("game_complete_ach");
        P31Prefs.removeObjectForKey("player");
        P31Prefs.removeObjectForKey("rich_ach");
        P31Prefs.removeObjectForKey("ratkiller");
        P31Prefs.removeObjectForKey("masterofrunes");
        P31Prefs.removeObjectForKey("faller");
        P31Prefs.removeObjectForKey("food");
        // Each level has six keys of its own plus one gate counter per skin. With 10 levels and 4
        // skins, this loop removes 60 + 40 = 100 keys.
        for (i = 0; i < GamePriceConfig.gLevelNum; i++) {
            name = GamePriceConfig.gLevelPrice[i].mName + "_entercntr";
            P31Prefs.removeObjectForKey(name);
            name = GamePriceConfig.gLevelPrice[i].mName + "_status";
            P31Prefs.removeObjectForKey(name);
            name = GamePriceConfig.gLevelPrice[i].mName + "_time";
            P31Prefs.removeObjectForKey(name);
            name = GamePriceConfig.gLevelPrice[i].mName + "_kill";
            P31Prefs.removeObjectForKey(name);
            name = GamePriceConfig.gLevelPrice[i].mName + "_lives";
            P31Prefs.removeObjectForKey(name);
            name = GamePriceConfig.gLevelPrice[i].mName + "_exit_time";
            P31Prefs.removeObjectForKey(name);
            for (j = 0; j < GameConfig.gBallSkinsNum; j++) {
                // The gate counter key is the level name, an underscore, the skin name, and then
                // _gatecntr.
                name = GamePriceConfig.gLevelPrice[i].mName + "_" + GameConfig.gSkinSkills[j].mName + "_gatecntr";
                P31Prefs.removeObjectForKey(name);
            }
        }
        P31Prefs.removeObjectForKey("game_enter_day");
        P31Prefs.removeObjectForKey("day_counter");
        P31Prefs.removeObjectForKey("fb_coin_check");
        P31Prefs.removeObjectForKey("tw_coin_check");
        P31Prefs.removeObjectForKey("app_o_day_bonus");
        // This clears the local store as well, in addition to the keys removed above.
        PlayerPrefs.DeleteAll();
    }

    public static void Save()
    {
        // P31Prefs is synchronized only when iCloud is available, while PlayerPrefs is saved in
        // both cases.
        if (P31Prefs.iCloudAvailable)
            P31Prefs.synchronize();
        PlayerPrefs.Save();
    }
}
