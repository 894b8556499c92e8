// Test base: each test starts from a fresh engine, the game's statics as they were at start, and a temporary prefs file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Fresh : IDisposable {
	/// <summary>
	/// Taken once per process, by the first test constructed, before any test has changed a static.
	/// The assembly attribute keeps tests from running in parallel, which this relies on.
	/// </summary>
	static List<KeyValuePair<FieldInfo, object>> gStatics;
	protected readonly List<string> mLog = new List<string>();
	/// <summary>
	/// GetTempFileName creates the file, so each test has its own prefs file, which Dispose
	/// deletes.
	/// </summary>
	readonly string mPrefs = Path.GetTempFileName();

	protected Fresh() {
		Environment.SetEnvironmentVariable("SMASHBALL_PREFS", mPrefs);
		Environment.SetEnvironmentVariable("SMASHBALL_HOSTS", "timeservice.example=127.0.0.1:9");
		File.WriteAllText(mPrefs, "");
		Host.Reset();
		Host.LogSink = s => mLog.Add(s);
		if (gStatics == null) gStatics = Snapshot();
		// Every static is set back to a fresh copy of the snapshot. Collections a test fills, such
		// as the scene names IntroTests adds to, do not reach the next test.
		foreach (var kv in gStatics) kv.Key.SetValue(null, Copy(kv.Value));
		// Runs after the statics are restored, so the registered scenes are not overwritten by the
		// snapshot.
		Scenes.Register();
	}

	public void Dispose() {
		Host.Reset();
		File.Delete(mPrefs);
	}

	static List<KeyValuePair<FieldInfo, object>> Snapshot() {
		var list = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type t in typeof(Txt).Assembly.GetTypes()) {
			// A static of an open generic type cannot be read without type arguments.
			if (t.IsGenericTypeDefinition) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				// Consts have no storage. Readonly statics are left as their type initializer made
				// them and are never restored.
				if (f.IsLiteral || f.IsInitOnly) continue;
				list.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
			}
		}
		return list;
	}

	// Arrays and collections are copied so that one test's changes don't reach the next.
	static object Copy(object aValue) {
		// The copy is shallow: elements are shared between the snapshot and the restored array.
		if (aValue is Array a) return a.Clone();
		if (aValue is IEnumerable && !(aValue is string) && aValue.GetType().IsGenericType) {
			Type t = aValue.GetType();
			// Copies only generic collections with a one-argument constructor that accepts their
			// own type, such as List<T> or Dictionary<K,V>. Other values, including null, are
			// shared as they are.
			if (t.GetConstructors().Any(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsAssignableFrom(t)))
				return Activator.CreateInstance(t, aValue);
		}
		return aValue;
	}

	// as typed `load <level>` after the start screen (it loads the game's tables and the level list), then the level-start frame's Play
	protected static void Level(string aName, bool aPlay = true) {
		// The start screen loads the tables and the level list that the level needs.
		Host.LoadScene("StartScreen");
		Host.Run(1);
		Host.LoadScene(aName);
		Host.Run(0.5f);
		if (aPlay) { Press("Play"); Host.Run(1); }
	}

	// the player drags the ring towards a point of the ground, a screen step at a time, and keeps holding it there
	protected static void DragRingTo(Vector3 aTo) {
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos);
		// Touches down only if no finger is down, so it continues a hold started earlier.
		if (Input.touchCount == 0) { Host.TouchDown(p.x, p.y); Host.Run(0.3f); }
		// At most 200 steps of 0.04 s, which is 8 s. Stops once the ring is within 1.5 units of
		// the target on x and z; height is ignored.
		for (int i = 1; i <= 200 && new Vector2(Smashball.mRingPos.x - aTo.x, Smashball.mRingPos.z - aTo.z).magnitude > 1.5f; i++) {
			p = CameraMove.WorldToScreenPoint(Smashball.mRingPos);
			// Each step moves the finger at most 60 pixels, measured from the ring's current
			// screen point as the camera follows it.
			p += Vector3.ClampMagnitude(CameraMove.WorldToScreenPoint(aTo) - p, 60);
			Host.TouchMove(p.x, p.y);
			Host.Run(0.04f);
		}
	}

	// the player keeps the ring at a point of the ground, following it on the screen as the camera moves
	protected static void HoldAt(Vector3 aAt, float aSeconds) {
		// Never touches down itself; a touch must already be held.
		for (float t = 0; t < aSeconds; t += Host.FrameTime) {
			Vector3 q = CameraMove.WorldToScreenPoint(aAt);
			Host.TouchMove(q.x, q.y);
			Host.Frame();
		}
	}

	protected static void Press(string aLabel) {
		// On failure the message lists everything visible on the screen.
		Xunit.Assert.True(UIScreen.Press(aLabel), "no visible button '" + aLabel + "': " + string.Join(" | ", UIScreen.Describe()));
	}

	protected static string Screen() {
		return string.Join("\n", UIScreen.Describe());
	}
}
