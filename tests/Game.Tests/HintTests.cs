/*
 * Runs levels through GameRun and checks the hint text and arrow in screen listings along with
 * dumped plane positions: which hint each level opens with, that a hint waiting for input holds
 * the plane still, and how the forward and reverse indicator reacts on the water, in the air and
 * at lift-off.
 */
using Xunit;

namespace Game.Tests
{
	public class HintTests
	{
		[Fact]
		public void LevelOneAsksForThrottleWithTheLeftArrowAndThrottleHidesIt()
		{
			string output = new GameRun().Run(GameRun.Level(1) + "; screen; dump ArrowLeft; key W; frames 2; screen");
			string[] screens = output.Split("--- screen");
			Assert.Contains("text HintText: Throttle up to the boarding area.", screens[1]);
			Assert.Contains("ArrowLeft position", screens[1]);
			Assert.DoesNotContain("HintText", screens[2]);
		}

		[Fact]
		public void LevelTwoPointsToTheRadar()
		{
			string output = new GameRun().Run(GameRun.Level(2) + "; screen");
			Assert.Contains("text HintText: Find pickup on radar (Green Dot)", GameRun.LastScreen(output));
		}

		[Fact]
		public void AnIndefiniteHintHoldsThePlaneUntilItIsHidden()
		{
			string output = new GameRun().Run(GameRun.Level(1) + "; " + GameRun.Board + "; key W; frames 280; screen; dump Body; frames 40; dump Body; press DownArrow; frames 40; dump Body");
			float[][] body = GameRun.BodyPositions(output);
			Assert.Contains("text HintText: Pull back the flight stick to take off!", output);
			// While the take-off hint is up, z must stay equal to three decimals over 40 frames of
			// throttle, then move on by over 1 unit once DownArrow hides the hint.
			Assert.Equal(body[0][2], body[1][2], 3);
			Assert.True(body[2][2] > body[1][2] + 1, "moves again");
		}
	}

	public class DirectionTests
	{
		[Fact]
		public void TheIndicatorFlipsToReverseOnTheWaterAndTheThrottleBacksUp()
		{
			string output = new GameRun().Run(GameRun.Level(3) + "; click Indicator_Forward; frames 5; screen; key W; frames 60; dump Body; release W; click Indicator_Reverse; frames 5; screen");
			string[] screens = output.Split("--- screen");
			Assert.Contains("texture Indicator_Reverse", screens[1]);
			Assert.DoesNotContain("Indicator_Forward", screens[1]);
			// A z below -0.1 after 60 throttled frames shows that the plane went backwards.
			Assert.True(GameRun.BodyPositions(output)[0][2] < -0.1f, "reversed");
			Assert.Contains("texture Indicator_Forward", screens[2]);
		}

		[Fact]
		public void InTheAirItMustBeOnWaterEvenHighAboveIt()
		{
			string output = new GameRun().Run(GameRun.Flying + "; click Indicator_Forward; frames 5; screen; "
				+ "key W; key DownArrow; frames 800; key LeftArrow; frames 700; dump Body; click Indicator_Forward; frames 5; screen");
			string[] screens = output.Split("--- screen");
			Assert.Contains("text HintText: Must be on water!", screens[1]);
			// A height above 140 shows the plane far above the water, where the indicator still
			// refuses reverse.
			Assert.True(GameRun.BodyPositions(output)[0][1] > 140, "climbed");
			Assert.Contains("text HintText: Must be on water!", screens[2]);
			Assert.DoesNotContain("Indicator_Reverse", screens[2]);
		}

		[Fact]
		public void ReverseSetOnTheWaterTurnsForwardWhenThePlaneLiftsOff()
		{
			string output = new GameRun().Run(GameRun.Flying + "; key W; key UpArrow; frames 45; release UpArrow; frames 300; click Indicator_Forward; frames 3; screen; key DownArrow; frames 160; dump Body; dump Trail1; screen");
			string[] screens = output.Split("--- screen");
			// Reverse is accepted while the plane is on the water; once DownArrow lifts it above
			// 2, the indicator shows Forward again.
			Assert.Contains("texture Indicator_Reverse", screens[1]);
			Assert.True(GameRun.BodyPositions(output)[0][1] > 2, "lifted off");
			Assert.Contains("Trail1 position", screens[1]);
			Assert.Contains("texture Indicator_Forward", screens[2]);
		}
	}
}
