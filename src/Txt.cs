/*
 * Holds shared static text tables: a TextID-to-string dictionary, twelve story line lists, and the
 * language name and text lists. Get fills the dictionary lazily through SetLanguage the first time
 * it finds it empty. The language index comes from the saved "language" preference unless
 * gFixEnglish forces 0. ClearAll empties every table, so the next Get calls SetLanguage again.
 */
#pragma warning disable 219
using UnityEngine;
using System.Collections.Generic;

#pragma warning restore 219
[System.Serializable]
public partial class Txt : MonoBehaviour {
	public Txt () {}
	[System.NonSerialized]	public static Dictionary<TextID,string> gText = new Dictionary<TextID,string>();
	[System.NonSerialized]	public static List<string> gStory0 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory1 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory2 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory3 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory4 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory5 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory6 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory7 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory8 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory9 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory10 = new List<string>();
	[System.NonSerialized]	public static List<string> gStory11 = new List<string>();
	[System.NonSerialized]	public static List<string> gLanguageText = new List<string>();
	[System.NonSerialized]	public static List<string> gLanguageName = new List<string>();
	/// <summary>
	/// When true, GetLanguage returns 0 without reading preferences.
	/// </summary>
	[System.NonSerialized]	public static bool gFixEnglish;
	public static int GetLanguage () {
		int lLanguage = 0;
		if (!gFixEnglish) {
			lLanguage = Prefs.GetInt("language",0);
		}
		return lLanguage;
	}
	public static string Get (TextID aID) {
		if (gText.Count == 0) {
			int lLanguage = GetLanguage();
			// Wraps the stored index into 0 to 10; for example, a stored 13 becomes 2.
			lLanguage %= 11;
			SetLanguage(lLanguage);
		}
		// Throws KeyNotFoundException if the loaded table has no entry for aID.
		return gText[aID];
	}
	public static void ClearAll () {
		gLanguageName.Clear();
		gLanguageText.Clear();
		gText.Clear();
		gStory0.Clear();
		gStory1.Clear();
		gStory2.Clear();
		gStory3.Clear();
		gStory4.Clear();
		gStory5.Clear();
		gStory6.Clear();
		gStory7.Clear();
		gStory8.Clear();
		gStory9.Clear();
		gStory10.Clear();
		gStory11.Clear();
	}
}
