using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene on prefs of the test's own (never the example's file) and drives it as
// the example does.
public class Game
{
	public readonly Scene scene;
	public game_controller g { get { return scene.game; } }

	public Game(Dictionary<string, object> prefs = null, string file = null)
	{
		PlayerPrefs.File = file ?? Path.GetTempFileName();
		if (file == null) PlayerPrefs.DeleteAll();
		foreach (var pair in prefs ?? new Dictionary<string, object>())
			if (pair.Value is int i) PlayerPrefs.SetInt(pair.Key, i); else PlayerPrefs.SetString(pair.Key, (string)pair.Value);
		UnityEngine.Random.source = new System.Random(7);
		Engine.Reset();
		scene = Scene.Build();
		Engine.Frame();
	}

	public void Do(string command) { Program.Run(scene, command); }
	public void Wait(float seconds) { Engine.Run(seconds); }
	public GameObject Button(string name) { return scene.buttons[name].button; }

	public string Screen() { return string.Join("\n", Program.Show()); }

	public static string Output(Action act)
	{
		TextWriter before = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { act(); }
		finally { Console.SetOut(before); }
		return writer.ToString();
	}

	public void NoErrors() { Assert.Empty(Engine.errors); }
}
