// Stand-in for the engine's media and UI components: Sprite, Texture2D, SpriteRenderer, TrailRenderer,
// CanvasGroup, AudioSource (isPlaying), Camera (orthographic, ScreenPointToRay) and Animator (clip events
// given as data, sent to the object's scripts while it is enabled); UnityEngine.UI's Image and Text;
// UnityEngine.Events' UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = "picture " + texture.width + "x" + texture.height };
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class TrailRenderer : Component
	{
		public void Clear() { }
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true;
	}

	// A clip of a set length; a looping one plays until it is stopped.
	public class AudioSource : Behaviour
	{
		public bool loop;
		public float length = 1;
		float left;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			left = length;
		}

		public void Stop() { isPlaying = false; }

		internal override void EngineUpdate()
		{
			if (isPlaying && !loop && (left -= Time.deltaTime) <= 0) isPlaying = false;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5.4f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isOn) return c;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
			var local = new Vector3((position.x / Screen.width - 0.5f) * 2 * halfWidth, (position.y / Screen.height - 0.5f) * 2 * halfHeight, 0);
			return new Ray(transform.position + local, new Vector3(0, 0, 1));
		}
	}

	// One clip of the object's default state: its length and the events on it.
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public bool withInt;
	}

	public class Animator : Behaviour
	{
		public float length = 1;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		float clock;

		void OnEnable() { clock = 0; }

		internal override void EngineUpdate()
		{
			if (clock > length) return;
			float from = clock;
			clock += Time.deltaTime;
			foreach (AnimationEvent e in events.ToArray())
			{
				if (!isOn) return;
				if (e.time > from && e.time <= clock || from == 0 && e.time == 0)
				{
					if (e.withInt) Engine.SendToScripts(gameObject, e.functionName, e.intParameter);
					else Engine.SendToScripts(gameObject, e.functionName);
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public void SetNativeSize() { }
	}

	public class Text : Component
	{
		public string text = "";
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.SceneManagement
{
	// The scripts name this namespace in a using; nothing in it is called.
	public static class SceneManager { }
}
