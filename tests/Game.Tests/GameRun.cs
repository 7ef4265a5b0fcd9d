using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
	/// <summary>Starts the game as the README does, in a folder of its own, feeds it device
	/// commands and returns what it printed.</summary>
	public sealed class GameRun
	{
		public readonly string Folder = Directory.CreateTempSubdirectory("game").FullName;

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

		/// <summary>Commands that start level N with digital controls and wait until the plane
		/// is unlocked.</summary>
		public static string StartLevel(int level)
		{
			return "frames 60; click DigitalButton; frames 5; key F6; frames 2; release F6; frames 2; click " + level + "; frames 25; click BriefButton; frames 100";
		}
	}
}
