// The eleven languages (UI.gLanguage; the int stored in the "language" pref).
// Language 0, the pref's default, is English; the scripts from RUS on need the system font.
[System.Serializable]
public enum Language {
	/// <summary>
	/// Saved prefs hold these positions, so append new languages at the end.
	/// </summary>
	ENG,
	FRE,
	ITA,
	GER,
	SPA,
	POR,
	RUS,
	JAP,
	KOR,
	CHS,
	CHT,
}
