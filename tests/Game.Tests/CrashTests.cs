/*
 * Flies level 1 through GameRun into a late dive, a gentle landing, a no-fly zone and repeated
 * restarts, then checks the toasts, the restart text, the reset status line and the count of
 * interstitials logged.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	public class CrashTests
	{
		[Fact]
		public void ADivePulledUpTooLateIsACrashLandingAndTheButtonRestarts()
		{
			string output = new GameRun().Run(GameRun.Flying + "; press T; key UpArrow; frames 55; release UpArrow; key DownArrow; frames 15; screen; frames 45; release DownArrow; frames 200; screen; click CrashRestart; frames 60; screen");
			// screens[1] is taken mid-dive, screens[2] after the crash and screens[3] after the
			// restart button.
			string[] screens = output.Split("--- screen");
			Assert.Contains("text Toast: Low Altitude!", screens[1]);
			Assert.Contains("text RestartText: Crash Landing!", screens[2]);
			Assert.Contains("[Points:0/3] [Time: 60.0s]", screens[3]);
			Assert.DoesNotContain("RestartText", screens[3]);
		}

		[Fact]
		public void AGentleTouchdownLandsSafelyUnderThrottleOrWithout()
		{
			string output = new GameRun().Run(GameRun.Flying + "; key W; key UpArrow; frames 25; release UpArrow; frames 900; dump Body; screen");
			Assert.DoesNotContain("RestartText", output);
			// 0.15 is the plane's resting height on the water, the same value FlightTests reads at
			// the level's start.
			Assert.Equal(0.15f, GameRun.BodyPositions(output).Last()[1], 2);
			string unthrottled = new GameRun().Run(GameRun.Flying + "; key UpArrow; frames 70; release UpArrow; key DownArrow; frames 40; release DownArrow; frames 200; dump Body; screen");
			Assert.DoesNotContain("RestartText", unthrottled);
			Assert.Equal(0.15f, GameRun.BodyPositions(unthrottled).Last()[1], 2);
		}

		[Fact]
		public void TheNoFlyZoneCountsDownToShotDownAndThrottleRestarts()
		{
			string watch = string.Concat(Enumerable.Repeat("; frames 50; screen", 30));
			string output = new GameRun().Run(GameRun.Flying + watch + "; key W; frames 3; release W; frames 60; screen");
			for (int n = 10; n >= 0; n--) {
				// The toast alternates with the count: even numbers say Turn back! and odd ones No
				// fly zone!, so 10 reads Turn back! (10) and 9 reads No fly zone! (9).
				Assert.Contains("text Toast: " + (n % 2 == 0 ? "Turn back! (" : "No fly zone! (") + n + ")", output);
			}
			Assert.Contains("text RestartText: Shot down!", output);
			Assert.Contains("[Points:0/3] [Time: 60.0s]", GameRun.LastScreen(output));
		}

		[Fact]
		public void EveryFifthRestartByButtonShowsAnInterstitial()
		{
			string restarts = string.Concat(Enumerable.Repeat("; click RestartIngame; frames 80", 5));
			string output = new GameRun().Run(GameRun.Level(1) + restarts);
			Assert.Equal(5, Regex.Matches(output, "Level Restarted: ").Count);
			// Five restarts give two displays: one follows the first brief, as AdTests shows, and
			// the next check places the other after the fifth restart.
			Assert.Equal(2, Regex.Matches(output, "AdMob: displayInterstital").Count);
			Assert.True(output.LastIndexOf("AdMob: displayInterstital") > output.LastIndexOf("Level Restarted: "));
		}
	}
}
