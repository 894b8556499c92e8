/*
 * Drives the game's hint and help screens through the test host and checks the text description
 * that Screen returns. Each fact loads a level and advances simulated time with Host.Run or
 * Host.Frame. It then checks which hint images or texts show. Several facts reload a level partway
 * through, to check that a learned hint stays hidden or that the handedness preference moves a
 * hint. The same way of testing covers the skill info tooltip, the bounty quest payout, the
 * third-life reminder and the arena info frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HelpTests : Fresh {
	[Fact]
	public void Picture_hints_show_over_hud_and_go_away_when_learnt() {
		Level("TileDungeonLearning");
		Host.Run(1); // the SMASH hint, whose crate is in view, shows once the hints' first 1.5 s are over
		Assert.Contains("helper_smash.png", Screen());
		Assert.Contains("helper_map.png", Screen());
		Assert.Contains("helper_leveling.png", Screen());
		Assert.DoesNotContain("helper_collect.png", Screen());
		Assert.Contains("helper_pressspin.png", Screen());
		// The pressspin hint is waiting for this spin press; within 0.3 s the pressagain hint
		// takes its place.
		Press("spin_3.0.png");
		Host.Run(0.3f);
		Assert.Contains("helper_pressagain.png", Screen());
		Assert.DoesNotContain("helper_pressspin.png", Screen());
		Press("pause.png");
		Host.Run(0.5f);
		Press("Resume");
		Host.Run(0.5f);
		// After one pause and resume, the map hint is gone, so opening the pause menu counts as
		// having learnt it.
		Assert.DoesNotContain("helper_map.png", Screen());
		Level("TileDungeonLearning");
		Host.Drag(512, 384, 300, 450, 1); // the thrown ring flies past the throw spot; the SMASH crate, out of view and asleep, switches its collider off
		string seen = "";
		// Screen text from every frame over 2 s is added to seen, so a hint shown for only one
		// frame would still fail the assert below.
		for (float t = 0; t < 2; t += Host.FrameTime) { Host.Frame(); seen += Screen(); }
		Destruct crate = GameObject.Find("crate").GetComponent<Destruct>();
		Assert.False(crate.collider.enabled);
		Assert.DoesNotContain("helper_throw.png", seen);
		// The crate is broken directly and the ring is dragged; only after that does the throw
		// hint appear. It stayed hidden while the crate's collider was off.
		crate.Hurt(100, HurtType.BALL);
		DragRingTo(new Vector3(0, 1, -8));
		Assert.Contains("helper_throw.png", Screen());
		Level("TileDungeon_Credits", false);
		Assert.Contains("helper_credits_kim.png", Screen());
		// Nothing logged while these levels load and run may start with "Error".
		Assert.DoesNotContain(mLog, l => l.StartsWith("Error"));
	}

	[Fact]
	public void Text_hints_lead_the_tutorial_and_follow_the_handedness() {
		Level("TileDungeonLearningStart");
		Assert.Contains("Touch the ring and drag it", Screen());
		Assert.Contains("Tap pause to see the map.", Screen());
		Assert.DoesNotContain("Tap the spin button", Screen());
		Vector3 p = CameraMove.WorldToScreenPoint(Smashball.mRingPos);
		Host.TouchDown(p.x, p.y);
		for (int i = 1; i <= 20; i++) { Host.TouchMove(p.x + i * 5, p.y + i * 3); Host.Frame(); }
		Assert.True(Smashball.The.mPickedUp);
		Assert.Contains("Tap the spin button", Screen());
		Host.TouchUp();
		Host.Run(0.5f);
		Assert.DoesNotContain("Touch the ring and drag it", Screen());
		// Gives the horizontal offset of the skills hint background from the skill GUI, where
		// positive means the hint sits to the right. After a reload with left_handed set to 1, the
		// sign must flip.
		float right = Hint(HintType.GUISKILLS).mBgMain.position.x - GuiHandler.The.mSkillGui.position.x;
		Prefs.SetInt("left_handed", 1);
		Level("TileDungeonLearningStart");
		Assert.True(Menu_Options.gLeftHanded);
		float left = Hint(HintType.GUISKILLS).mBgMain.position.x - GuiHandler.The.mSkillGui.position.x;
		Assert.True(right > 0 && left < 0, right + " " + left);
	}

	/// <summary>
	/// Gives the first hint of the given type; First throws when HintManager has none, and that
	/// fails the test.
	/// </summary>
	static Gui_HintText Hint(HintType aType) => HintManager.The.mHints.First(h => h.mType == aType);

	[Fact]
	public void Skill_info_tooltip_opens_and_closes_on_its_own() {
		Level("TileDungeonLearning");
		Press("progress.png");
		Host.Run(0.5f);
		Press("progress_info.png");
		Host.Run(0.2f);
		string desc = Gui_Skills.The.mHealthPop.mInfo.text;
		Assert.False(string.IsNullOrEmpty(desc));
		// Only the first line of the description is searched for. The screen text has " / " turned
		// into newlines first, so that line is matched as one whole segment.
		Assert.Contains(desc.Split('\n')[0], Screen().Replace(" / ", "\n"));
		// Six seconds with no input must be long enough for the tooltip to close by itself.
		Host.Run(6);
		Assert.DoesNotContain(desc.Split('\n')[0], Screen().Replace(" / ", "\n"));
	}

	[Fact]
	public void Bounty_quest_issues_the_wanted_skeleton_and_pays_once() {
		Level("TileDungeon0", false);
		int coins = Smashball.GetCoins();
		Press("Quest");
		Press("Accept");
		Assert.Equal(QuestState.ACTIVE, Game.The.mQuestState);
		Press("Play");
		Host.Run(4);
		// Single requires exactly one enemy whose spawn is marked as wanted; finding none or two
		// throws.
		EnemyBase wanted = ((EnemyBase[])Object.FindObjectsOfType(typeof(EnemyBase))).Single(e => e.mSpawn && e.mSpawn.IsWanted());
		string name = Gui_Quest.gBountyNames[Gui_Quest.The.gQuestIndex];
		Assert.Equal(name, wanted.GetComponent<NameBanner>().mUIText.text);
		wanted.Hurt(100000, HurtType.BALL);
		Host.Run(5);
		Assert.Equal(QuestState.COMPLETED, Game.The.mQuestState);
		Assert.Equal(coins + Gui_Quest.The.GetReward(), Smashball.GetCoins());
		// A second QuestComplete call must leave the coins unchanged, so the reward is paid only
		// once.
		Game.The.QuestComplete();
		Assert.Equal(coins + Gui_Quest.The.GetReward(), Smashball.GetCoins());
	}

	[Fact]
	public void Reminder_on_the_third_life_leads_to_the_skills() {
		Level("TileDungeonLearning");
		// With gLives at 2, one lethal hit brings it to 3, and the Upgrade reminder then shows.
		LevelStatistics.gLives = 2;
		Smashball.The.Hit(100000);
		Host.Run(4);
		Assert.Equal(3, LevelStatistics.gLives);
		Assert.Contains("Upgrade", Screen());
		Press("progress.png");
		Host.Run(0.5f);
		Assert.Equal(Gui_Skills.The, Gui_Frame.gActiveFrame);
		Press("Resume");
		Host.Run(0.5f);
		// Leaving the skills frame with Resume goes back to the death screen.
		Assert.Contains("You Died", Screen());
	}

	[Fact]
	public void Arena_info_shows_once_and_its_icon_opens_the_link() {
		Level("SwampArena");
		Assert.Contains("Multiplayer Arena", Screen());
		Press("ss_arena.png");
		// Pressing the arena icon must produce an OpenURL entry in the log.
		Assert.Contains("Application.OpenURL: http://www.studio.example/smashspinrage/", mLog);
		Press("OK");
		Host.Run(0.5f);
		Press("pause.png");
		Host.Run(0.5f);
		Press("Resume");
		Host.Run(0.5f);
		Assert.DoesNotContain("Multiplayer Arena", Screen());
		// After OK, a pause and a resume, the arena info stays hidden and its mShowIt flag is off.
		Assert.False(Gui_ArenaMulti.The.mShowIt);
	}
}
