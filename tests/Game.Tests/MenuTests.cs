/*
 * Checks the menus through scripted GameRun sessions: control choice, the level select's stars and
 * locks, the result and rate screens, and how menu and zone objects are laid out. Output is split
 * on the "--- screen" marker, so index 0 holds everything printed before the first screen, dumps
 * included, and index n holds the nth screen plus whatever follows it.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		[Fact]
		public void EitherControlButtonOpensTheLevelSelectAndAnalogueRampsUp()
		{
			// Shared tail for both control modes: level 1, its brief, then the W key; only
			// analogue shows the throttle hint afterwards.
			string commands = "; frames 5; dump 1; click 1; frames 25; click BriefButton; frames 100; key W; frames 5; screen";
			string digital = new GameRun().Run("frames 60; click DigitalButton" + commands);
			string analogue = new GameRun().Run("frames 60; click AnalogueButton" + commands);
			Assert.Contains("1 position", digital);
			Assert.Contains("1 position", analogue);
			Assert.DoesNotContain("Throttle up to the boarding area.", GameRun.LastScreen(digital));
			Assert.Contains("Throttle up to the boarding area.", GameRun.LastScreen(analogue));
		}

		[Fact]
		public void TheLevelSelectShowsSavedStarsLocksTestingModeAndUndo()
		{
			GameRun game = new GameRun();
			// Seeds saved progress before the first run: levels 1 to 4 unlocked, with 4, 3, 2 and
			// 1 stored for their badges.
			File.WriteAllText(Path.Combine(game.Folder, "PlayerPrefs.json"), "{\"levelMax\":4,\"badges_1\":4,\"badges_2\":3,\"badges_3\":2,\"badges_4\":1}");
			string output = game.Run("frames 60; click DigitalButton; frames 5; dump 1; dump 2; dump 3; dump 4; dump 5; click 5; frames 5; screen; "
				+ "click undo; frames 50; screen; click DigitalButton; frames 5; press F6; dump 5; click 5; frames 5; screen");
			string[] screens = output.Split("--- screen");
			// Level 1 with 4 stored shows select_full, level 4 with 1 shows select_blank, and
			// level 5, above levelMax, shows select_lock.
			Assert.Contains("1 position (-6.00, 53.00, 0.00) euler (-0.00, 0.00, 0.00) scale (1.50, 1.50, 0.20) material select_full", screens[0]);
			Assert.Contains("material select_two", screens[0]);
			Assert.Contains("material select_one", screens[0]);
			Assert.Contains("4 position (3.00, 53.00, 0.00) euler (-0.00, 0.00, 0.00) scale (1.50, 1.50, 0.20) material select_blank", screens[0]);
			Assert.Contains("material select_lock", screens[0]);
			// Clicking locked level 5 opens no brief; after F6 the lock is hidden and the same
			// click opens it.
			Assert.DoesNotContain("BriefLevel", screens[1]);
			Assert.Contains("texture DigitalButton", screens[2]);
			Assert.Contains("material select_lock hidden", screens[2]);
			Assert.Contains("text BriefLevel: Level 5", screens[3]);
		}

		[Fact]
		public void TheResultButtonsLeadOnAndTheRateScreenShowsOnceFromLevelTwelve()
		{
			string skip = "; " + GameRun.SkipToWin;
			// Segments after splitting: 1 the level 12 brief after Return, 2 its start, 3 the
			// restart with R back at 85.0s, 4 and 5 the enjoy and rate prompts, 6 the level 13
			// brief, 7 the level select after leaving, 8 the screen after winning level 1, where
			// the prompt does not come back.
			string output = new GameRun().Run(GameRun.Level(11) + skip + "; press Return; frames 5; screen; frames 50; click BriefButton; frames 100; screen; press R; frames 100; screen"
				+ skip + "; click WinNext; frames 30; screen; click EnjoyYes; frames 30; screen; click RateNo; frames 50; screen; click BriefButton; frames 100; click MoreGames; frames 2; click ExitIngame; frames 30; screen"
				+ "; click 1; frames 50; click BriefButton; frames 100" + skip + "; click WinMenu; frames 5; screen; click undo; frames 5; click RateMeButton; frames 2");
			string[] screens = output.Split("--- screen");
			Assert.Contains("text BriefLevel: Level 12", screens[1]);
			Assert.Contains("[Time: 85.0s]", screens[2]);
			Assert.Contains("[Time: 85.0s]", screens[3]);
			Assert.Contains("GoogleAnalytics: Num Plays: 3", output);
			Assert.Contains("texture EnjoyYes", screens[4]);
			Assert.Contains("texture RateYes", screens[5]);
			Assert.Contains("text BriefLevel: Level 13", screens[6]);
			Assert.Contains("OpenURL: http://ads.example/moregames", output);
			Assert.Contains("GoogleAnalytics: Back to Levelselect", output);
			Assert.DoesNotContain("HintText", screens[7]);
			Assert.DoesNotContain("EnjoyYes", screens[8]);
			Assert.Contains("OpenURL: market://", output);
		}

		[Fact]
		public void TheMenuBackgroundFollowsTheAspectAndZoneMeshesHideWhileTheyWork()
		{
			string output = new GameRun().Run("frames 60; dump MenuBackground; " + GameRun.Level(1) + "; dump Pickup; dump NoFly; press B; frames 400; dump Passenger; screen");
			Assert.Contains("MenuBackground position (0.50, 0.50, 0.00) euler (-0.00, 0.00, 0.00) scale (0.50, 0.89, 1.00)", output);
			Assert.Contains("Pickup position (0.00, 0.15, 5.00) euler (-0.00, 0.00, 0.00) scale (2.00, 1.00, 2.00) material blank hidden", output);
			Assert.Contains("material blank hidden", output.Substring(output.IndexOf("NoFly position")));
			Assert.DoesNotContain("Passenger position", output);
			Assert.Contains("Throttle up to max speed!", GameRun.LastScreen(output));
		}
	}
}
