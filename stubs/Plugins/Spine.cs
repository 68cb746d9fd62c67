// Stand-in for the Spine runtime: SkeletonAnimation plays animations whose event timelines are given
// as data (blank art stands in for the skeleton files); each frame it advances track 0 and raises
// AnimationState.Event for every event passed, repeating looping animations; the Skeleton keeps the
// name of the skin last set. The attachment and atlas types are named by src/Spine's loader
// interfaces only.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class EventData
	{
		public string Name { get; }
		public EventData(string name) { Name = name; }
	}

	public class Event
	{
		public EventData Data { get; }
		public Event(EventData data) { Data = data; }
	}

	public class TrackEntry
	{
		internal Unity.SkeletonClip clip;
		internal bool loop;
		internal float time;
	}

	public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

	public class AnimationState
	{
		readonly Unity.SkeletonAnimation owner;
		internal TrackEntry current;
		public event TrackEntryEventDelegate Event;

		internal AnimationState(Unity.SkeletonAnimation owner) { this.owner = owner; }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Unity.SkeletonClip clip = owner.clips.Find(c => c.name == animationName) ?? new Unity.SkeletonClip { name = animationName };
			current = new TrackEntry { clip = clip, loop = loop };
			return current;
		}

		internal void Update(float delta)
		{
			TrackEntry entry = current;
			if (entry == null || entry.time >= entry.clip.duration && !entry.loop) return;
			float from = entry.time;
			entry.time += delta;
			foreach (Unity.SkeletonEvent e in entry.clip.events)
			{
				if (current != entry) return;
				if (e.time > from && e.time <= entry.time) Event?.Invoke(entry, new Spine.Event(new EventData(e.name)));
			}
			if (current == entry && entry.loop && entry.clip.duration > 0 && entry.time >= entry.clip.duration) entry.time -= entry.clip.duration;
		}
	}

	public class Skeleton
	{
		internal string skin;
		public void SetSkin(string skinName) { skin = skinName; }
	}

	public class Skin { }
	public class RegionAttachment { }
	public class MeshAttachment { }
	public class BoundingBoxAttachment { }
	public class PathAttachment { }
	public class PointAttachment { }
	public class ClippingAttachment { }
	public class AtlasPage { }
}

namespace Spine.Unity
{
	public class SkeletonEvent
	{
		public string name;
		public float time;
	}

	// One animation of the skeleton: its length and its events.
	public class SkeletonClip
	{
		public string name;
		public float duration;
		public List<SkeletonEvent> events = new List<SkeletonEvent>();
	}

	public class SkeletonAnimation : Behaviour
	{
		public List<SkeletonClip> clips = new List<SkeletonClip>();
		AnimationState animationState;
		Skeleton skeleton;

		public AnimationState state { get { return animationState ?? (animationState = new AnimationState(this)); } }
		public Skeleton Skeleton { get { return skeleton ?? (skeleton = new Skeleton()); } }

		internal override void EngineUpdate() { state.Update(Time.deltaTime); }
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SpineAnimationAttribute : System.Attribute { }
}
