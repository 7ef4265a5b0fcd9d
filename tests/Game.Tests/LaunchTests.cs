/*
 * Scripts whole GameRun sessions and checks the launch counter, the intro buttons, and the path
 * from level select through the brief to a running level.
 */
using Xunit;

namespace Game.Tests
{
	public class LaunchTests
	{
		[Fact]
		public void LaunchCountsRunsAndShowsTheIntro()
		{
			GameRun game = new GameRun();
			string first = game.Run("frames 60; screen");
			Assert.Contains("GoogleAnalytics: Times Loaded: 1", first);
			Assert.Contains("texture DigitalButton", first);
			Assert.Contains("texture AnalogueButton", first);
			// A second Run on the same GameRun counts 2, so the count outlives a single run.
			Assert.Contains("GoogleAnalytics: Times Loaded: 2", game.Run("frames 60; screen"));
		}

		[Fact]
		public void LevelSelectBriefAndLoadingOpenLevelOne()
		{
			string output = new GameRun().Run("frames 60; click DigitalButton; frames 5; click 1; frames 25; screen; click BriefButton; frames 100; screen");
			Assert.Contains("text BriefTime: Time limit: 60s", output);
			Assert.Contains("AdMob: displayInterstital", output);
			// Only the last screen, taken after the 100 frames of loading.
			string hud = output.Substring(output.LastIndexOf("--- screen"));
			Assert.Matches(@"text HUDText: \[Points:0/3\] \[Time: [0-9.]+s\]", hud);
			Assert.DoesNotContain("LoadingScreen", hud);
		}
	}
}
