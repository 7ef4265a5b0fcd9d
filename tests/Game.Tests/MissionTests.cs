/*
 * Plays level 1 through scripted GameRun sessions and checks points, the countdown, the win text
 * and the stars written to the saved prefs.
 */
using Xunit;

namespace Game.Tests
{
	public class MissionTests
	{
		[Fact]
		public void DockBoardFlyTheRingsAndAlightForFullCompletion()
		{
			GameRun game = new GameRun();
			string output = game.Run(GameRun.Level(1) + "; dump Passenger; " + GameRun.Board + "; dump Passenger; screen; frames 40; screen; " + GameRun.TaxiToExit + "; screen");
			string[] screens = output.Split("--- screen");
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(screens[0], "Passenger position").Count);
			Assert.DoesNotContain("Passenger position", screens[1]);
			Assert.Contains("text HintText: Throttle up to max speed!", screens[1]);
			float boarded = Time(screens[1]), later = Time(screens[2]);
			Assert.InRange(boarded, 55, 60);
			// 40 frames take one second off the clock, compared to one decimal place.
			Assert.Equal(boarded - 1, later, 1);
			Assert.Contains("[Points:3/3]", screens[3]);
			Assert.Contains("text WinText: Full completion!", screens[4]);
			Assert.Contains("\"badges_1\":4", game.Prefs);
			Assert.Contains("\"badges_2\":1", game.Prefs);
			Assert.Contains("\"levelMax\":2", game.Prefs);
		}

		static float Time(string screen)
		{
			// Reads the seconds only from a 0/3 HUD, in invariant culture so the point parses in
			// any locale; with no match the empty group makes float.Parse throw.
			return float.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"\[Points:0/3\] \[Time: ([0-9.]+)s\]").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void SkippingTheRingsCostsAStarAndKeepsTheNextLevelsStars()
		{
			GameRun game = new GameRun();
			// Level 1 starts at 1 star and ends at 3 after the penalty win, while level 2's 3
			// stays as seeded.
			System.IO.File.WriteAllText(System.IO.Path.Combine(game.Folder, "PlayerPrefs.json"), "{\"levelMax\":2,\"badges_1\":1,\"badges_2\":3}");
			string output = game.Run(GameRun.Level(1) + "; " + GameRun.SkipToWin + "; screen");
			Assert.Contains("text WinText: Penalty: Went off course!", GameRun.LastScreen(output));
			Assert.Contains("\"badges_1\":3", game.Prefs);
			Assert.Contains("\"badges_2\":3", game.Prefs);
		}
	}
}
