// The console host: plays the engine's part for the game's scripts. It builds the scene, runs the frame
// loop on simulated time and takes commands from standard input until its end, then saves PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the one Scene for the whole run. Main builds it and feeds it input lines, and Run applies
/// each line. Every command that changes the game is followed by a frame, so the scripts react
/// before the next line is read.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// The default culture becomes invariant, so float.Parse in touch and wait and the "0.00"
		// formats in Show use a dot on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		// Only the first argument is looked at. For example, "1280x720" splits into "1280" and
		// "720" and sets a full-screen resolution of that size.
		if (args.Length > 0 && args[0].Contains('x'))
		{
			string[] size = args[0].Split('x');
			Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
		}
		// Chosen before the engine is reset or the scene built, so no script runs before the prefs
		// file is set. Without the variable, game.prefs in the working directory is used.
		PlayerPrefs.File = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "game.prefs";
		Engine.Reset();
		Scene scene = Scene.Build();
		// The scene gets one frame before the first command is applied.
		Engine.Frame();
		string line;
		// Input is read until it ends. Blank lines are skipped without an echo, and every other
		// line is echoed with "> " so the output reads as a transcript of commands and their
		// results.
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			Run(scene, line.Trim());
		}
		// Prefs are written once, after the input ends.
		PlayerPrefs.Save();
	}

	public static void Run(Scene scene, string line)
	{
		// The line splits into at most three words, so "type cheatLevel 12 34" keeps "12 34" whole
		// as the text.
		string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			// A tap passes three checks in turn: the name is registered, the object is active in
			// the hierarchy, and no non-interactable CanvasGroup sits on it or above it. Only then
			// does the action run, inside Engine.Guard. A frame follows even when the tap is
			// refused.
			case "tap":
				if (!scene.buttons.TryGetValue(words[1], out var button)) Console.WriteLine("no button " + words[1]);
				else if (!button.button.activeInHierarchy) Console.WriteLine(words[1] + " is hidden: the tap is refused");
				else if (!Interactable(button.button.transform)) Console.WriteLine(words[1] + " is not interactable: the tap is refused");
				else Engine.Guard(() => { button.action(); return null; });
				Engine.Frame();
				break;
			case "type":
				// A missing text clears the field. No frame runs, so the new text waits for the
				// next tap.
				if (scene.inputs.TryGetValue(words[1], out Text field)) field.text = words.Length > 2 ? words[2] : "";
				else Console.WriteLine("no input field " + words[1]);
				break;
			case "touch":
				// The touch is queued as a Began touch at the given screen coordinates, and the
				// frame that follows lets the scripts see it.
				Input.touches.Add(new Touch { position = new Vector2(float.Parse(words[1]), float.Parse(words[2])), phase = TouchPhase.Began });
				Engine.Frame();
				break;
			case "wait":
				// Advances simulated time by the given seconds, for example "wait 1.5".
				Engine.Run(float.Parse(words[1]));
				break;
			case "pause":
			case "resume":
				// Like the engine when the app loses or regains focus, this sends
				// OnApplicationPause to the scripts on every active object: true for pause, false
				// for resume.
				foreach (GameObject go in Engine.AllObjects().Where(o => o.activeInHierarchy))
					Engine.SendToScripts(go, "OnApplicationPause", words[0] == "pause");
				Engine.Frame();
				break;
			case "show":
				foreach (string shown in Show()) Console.WriteLine(shown);
				break;
			default:
				Console.WriteLine("commands: tap NAME, type NAME TEXT, touch X Y, wait SECONDS, pause, resume, show");
				break;
		}
	}

	// A button under a CanvasGroup that is not interactable (its own or a parent's) takes no tap.
	static bool Interactable(Transform t)
	{
		// Walks from the tapped object up to its root. The first CanvasGroup found with
		// interactable off refuses the tap.
		for (; t != null; t = t.parent)
			if (t.GetComponent<CanvasGroup>() is CanvasGroup group && !group.interactable) return false;
		return true;
	}

	/// <summary>
	/// Names are joined by slashes from the root down, for example "Canvas/Pa_main/Home/map".
	/// </summary>
	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	// What the screen shows: each active object that shows text, a picture, a model's skin, a bar, a
	// sound, a position, a scale or a map's scroll, by path.
	public static List<string> Show()
	{
		var lines = new List<string>();
		foreach (GameObject go in Engine.AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			var parts = new List<string>();
			Text text = go.GetComponent<Text>();
			// Empty texts are left out, and non-empty ones are printed in quotes.
			if (text != null && text.text != "") parts.Add("\"" + text.text + "\"");
			TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
			if (tmp != null && tmp.text != "") parts.Add("\"" + tmp.text + "\"");
			Image image = go.GetComponent<Image>();
			if (image != null && image.sprite != null) parts.Add("[" + image.sprite.name + "]");
			Spine.Unity.SkeletonAnimation model = go.GetComponent<Spine.Unity.SkeletonAnimation>();
			if (model != null && model.Skeleton.skin != null) parts.Add("skin " + model.Skeleton.skin);
			// A fill is printed only below 1, so full bars stay quiet. A bar at half reads "fill
			// 0.50".
			if (image != null && image.fillAmount < 1) parts.Add("fill " + image.fillAmount.ToString("0.00"));
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null) parts.Add("[" + sprite.sprite.name + "] alpha " + sprite.color.a.ToString("0.00"));
			// Scale is printed for every object with a sprite, and for any child whose x scale is
			// not 1. A root such as Canvas, at 0.01, has no parent and is not printed.
			if (sprite != null && sprite.sprite != null || go.transform.parent != null && go.transform.localScale.x != 1) parts.Add("scale " + go.transform.localScale.x.ToString("0.00"));
			map_controller map = go.GetComponent<map_controller>();
			if (map != null) parts.Add("scroll at " + map.scroll.transform.localPosition.y.ToString("0"));
			AudioSource audio = go.GetComponent<AudioSource>();
			if (audio != null && audio.isPlaying) parts.Add("playing");
			// Objects with a 2D collider report their world position, except the four borders
			// tagged "border".
			if (go.GetComponent<Collider2D>() != null && go.tag != "border") parts.Add("at " + go.transform.position);
			// An object with nothing to report gets no line.
			if (parts.Count > 0) lines.Add(Path(go.transform) + ": " + string.Join(" ", parts));
		}
		// GUI labels come last, after all objects.
		foreach (string label in GUI.labels) lines.Add("GUI: " + label);
		return lines;
	}
}
