using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Game.Tests
{
	/// <summary>Starts the game as the README does, in a folder of its own, feeds it device
	/// commands ("; " between them) and returns what it printed.</summary>
	public sealed class GameRun
	{
		public readonly string Folder = Directory.CreateTempSubdirectory("game").FullName;

		/// <summary>Level N chosen from the level select with digital controls (F6 opens the
		/// later ones), its brief confirmed, and the plane unlocked.</summary>
		public static string Level(int level)
		{
			return "frames 60; click DigitalButton; frames 5; " + (level > 1 ? "press F6; " : "") + "click " + level + "; frames 25; click BriefButton; frames 100";
		}

		/// <summary>On level 1: taxi onto the pickup pier, dock and wait until all have boarded.</summary>
		public const string Board = "key W; frames 100; release W; frames 440";

		/// <summary>After boarding: taxi through the three rings and stop on the exit pier.</summary>
		public const string TaxiToExit = "key W; frames 280; release W; press DownArrow; frames 40; screen; frames 460";

		/// <summary>At a level's start: jump to the pickup pier, board, jump to the exit pier and
		/// alight, skipping the rings.</summary>
		public const string SkipToWin = "press B; frames 400; press B; frames 600";

		/// <summary>After boarding: take off and climb to about 3.5 over the water, throttle released.</summary>
		public const string TakeOff = "key W; frames 280; key DownArrow; frames 120; release DownArrow; frames 120; release W";

		/// <summary>Level 1 boarded and the plane in the air.</summary>
		public static readonly string Flying = Level(1) + "; " + Board + "; " + TakeOff;

		public string Run(string commands, string proxy = null)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll")) {
				WorkingDirectory = Folder,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
			};
			start.Environment.Remove("http_proxy");
			start.Environment["HTTP_PROXY"] = proxy ?? "";
			using Process game = Process.Start(start);
			game.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			game.StandardInput.Close();
			string output = game.StandardOutput.ReadToEnd();
			game.WaitForExit();
			return output;
		}

		public string Prefs { get { return File.ReadAllText(Path.Combine(Folder, "PlayerPrefs.json")); } }

		/// <summary>The last screen listed in the output.</summary>
		public static string LastScreen(string output)
		{
			return output.Substring(output.LastIndexOf("--- screen"));
		}

		/// <summary>Each position `dump Body` printed, in order.</summary>
		public static float[][] BodyPositions(string output)
		{
			MatchCollection found = Regex.Matches(output, @"Body position \(([-0-9.]+), ([-0-9.]+), ([-0-9.]+)\)");
			float[][] positions = new float[found.Count][];
			for (int i = 0; i < found.Count; i++) {
				positions[i] = new float[3];
				for (int axis = 0; axis < 3; axis++) {
					positions[i][axis] = float.Parse(found[i].Groups[axis + 1].Value, CultureInfo.InvariantCulture);
				}
			}
			return positions;
		}
	}
}
