/*
 * Plays the GameIntro scene through the test host and follows its slide show frame by frame. The
 * two scenes the intro can lead to are registered empty. One fact runs the intro to its end and
 * checks the slide order, the story texts and their fade-out, the total real time, the loading
 * frame and the scene loaded afterwards. The other fact checks that Skip needs a tap before it
 * shows, and that it then ends the intro and loads the first level.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class IntroTests : Fresh {
	Menu_Intro Load() {
		// Both possible next scenes are registered with empty builders, so loading either of them
		// succeeds without building any content.
		Host.RegisterScene("TileDungeonLearningStart", () => {});
		Host.RegisterScene("StartScreen", () => {});
		Host.LoadScene("GameIntro");
		Host.Frame();
		return (Menu_Intro)Object.FindObjectOfType(typeof(Menu_Intro));
	}

	[Fact]
	public void The_intro_plays_slides_and_story_to_the_music_then_loads_the_first_level() {
		Menu_LevelSelect.gSceneNames.Add("TileDungeonLearningStart");
		var intro = Load();
		var fade = ((UIToolkit)GameObject.Find("FadeToolkit").GetComponent(typeof(UIToolkit))).material;
		var story = Enumerable.Range(0, 16).Select(i => Txt.GetStoryText(11, i)).ToList();
		Host.Run(5f);
		Assert.Contains(story[0], Screen());
		Assert.Equal(2.1f, intro.mActiveSlide.mZoom, 0.01f);
		Assert.Equal(376f, intro.mActiveSlide.mPos.y, 1f);
		Assert.Equal(0f, fade.color.a);
		Assert.True(((AudioSource)intro.GetComponent(typeof(AudioSource))).isPlaying);
		var texts = new List<string>();
		var slides = new List<int>();
		string loading = null;
		var textOf = typeof(SlideText).GetField("mText", BindingFlags.NonPublic | BindingFlags.Instance);
		var fading = new List<float>(); // a story text's alpha while it fades out
		// Steps one frame at a time until the intro leaves GameIntro. The 120 s real-time cap ends
		// the loop if the intro gets stuck.
		while (Application.loadedLevelName == "GameIntro" && Time.realtimeSinceStartup < 120f) {
			Host.Frame();
			// Adds each new slide index below 11 once, which records the order in which slides
			// were shown.
			if (slides.LastOrDefault(-1) != intro.mSlideShowIndex && intro.mSlideShowIndex < 11) slides.Add(intro.mSlideShowIndex);
			if (intro.mSlideShowIndex == 1 && intro.mTime > 14.6f && intro.mTime < 14.8f) Assert.Equal(1.2f, intro.mActiveSlide.mZoom, 0.02f);
			string s = Screen();
			if (Gui_Frame.gActiveFrame == Gui_Loading.The && loading == null) loading = s;
			// A story text counts as seen when its first line appears straight after a quote in
			// the screen text. Each text is added once, in the order first seen, and that order
			// must equal indices 0 to 15.
			foreach (string t in story) if (s.Contains("'" + t.Split('\n')[0]) && !texts.Contains(t)) texts.Add(t);
			// mText is non-public, so reflection reads it to sample the alpha of every text that
			// is in state 2.
			foreach (SlideText t in intro.mSlideTexts) if (t.mState == 2) fading.Add(((TextBase)textOf.GetValue(t)).color.a);
		}
		Assert.Equal(Enumerable.Range(0, 11), slides);
		Assert.Equal(story, texts);
		Assert.Contains(fading, a => a > 0.2f && a < 0.8f);
		// From loading to the next scene, the intro must take between 103 and 106 s of real time.
		Assert.InRange(Time.realtimeSinceStartup, 103f, 106f);
		Assert.Contains(Txt.Get(TextID.LOADING_AND_DOTS), loading);
		Assert.Equal("TileDungeonLearningStart", Application.loadedLevelName);
		Assert.Equal(1, Prefs.GetInt("intro_played", 0));
	}

	[Fact]
	public void Skip_ends_the_intro_at_once_and_the_first_time_goes_to_the_first_level() {
		Load();
		Host.Run(3f);
		// Press returns false here because Skip is not on screen until a tap brings it up.
		Assert.False(UIScreen.Press("Skip"));
		Host.Tap(500, 400);
		Press("Skip");
		Host.Frame();
		Assert.Same(Gui_Loading.The, Gui_Frame.gActiveFrame);
		Host.Run(1.2f);
		Assert.Equal("TileDungeonLearningStart", Application.loadedLevelName);
		Assert.Equal(1, Prefs.GetInt("intro_played", 0));
	}
}
