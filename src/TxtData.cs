// The other half of the partial class Txt: loads the texts of a language (Resources/texts_<suffix>.txt, one file a
// language in the order of enum Language), the story lines and the language names, and gives the font's glyphs.
using UnityEngine;
using System.Collections.Generic;

public partial class Txt {
	public static void SetLanguage (int aLanguage) {
		ClearAll();
		List<string>[] stories = GetStories();
		string file = "texts_" + new string[] { "en", "fr", "it", "de", "es", "pt", "ru", "ja", "ko", "zh-Hans", "zh-Hant" }[aLanguage];
		TextAsset asset = (TextAsset)Resources.Load(file, typeof(TextAsset));
		if (asset == null) {
			Debug.Log("error : " + file + " is missing");
		} else {
			foreach (string row in asset.text.Split('\n')) {
				string line = row.TrimEnd('\r');
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line[0] == '#' || eq < 0) continue;
				string key = line.Substring(0, eq);
				string text = line.Substring(eq + 1).Replace("\\n", "\n");
				TextID id;
				if (key.StartsWith("STORY")) {
					string[] index = key.Substring(5).Split('_');
					SetAt(stories[int.Parse(index[0])], int.Parse(index[1]), text);
				} else if (key.StartsWith("LANGUAGE_NAME")) {
					SetAt(gLanguageName, int.Parse(key.Substring(13)), text);
				} else if (key.StartsWith("LANGUAGE_TEXT")) {
					SetAt(gLanguageText, int.Parse(key.Substring(13)), text);
				} else if (System.Enum.TryParse(key, out id)) {
					gText[id] = text;
				} else {
					Debug.Log("error : unknown text id : " + key);
				}
			}
		}
		foreach (TextID id in System.Enum.GetValues(typeof(TextID))) {
			if (!gText.ContainsKey(id)) {
				Debug.Log("error : text missing : " + id);
				gText[id] = id.ToString();
			}
		}
	}
	static void SetAt (List<string> aList, int aIndex, string aText) {
		while (aList.Count <= aIndex) aList.Add(string.Empty);
		aList[aIndex] = aText;
	}
	static List<string>[] GetStories () {
		return new List<string>[] { gStory0, gStory1, gStory2, gStory3, gStory4, gStory5,
			gStory6, gStory7, gStory8, gStory9, gStory10, gStory11 };
	}
	public static string GetStoryText (int aStory, int aLine) {
		if (gText.Count == 0) {
			SetLanguage(GetLanguage() % 11);
		}
		return GetStories()[aStory][aLine];
	}
	public static string Make (TextID aID, params object[] aArgs) {
		return string.Format(Get(aID), aArgs);
	}
	// the bitmap font cannot show the scripts of these languages
	public static bool SysFontUse () {
		return GetLanguage() % 11 >= (int)Language.RUS;
	}
	// the glyphs below are icons in the bitmap font
	public static string GetStarCharacter (bool aFilled) {
		return aFilled ? "★" : "☆";
	}
	public static string GetCoinCharacter (bool aSysFont) {
		return aSysFont ? " " + Get(TextID.COINS_CAPTION) : "¤";
	}
	public static string GetLifeCharacter () {
		return "♥";
	}
	public static string GetInfiniteSign () {
		return "∞";
	}
}
