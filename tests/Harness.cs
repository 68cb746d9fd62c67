using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene on prefs of the test's own (never the example's file) and drives it as
// the example does. The sale download goes through http_proxy, which points at this machine: at a
// closed port, or at the test's own server.
public class Game
{
	// The prefs files the tests make, in one folder removed when the run ends.
	static readonly string folder = Directory.CreateTempSubdirectory("heroes-tests").FullName;
	static Game() { AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(folder, true); }
	public static string TempFile() { return Path.Combine(folder, Guid.NewGuid() + ".prefs"); }

	public readonly Scene scene;
	public game_controller g { get { return scene.game; } }

	public Game(Dictionary<string, object> prefs = null, string file = null, string proxy = "http://127.0.0.1:1")
	{
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		PlayerPrefs.File = file ?? TempFile();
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

public static class GameExtensions
{
	// Opens the map, taps play and waits for the first boss.
	public static void Play(this Game game)
	{
		game.Wait(0.5f);
		game.Do("tap map");
		game.Wait(4);
		game.Do("tap play");
		game.Wait(3);
	}

	public static bool Until(this Game game, System.Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += Engine.FrameTime) Engine.Frame();
		return done();
	}

	public static GameObject Spawn(this Game game, int item, Vector3 at)
	{
		GameObject obj = UnityEngine.Object.Instantiate(game.g.item_prefabs[item]);
		obj.transform.SetParent(game.scene.poolItems.transform, false);
		obj.transform.position = at;
		return obj;
	}
}
