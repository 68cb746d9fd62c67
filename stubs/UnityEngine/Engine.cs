// Stand-in for the engine's player loop: the scene's objects, the scripts' lifecycle (Awake, OnEnable,
// Start, FixedUpdate, Update, OnGUI, OnDisable), coroutines, Invoke and the end-of-frame Destroy.
// The host (the example, the tests) loads a scene with AddRoot and runs frames with Frame or Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<string> errors = new List<string>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static float fixedTime;
		static int phase;

		class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public int frame, mark;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at, repeat;
		}

		internal static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) MarkDestroyed(go.transform);
			roots.Clear();
			pendingDestroy.Clear();
			errors.Clear();
			startQueue.Clear();
			routines.Clear();
			invokes.Clear();
			fixedTime = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.touches.Clear();
			Physics.overlaps.Clear();
		}

		internal static void AddRoot(GameObject go)
		{
			if (go.transform.parent == null && !roots.Contains(go)) roots.Add(go);
			SetInScene(go.transform);
			Refresh(go);
		}

		static void SetInScene(Transform t)
		{
			t.gameObject.inScene = true;
			foreach (Transform c in t.children) SetInScene(c);
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) Collect(root.transform, list);
			return list;
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.children) Collect(c, list);
		}

		static List<Behaviour> Running()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in AllObjects())
				foreach (Component c in go.components)
					if (c is Behaviour b && b.isOn) list.Add(b);
			return list;
		}

		// Brings the scripts of go and its children in line with what is active and enabled.
		internal static void Refresh(GameObject go)
		{
			if (!go.inScene || go.destroyed) return;
			Transform p = go.transform.parent;
			Walk(go.transform, p == null || p.gameObject.activeInHierarchy);
		}

		static void Walk(Transform t, bool parentActive)
		{
			GameObject go = t.gameObject;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Behaviour b) || c.destroyed) continue;
				if (parentActive && go.active && b is MonoBehaviour m && !m.awoken)
				{
					m.awoken = true;
					Call(m, "Awake");
				}
				bool on = !b.destroyed && b.enabledField && go.activeInHierarchy;
				if (on && !b.isOn)
				{
					b.isOn = true;
					Call(b, "OnEnable");
					if (b is MonoBehaviour s && !s.started && !startQueue.Contains(s)) startQueue.Add(s);
				}
				else if (!on && b.isOn)
				{
					b.isOn = false;
					Call(b, "OnDisable");
				}
				if (b is MonoBehaviour script && !go.activeInHierarchy) StopRoutines(script);
			}
			foreach (Transform c in t.children.ToArray()) Walk(c, parentActive && go.active);
		}

		internal static bool Call(Component target, string method, params object[] args)
		{
			Type type = target.GetType();
			var key = (type, method, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo info))
			{
				for (Type t = type; t != null && info == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length == args.Length) { info = m; break; }
				methods[key] = info;
			}
			if (info == null) return false;
			object result = Guard(() => info.Invoke(target, args));
			if (result is IEnumerator e && target is MonoBehaviour mb) StartRoutine(mb, e);
			return true;
		}

		internal static object Guard(Func<object> call)
		{
			try { return call(); }
			catch (Exception ex)
			{
				while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
				errors.Add(ex.ToString());
				Console.WriteLine("Exception: " + ex);
				return null;
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(e);
			routines.Add(r);
			Step(r);
			return new Coroutine { routine = r };
		}

		static void Step(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator e = r.stack.Peek();
				object more = Guard(() => e.MoveNext());
				if (!(more is bool b)) { routines.Remove(r); return; }
				if (!b) { r.stack.Pop(); continue; }
				if (e.Current is IEnumerator inner) { r.stack.Push(inner); continue; }
				r.wait = e.Current;
				r.frame = Time.frameCount;
				r.mark = phase;
				if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
				return;
			}
			routines.Remove(r);
		}

		static void RunRoutines(bool endOfFrame)
		{
			phase++;
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed) { routines.Remove(r); continue; }
				if (r.mark == phase) continue;
				bool ready;
				if (r.wait is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || r.frame == Time.frameCount) ready = false;
				else if (r.wait is WaitForSeconds) ready = Time.time >= r.until;
				else if (r.wait is WWW www)
				{
					// A WWW wait ends the first time it is checked, unlike Unity, where it lasts
					// until the download is done.
					www.Finish();
					ready = true;
				}
				else ready = true;
				if (ready) Step(r);
			}
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			routines.RemoveAll(r => r.owner == (object)owner);
		}

		internal static void StopRoutine(Coroutine coroutine)
		{
			routines.Remove((Routine)coroutine.routine);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner)
		{
			invokes.RemoveAll(i => i.owner == (object)owner);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.at > Time.time) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.at += i.repeat;
				else invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour m = startQueue[0];
				startQueue.RemoveAt(0);
				if (m.destroyed || m.started || !m.isOn) continue;
				m.started = true;
				Call(m, "Start");
			}
		}

		// One frame of simulated time: Start, FixedUpdate and the physics steps, Update, Invoke,
		// coroutines, OnGUI, end-of-frame coroutines, then the objects destroyed during the frame.
		internal static void Frame()
		{
			Time.frameCount++;
			// Every frame lasts exactly 1/60 s times timeScale, unlike Unity, where deltaTime
			// follows the real time between frames.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				foreach (Behaviour b in Running())
					if (b.isOn && b is MonoBehaviour) Call(b, "FixedUpdate");
				Physics.Step();
			}
			RunStarts();
			// This stub sends no LateUpdate, unlike Unity, which calls it on every enabled script
			// after Update.
			foreach (Behaviour b in Running())
			{
				if (!b.isOn) continue;
				if (b is MonoBehaviour) Call(b, "Update");
				else b.EngineUpdate();
			}
			RunInvokes();
			RunRoutines(false);
			GUI.labels.Clear();
			// OnGUI runs once per frame here, while Unity may call it several times a frame, once
			// per GUI event.
			foreach (Behaviour b in Running())
				if (b.isOn && b is MonoBehaviour) Call(b, "OnGUI");
			RunRoutines(true);
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			Input.touches.Clear();
		}

		internal static void Run(float seconds)
		{
			for (int i = 0; i < Mathf.Round(seconds / FrameTime); i++) Frame();
		}

		internal static void SendToScripts(GameObject go, string method, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Call(c, method, args);
		}

		/// <summary>
		/// This stub sends no OnDestroy message to the destroyed scripts, unlike Unity, which calls
		/// it.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				go.active = false;
				Refresh(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				MarkDestroyed(go.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is Behaviour b && b.isOn)
				{
					b.isOn = false;
					Call(b, "OnDisable");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Forget(c);
			}
		}

		static void MarkDestroyed(Transform t)
		{
			t.gameObject.destroyed = true;
			foreach (Component c in t.gameObject.components)
			{
				c.destroyed = true;
				Forget(c);
			}
			foreach (Transform child in t.children) MarkDestroyed(child);
		}

		static void Forget(Component c)
		{
			if (!(c is MonoBehaviour m)) return;
			StopRoutines(m);
			CancelInvokes(m);
		}
	}
}
