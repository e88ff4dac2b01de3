// Stand-in for Unity's Time, Input, KeyCode, Screen, Debug, PlayerPrefs and Application. Input's
// Set/Press/Release/PressKey/Scroll, PlayerPrefs.path and Screen.SetResolution are the host's side.
// Debug lines and the page calls (ExternalEval, ExternalCall, OpenURL) are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static bool s_down, s_up;
		static float s_scroll;

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? s_scroll : 0; }

		/// <summary>Host side: the pointer in screen pixels, from the bottom left.</summary>
		public static void SetMouse(float x, float y) { mousePosition = new Vector3(x, y, 0); }
		/// <summary>Host side: the left button goes down or up for the next frame.</summary>
		public static void Press() { s_down = true; }
		public static void Release() { s_up = true; }
		/// <summary>Host side: a key goes down for the next frame.</summary>
		public static void PressKey(KeyCode key) { s_keysDown.Add(key); }
		public static void Scroll(float delta) { s_scroll = delta; }

		internal static void EndFrame()
		{
			s_keysDown.Clear();
			s_down = s_up = false;
			s_scroll = 0;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
		/// <summary>Pauses the editor; the player goes on.</summary>
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	/// <summary>Kept in a file of key=value lines, written on each Set as well as on Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> s_values;
		static string s_path = "PlayerPrefs.txt";

		/// <summary>Host side: the file; setting it reads that file's values.</summary>
		public static string path { get { return s_path; } set { s_path = value; s_values = null; } }

		static Dictionary<string, int> Values
		{
			get
			{
				if (s_values == null)
					s_values = File.Exists(s_path)
						? File.ReadAllLines(s_path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				return s_values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { int v; return Values.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void Save() { File.WriteAllLines(s_path, Values.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Application
	{
		/// <summary>The level loads at the end of this frame.</summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void ExternalEval(string script) { Console.WriteLine("ExternalEval: " + script); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("ExternalCall: " + functionName + "(" + string.Join(", ", args.Select(a => a is string ? "'" + a + "'" : a)) + ")");
		}
	}
}
