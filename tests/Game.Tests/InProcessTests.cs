/*
 * Drives game code inside the test process: one static boot loads the first scene in a new
 * temporary working directory and lets it run, then each test calls game methods and scripted
 * device commands through Run and checks the console text they produced. Game state left by one
 * call stays for the next, which the distance test relies on.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Calls that nothing in the game makes on a desktop player, made in this process on the
	/// game's own scene, with the device fed from a string.</summary>
	public class InProcessTests
	{
		/// <summary>
		/// Static initializer, so Boot runs once for the class before any test touches the scene;
		/// Run reads it only to force that.
		/// </summary>
		static readonly object booted = Boot();

		static object Boot()
		{
			Environment.CurrentDirectory = Directory.CreateTempSubdirectory("inprocess").FullName;
			GameStart.register();
			Application.LoadLevel(0);
			Device.Run(new StringReader("frames 60"));
			return new object();
		}

		/// <summary>
		/// Runs the call, then the commands with each "; " turned into a line break, while console
		/// output is captured; the finally puts the old writer back even if either step throws.
		/// </summary>
		static string Run(Action call, string commands = "")
		{
			Assert.NotNull(booted);
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try {
				call();
				Device.Run(new StringReader(commands.Replace("; ", "\n")));
			} finally {
				Console.SetOut(console);
			}
			return output.ToString();
		}

		[Fact]
		public void TheDistanceScreenKeepsTheBestAndItsMedalAndSharesTheScore()
		{
			// 150.7 shows as 150m, so the distance is cut to whole metres rather than rounded.
			string first = Run(() => { Motorcycle_Controller.bikePos = 150.7f; Menu_Ingame.showRestartScreen(); }, "screen; frames 30; click ScoreSubmit; frames 50; click ScoreHighScores; frames 2; screen");
			Assert.Contains("text MedalText: Medal: Platinum", first);
			Assert.Contains("text BestScore: 150m", first);
			Assert.Contains("text MyScore: 150m", first);
			Assert.Contains("text Toast: Connecting...", first);
			Assert.Matches(@"PlayConnect: .*150", first);
			string worse = Run(() => { Motorcycle_Controller.bikePos = 30f; Menu_Ingame.showRestartScreen(); }, "screen");
			Assert.Contains("text MedalText: Medal: Platinum", worse);
			Assert.Contains("text BestScore: 150m", worse);
			Assert.Contains("text MyScore: 30m", worse);
		}

		[Fact]
		public void AnAdvertAskedForWhileTheAdListDownloadsLeavesTheDownloadRunning()
		{
			WWW download = null;
			Run(() => { IASConnect.reset(); download = IASConnect.jsonWWW; IASConnect.simpleAdvert(); });
			Assert.Same(download, IASConnect.jsonWWW);
		}

		[Fact]
		public void TheAndroidToastAndDatePickerGoThroughTheBridge()
		{
			string output = Run(() => { NativeTools.doToast("Rate us"); NativeTools.getDate(); });
			Assert.Contains("Android: new java.lang.String(Rate us)", output);
			Assert.Matches(@"Android: android.widget.Toast.makeText\(.*currentActivity, java.lang.String, 0\)", output);
			// The month is one less because DatePickerDialog counts months from zero.
			Assert.Contains("Android: new android.app.DatePickerDialog(com.unity3d.player.UnityPlayer.currentActivity, android.app.DatePickerDialog$OnDateSetListener, "
				+ DateTime.Now.Year + ", " + (DateTime.Now.Month - 1) + ", " + DateTime.Now.Day + ")", output);
			Assert.Contains(".show()", output);
		}
	}
}
