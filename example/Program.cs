// The start: plays the Unity player's part (project settings, scene 0, the frame loop, the mouse and
// keys) and the web page's part (the page calls are printed) for the game's scripts, one command a
// line from standard input. See README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
	public const float FrameTime = 0.02f;

	/// <summary>Project settings (numbers written the invariant way), then scene 0 as level 0.</summary>
	public static void Start(string prefsPath = "PlayerPrefs.txt", int? seed = null)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.path = prefsPath;
		if (seed.HasValue)
			UnityEngine.Random.seed = seed.Value;
		Screen.SetResolution(960, 600, false);
		Input.SetMouse(Screen.width / 2, Screen.height / 2);
		LayerMask.layers[Scene0.TerrainLayer] = "Terrain";
		LayerMask.layers[Scene0.HeavyLayer] = "CollisionHeavy";
		LayerMask.layers[Scene0.GuiLayer] = "GUI";
		Engine.levelLoader = level => Scene0.Build();
		Engine.LoadLevel(0);
	}

	public static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
			Engine.Frame(FrameTime);
	}

	/// <summary>Runs one command line; input commands take effect in one frame.</summary>
	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		Console.WriteLine("> " + line.Trim());
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0]) {
		case "wait": Wait(Number(words[1])); return;
		case "mouse": Input.SetMouse(Number(words[1]), Number(words[2])); break;
		case "press": Input.Press(); break;
		case "release": Input.Release(); break;
		case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
		case "scroll": Input.Scroll(Number(words[1])); break;
		case "gui": GUILayout.Click(rest); break;
		case "screen": Show(); return;
		case "send": Send(words); return;
		default: Console.WriteLine("unknown command: " + words[0]); return;
		}
		Engine.Frame(FrameTime);
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>SendMessage to the named object, as a button's message or the page's callback reaches it.</summary>
	static void Send(string[] words)
	{
		GameObject target = GameObject.Find(words[1]);
		if (target == null) {
			Console.WriteLine("no active object " + words[1]);
			return;
		}
		object arg = null;
		float number;
		bool flag;
		if (words.Length > 3) {
			string text = string.Join(" ", words.Skip(3));
			arg = float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number
				: bool.TryParse(text, out flag) ? flag : (object)text;
		}
		target.SendMessage(words[2], arg);
	}

	/// <summary>
	/// What the renderer would show: the fade, the scene's colours, then each active object with its
	/// position, rotation, scale, renderer and label.
	/// </summary>
	static void Show()
	{
		GameObject fade = GameObject.Find("iTween Camera Fade");
		Camera main = Camera.main;
		Light light = (Light)UnityEngine.Object.FindObjectOfType(typeof(Light));
		Console.WriteLine("fade " + (fade != null ? fade.renderer.material.color.a : 0).ToString("0.00", CultureInfo.InvariantCulture)
			+ " fog " + RenderSettings.fogColor + " " + RenderSettings.fogEndDistance.ToString("0.#", CultureInfo.InvariantCulture)
			+ " ambient " + RenderSettings.ambientLight + " background " + (main != null ? main.backgroundColor : Color.black)
			+ " light " + (light != null ? light.color : Color.black) + " quality " + QualitySettings.GetQualityLevel());
		foreach (Transform t in UnityEngine.Object.FindSceneObjectsOfType(typeof(Transform))) {
			UILabel label = t.GetComponent<UILabel>();
			Renderer shown = t.renderer;
			Console.WriteLine("  " + t.name + " " + t.position + " rot " + t.eulerAngles + " scale " + t.localScale.ToString("F2")
				+ (shown != null ? " renderer " + (shown.enabled ? "on " : "off ") + shown.material.color + " ["
					+ string.Join(" ", shown.material.shaderKeywords) + "] queue " + shown.material.renderQueue : "")
				+ (label != null ? " \"" + label.text + "\"" : ""));
		}
		foreach (string drawn in GUILayout.drawn)
			Console.WriteLine("  gui " + drawn.Replace("\n", " "));
	}

	static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			Command(line);
	}
}
