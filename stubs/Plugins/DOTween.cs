// Stand-in for DOTween's DOTweenAnimation component: a tween of a set duration that turns, moves or
// scales its target by a relative amount, with an id and an onComplete event. A completed tween plays
// again only after DORewind (or RecreateTween).
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
	public enum TweenKind { None, LocalRotate, LocalMove, Scale }

	public class DOTweenAnimation : Behaviour
	{
		public float duration = 1;
		public string id = "";
		public Transform target;
		public TweenKind kind;
		public Vector3 amount;
		public UnityEvent onComplete = new UnityEvent();
		bool playing, begun, completed;
		float elapsed;
		Vector3 from;

		Transform Target { get { return target != null ? target : transform; } }

		Vector3 Value
		{
			get { return kind == TweenKind.LocalRotate ? Target.localEulerAngles : kind == TweenKind.LocalMove ? Target.localPosition : Target.localScale; }
			set
			{
				if (kind == TweenKind.LocalRotate) Target.localEulerAngles = value;
				else if (kind == TweenKind.LocalMove) Target.localPosition = value;
				else if (kind == TweenKind.Scale) Target.localScale = value;
			}
		}

		public void DOPlay()
		{
			if (playing || completed) return;
			if (!begun)
			{
				begun = true;
				elapsed = 0;
				from = Value;
			}
			playing = true;
		}

		public void DOPause() { playing = false; }

		public void DORewind()
		{
			if (begun && kind != TweenKind.None) Value = from;
			RecreateTween();
		}

		// DOTween Pro's RecreateTween: the tween is made anew, from the target's value when it next plays.
		public void RecreateTween()
		{
			playing = begun = completed = false;
			elapsed = 0;
		}

		public void DOPlayById(string id)
		{
			foreach (DOTweenAnimation tween in gameObject.GetComponents<DOTweenAnimation>())
				if (tween.id == id) tween.DOPlay();
		}

		internal override void EngineUpdate()
		{
			if (!playing) return;
			elapsed += Time.deltaTime;
			float p = duration > 0 ? Mathf.Clamp(elapsed / duration, 0, 1) : 1;
			if (kind != TweenKind.None) Value = from + amount * p;
			if (p < 1) return;
			playing = false;
			completed = true;
			onComplete.Invoke();
		}
	}
}
