// The start: does the host's part of Unity. Registers the scenes, loads the boot scene, steps frames and reads commands.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static int Main(string[] aArgs) {
		// Sets both this thread's culture and the default for new threads to invariant, so number
		// text in the game code uses '.' decimals whatever the locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (Environment.GetEnvironmentVariable("SMASHBALL_HOSTS") == null)
			Environment.SetEnvironmentVariable("SMASHBALL_HOSTS", "timeservice.example=127.0.0.1:8080");
		Host.Reset();
		Scenes.Register();
		Host.LoadScene(Scenes.Boot);
		Host.Frame();
		string line;
		// Reading stops at end of input, when ReadLine gives null, as well as on quit.
		while ((line = Console.ReadLine()) != null) {
			if (!Command(line.Trim())) break;
		}
		return 0;
	}

	static float F(string aText) {
		return float.Parse(aText, CultureInfo.InvariantCulture);
	}

	// One typed command; false on quit.
	public static bool Command(string aLine) {
		if (aLine.Length == 0 || aLine.StartsWith("#")) return true;
		string[] p = aLine.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
		// The text after the command word, trimmed but with inner spaces kept: "press Play Game"
		// gives "Play Game".
		string rest = aLine.Substring(p[0].Length).Trim();
		try {
			switch (p[0]) {
			case "quit": return false;
			// A missing argument, as in a bare "wait", throws IndexOutOfRangeException, which the
			// filter below reports as a bad command.
			case "wait": Host.Run(F(p[1])); break;
			case "tap": Host.Tap(F(p[1]), F(p[2])); break;
			case "press": if (!UIScreen.Press(rest)) Console.WriteLine("no visible button '" + rest + "'"); break;
			case "drag": Host.Drag(F(p[1]), F(p[2]), F(p[3]), F(p[4]), F(p[5])); break;
			case "hold": Host.Hold(F(p[1]), F(p[2]), F(p[3])); break;
			// The key name matches whatever its case; an unknown name throws ArgumentException.
			case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
			case "type": Host.Type(rest); break;
			case "screen": foreach (string s in UIScreen.Describe()) Console.WriteLine(s); break;
			case "objects": Console.WriteLine(Host.DescribeObjects(rest)); break;
			case "load": Host.LoadScene(rest); Host.Frame(); break;
			default: Console.WriteLine("unknown command: " + p[0]); break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			Console.WriteLine("bad command: " + aLine);
		}
		return true;
	}
}
