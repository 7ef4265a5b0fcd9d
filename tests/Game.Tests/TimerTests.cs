/*
 * Checks that the HUD timer starts at each level's own limit, 70.0s for level 2, and reads 0.0s
 * once time runs out rather than going below.
 */
using Xunit;

namespace Game.Tests
{
	public class TimerTests
	{
		[Fact]
		public void EachLevelStartsFromItsOwnTimeLimit()
		{
			Assert.Contains("[Points:0/3] [Time: 70.0s]", new GameRun().Run(GameRun.Level(2) + "; screen"));
		}

		[Fact]
		public void TheTimerReadsZeroWhenTimeRunsOut()
		{
			string output = new GameRun().Run(GameRun.Level(1) + "; " + GameRun.Board + "; frames 2400; screen");
			Assert.Contains("[Points:0/3] [Time: 0.0s]", GameRun.LastScreen(output));
		}
	}
}
