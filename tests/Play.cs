using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game for a test: the statics of the game and the stand-ins as a new run has
/// them, its own PlayerPrefs file, a fixed seed, scene 0 loaded, and the printed lines captured.
/// </summary>
public sealed class Play : IDisposable
{
	static readonly List<(FieldInfo field, object value)> s_fresh = new[] { typeof(GameManager), typeof(Engine), typeof(iTween), typeof(Player) }
		.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToList();

	readonly StringWriter m_output = new StringWriter();
	readonly TextWriter m_console = Console.Out;
	public readonly string prefs = Path.GetTempFileName();

	public Play(string keepPrefs = null)
	{
		foreach ((FieldInfo field, object value) in s_fresh)
			field.SetValue(null, value);
		if (keepPrefs != null)
			File.Copy(keepPrefs, prefs, true);
		else
			File.Delete(prefs);
		Console.SetOut(m_output);
		Player.Start(prefs, 1);
	}

	/// <summary>What was printed since the last call.</summary>
	public string Output()
	{
		string text = m_output.ToString();
		m_output.GetStringBuilder().Clear();
		Assert.DoesNotContain("Exception", text);
		return text;
	}

	public void Run(params string[] commands)
	{
		foreach (string command in commands)
			Player.Command(command);
	}

	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>Through the intro and Play, into the game.</summary>
	public void StartPlaying() { Run("wait 10", "send -Titles Play", "wait 1.2"); }

	/// <summary>Press at a screen point, drag a little to aim, release.</summary>
	public void Drop(int x, int y) { Run($"mouse {x} {y}", "press", $"mouse {x + 20} {y}", "release"); }

	public void Dispose()
	{
		Console.SetOut(m_console);
		File.Delete(prefs);
	}
}
