/*
 * Reads the positions dump Body prints to check the plane floating, taxiing and climbing on level
 * 1 and the engine toggle's extra speed on level 2.
 */
using Xunit;

namespace Game.Tests
{
	public class FlightTests
	{
		[Fact]
		public void ThePlaneFloatsTaxisTakesOffAndClimbs()
		{
			string output = new GameRun().Run(GameRun.Level(1) + "; dump Body; frames 100; dump Body; " + GameRun.Board + "; dump Body; " + GameRun.TakeOff + "; dump Body; screen");
			float[][] body = GameRun.BodyPositions(output);
			Assert.Equal(0.15f, body[0][1], 2);
			Assert.Equal(body[0][2], body[1][2], 2);
			Assert.True(body[2][2] > 4, "taxied onto the pickup pier");
			Assert.Equal(0.15f, body[2][1], 2);
			Assert.True(body[3][1] > 2, "climbed: " + body[3][1]);
			Assert.Contains("Hit every waypoint for full score!", output);
		}

		[Fact]
		public void TheEngineToggleDrivesThePlaneHarder()
		{
			string run = GameRun.Level(2) + "; key W; frames 40; ";
			float plain = GameRun.BodyPositions(new GameRun().Run(run + "frames 20; dump Body"))[0][2];
			float toggled = GameRun.BodyPositions(new GameRun().Run(run + "press T; frames 18; dump Body"))[0][2];
			// Both runs share the same 40 throttle frames; the toggled run must end over 1 unit
			// further along z even with 18 frames left instead of 20.
			Assert.True(toggled > plain + 1, plain + " then " + toggled);
		}
	}
}
