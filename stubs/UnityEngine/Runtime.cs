// Stand-in for UnityEngine's runtime services: Time, PlayerPrefs (kept in a file), Debug, Application,
// Screen, Resources (placeholder sprites the host registers), Input (touches the host gives), GUI and WWW
// (a real HTTP GET through HttpClient, so http_proxy is honoured), and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		// Where the prefs are kept; setting it loads what the file holds.
		internal static string File
		{
			get { return file; }
			set
			{
				file = value;
				values.Clear();
				if (file == null || !System.IO.File.Exists(file)) return;
				foreach (string line in System.IO.File.ReadAllLines(file))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			// A key written with SetString still gives a number here when its text parses as one,
			// unlike Unity, whose PlayerPrefs keep types apart and give the default value for a
			// key stored as another type.
			return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			if (file == null) return;
			var lines = new List<string>();
			foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
			System.IO.File.WriteAllLines(file, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string identifier = "com.examplestudio.heroes";
		/// <summary>
		/// Only prints the address here, unlike Unity, which opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		/// <summary>
		/// The new size applies at once here, unlike Unity, where the change takes effect only
		/// after the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var list = new List<T>();
			if (assets.TryGetValue(path, out Object[] found))
				foreach (Object o in found)
					if (o is T t) list.Add(t);
			return list.ToArray();
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public enum TextAnchor { UpperLeft }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		// The labels drawn in the last OnGUI pass.
		internal static readonly List<string> labels = new List<string>();
		/// <summary>
		/// Only records the text here and draws nothing, unlike Unity, which draws the label.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
	}

	// The download finishes within the frame that waits for it, as simulated time does not wait for the
	// network.
	public class WWW
	{
		readonly Task<string> request;

		public WWW(string url)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			var handler = new HttpClientHandler();
			if (!string.IsNullOrEmpty(proxy)) handler.Proxy = new System.Net.WebProxy(proxy);
			var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) };
			request = Task.Run(async () =>
			{
				try { return await client.GetStringAsync(url); }
				catch (Exception) { return string.Empty; }
			});
		}

		public string text { get { return request.Result; } }
		internal void Finish() { request.Wait(); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
