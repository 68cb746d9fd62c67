// Stand-in for UnityEngine.MonoBehaviour and the coroutine yield types: scripts start coroutines and
// Invoke calls, which the engine stand-in (Engine.cs) runs on simulated time.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Refused() ? null : Engine.StartRoutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			if (Refused()) return null;
			Engine.Call(this, methodName);
			return new Coroutine();
		}

		// As the engine does, a coroutine is not started on an inactive object: an error is logged.
		bool Refused()
		{
			if (gameObject.activeInHierarchy) return false;
			string error = "Coroutine couldn't be started because the game object '" + name + "' is inactive!";
			Engine.errors.Add(error);
			System.Console.WriteLine("Error: " + error);
			return true;
		}

		public void StopCoroutine(Coroutine routine) { Engine.StopRoutine(routine); }
		public void StopAllCoroutines() { Engine.StopRoutines(this); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvokes(this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine { internal object routine; }

	public sealed class WaitForEndOfFrame { }

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
