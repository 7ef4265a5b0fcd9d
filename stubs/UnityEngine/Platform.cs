// Stand-in for the game engine's platform services (headless engine stand-in): time, screen,
// application, debug log, saved preferences, resources and web requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float fixedDeltaTime = 0.025f;
		/// <summary>
		/// Here deltaTime is a settable field fixed at 0.025, not Unity's measured frame time.
		/// </summary>
		public static float deltaTime = 0.025f;
		public static float time;
		public static float timeScale = 1f;
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 320f;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Prints the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void LoadLevel(int index) { Engine.pendingScene = index; }

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Preferences kept in PlayerPrefs.json in the working folder, written on each set.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.json";
		static Dictionary<string, double> values;

		static Dictionary<string, double> Values
		{
			get {
				if (values == null) {
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, double>>(File.ReadAllText(file)) : new Dictionary<string, double>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out double v) ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out double v) ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Values)); }
	}

	public static class Resources
	{
		/// <summary>A handle on a registered prefab builder; Instantiate runs the builder.</summary>
		public class Prefab : Object
		{
			internal Func<GameObject> builder;
		}

		public static Object Load(string path, Type type)
		{
			if (!Engine.prefabs.TryGetValue(path, out Func<GameObject> builder)) return null;
			return new Prefab { name = path, builder = builder };
		}
	}

	/// <summary>A GET through HttpClient, so HTTP_PROXY points it at this machine. A request made in
	/// one frame is waited for at the end of that frame.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<WWW> pending = new List<WWW>();
		readonly Task task;
		public byte[] bytes = new byte[0];
		public string error;
		public bool isDone;

		public WWW(string url)
		{
			task = Fetch(url);
			pending.Add(this);
		}

		async Task Fetch(string url)
		{
			try {
				HttpResponseMessage response = await client.GetAsync(url);
				bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message;
			}
		}

		internal static void WaitForPending()
		{
			foreach (WWW w in pending) {
				w.task.Wait();
				w.isDone = true;
			}
			pending.Clear();
		}

		/// <summary>
		/// Jumps from 0 to 1 when the end-of-frame wait marks the request done; Unity reports
		/// progress in between.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// Reads only the width and height from a PNG header into a blank texture, where Unity
		/// decodes the pixels; anything else gives null.
		/// </summary>
		public Texture2D texture
		{
			get {
				if (bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return null;
				return new Texture2D(BigEndian(16), BigEndian(20));
			}
		}

		int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }

		public void LoadImageIntoTexture(Texture2D tex)
		{
			Texture2D t = texture;
			if (t != null) { tex.width = t.width; tex.height = t.height; }
		}

		public void Dispose() { }
	}
}
