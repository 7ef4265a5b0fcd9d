// Stand-in for the game engine's input and for the device and its screen (headless engine
// stand-in): commands on standard input drive keys, the mouse and frames; `screen` and `dump`
// print what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, LeftArrow, RightArrow, Escape, Return, Space,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static bool mouseHeld, mouseBefore;
		public static Vector3 mousePosition = new Vector3(-1000, -1000, 0);
		public static bool multiTouchEnabled;
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseBefore; }

		internal static void EndFrame()
		{
			before = new HashSet<KeyCode>(held);
			mouseBefore = mouseHeld;
		}

		internal static void Key(KeyCode key, bool down)
		{
			if (down) held.Add(key); else held.Remove(key);
		}

		internal static void Mouse(bool down) { mouseHeld = down; }
	}

	/// <summary>The device: reads commands, one a line, and prints what the player sees.</summary>
	public static class Device
	{
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		public static void Run(TextReader input)
		{
			Engine.LoadPendingScene();
			string line;
			while (!Engine.quit && (line = input.ReadLine()) != null) {
				string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0 || w[0].StartsWith("#")) continue;
				string arg = w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : "";
				switch (w[0]) {
					case "frames": Frames(int.Parse(arg)); break;
					case "key": Input.Key(ParseKey(w[1]), true); break;
					case "release": Input.Key(ParseKey(w[1]), false); break;
					case "press":
						Input.Key(ParseKey(w[1]), true);
						Frames(1);
						Input.Key(ParseKey(w[1]), false);
						Frames(1);
						break;
					case "mouse": Input.mousePosition = new Vector3(float.Parse(w[1], inv), float.Parse(w[2], inv), 0); break;
					case "mousedown": Input.Mouse(true); break;
					case "mouseup": Input.Mouse(false); break;
					case "click": Click(arg); break;
					case "screen": PrintScreen(); break;
					case "dump": Dump(arg); break;
					case "quit": return;
					default: Console.WriteLine("unknown command: " + line); break;
				}
			}
		}

		static KeyCode ParseKey(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

		static void Frames(int n)
		{
			for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
		}

		static void Click(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) {
				Console.WriteLine("click: no active object " + name);
				return;
			}
			GUITexture tex = go.GetComponent<GUITexture>();
			if (tex != null) {
				Vector3 p = go.transform.position;
				Input.mousePosition = new Vector3(p.x * Screen.width + tex.pixelInset.x + tex.pixelInset.width / 2, p.y * Screen.height + tex.pixelInset.y + tex.pixelInset.height / 2, 0);
			} else if (go.collider != null && Camera.main != null) {
				Input.mousePosition = Camera.main.WorldToScreenPoint(go.collider.bounds.center);
			}
			Input.Mouse(true);
			Frames(1);
			Input.Mouse(false);
			Frames(1);
			Input.mousePosition = new Vector3(-1000, -1000, 0);
		}

		static void PrintScreen()
		{
			Console.WriteLine("--- screen");
			foreach (Component c in Engine.components) {
				if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
				if (c is GUIText text) Console.WriteLine("text " + c.name + ": " + text.text);
				if (c is GUITexture tex && tex.enabled) Console.WriteLine("texture " + c.name + (tex.texture != null ? " " + tex.texture.width + "x" + tex.texture.height : ""));
			}
			Console.WriteLine("---");
		}

		static void Dump(string name)
		{
			foreach (GameObject go in Engine.objects) {
				if (go.name != name || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				Renderer r = go.renderer;
				Console.WriteLine(name + " position " + t.position + " euler " + t.eulerAngles + " scale " + t.localScale + (r != null && r.material != null ? " material " + r.material.name : "") + (r != null && !r.enabled ? " hidden" : ""));
			}
		}
	}
}
