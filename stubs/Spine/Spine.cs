// Stand-in for the Spine runtime (spine-csharp and spine-unity's SkeletonRenderer, SkeletonAnimation and
// BoneFollower). It draws nothing, but its timing is real: a placeholder SkeletonData lists animations
// with durations and event times, skins, slots and bones, and an AnimationState plays, queues, loops and
// ends them on the game's clock, firing the Event and End callbacks the game listens to.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Event
	{
		public Event(string name, float time) { Name = name; Time = time; }
		public string Name { get; private set; }
		public float Time { get; private set; }
	}

	public class Animation
	{
		public Animation(string name, float duration, params float[] eventTimes)
		{
			Name = name;
			Duration = duration;
			EventTimes = eventTimes;
		}

		public string Name { get; private set; }
		public float Duration { get; private set; }
		public float[] EventTimes { get; private set; }
	}

	public class Bone
	{
		public Bone(string name, float x, float y) { Name = name; X = x; Y = y; }
		public string Name { get; private set; }
		public float X { get; private set; }
		public float Y { get; private set; }
	}

	public class SkeletonData
	{
		public readonly List<Animation> animations = new List<Animation>();
		public readonly List<string> skins = new List<string>();
		public readonly List<string> slots = new List<string>();
		public readonly List<Bone> bones = new List<Bone>();

		public Animation FindAnimation(string animationName)
		{
			return animations.Find(a => a.Name == animationName);
		}
	}

	public class Skeleton
	{
		public Skeleton(SkeletonData data) { Data = data; }

		public SkeletonData Data { get; private set; }

		// spine-csharp keeps the colour in fields (the game writes skeleton.a) behind the R, G, B, A properties.
		public float r = 1f, g = 1f, b = 1f, a = 1f;
		public float R { get { return r; } set { r = value; } }
		public float G { get { return g; } set { g = value; } }
		public float B { get { return b; } set { b = value; } }
		public float A { get { return a; } set { a = value; } }
		public bool FlipX { get; set; }

		public void SetSkin(string skinName)
		{
			// The skin is checked by name only and is never applied, unlike spine-csharp, which
			// also puts the skin's attachments on the skeleton.
			if (!Data.skins.Contains(skinName)) throw new ArgumentException("Skin not found: " + skinName);
		}

		public void SetAttachment(string slotName, string attachmentName)
		{
			// Only the slot is checked: the attachment name is ignored and no slot changes,
			// whereas spine-csharp sets that attachment and throws when it cannot find it.
			if (!Data.slots.Contains(slotName)) throw new ArgumentException("Slot not found: " + slotName);
		}

		public Bone FindBone(string boneName)
		{
			return Data.bones.Find(bone => bone.Name == boneName);
		}
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal bool ended;
		internal int firedEvents;

		internal TrackEntry(Animation animation, bool loop, float delay)
		{
			Animation = animation;
			Loop = loop;
			Delay = delay;
			endTime = animation.Duration;
		}

		public Animation Animation { get; private set; }
		public bool Loop { get; private set; }
		public float Delay { get; private set; }
		public float Time { get; internal set; }

		// spine-csharp's field name, which the game reads: the animation's duration.
		public float endTime;

		public event AnimationState.StartEndDelegate End;
		public event AnimationState.EventDelegate Event;

		internal void OnEnd(AnimationState state, int trackIndex) { if (End != null) End(state, trackIndex); }
		internal void OnEvent(AnimationState state, int trackIndex, Event e) { if (Event != null) Event(state, trackIndex, e); }
	}

	public class AnimationStateData
	{
		public AnimationStateData(SkeletonData skeletonData) { this.skeletonData = skeletonData; }

		// spine-csharp's field name, which the game reads.
		public SkeletonData skeletonData;
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

		readonly List<TrackEntry> m_tracks = new List<TrackEntry>();

		public AnimationState(AnimationStateData data) { Data = data; }

		public AnimationStateData Data { get; private set; }

		public event StartEndDelegate End;
		public event EventDelegate Event;

		Animation Find(string animationName)
		{
			Animation animation = Data.skeletonData.FindAnimation(animationName);
			if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
			return animation;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < m_tracks.Count ? m_tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(Find(animationName), loop, 0f);
			while (m_tracks.Count <= trackIndex) m_tracks.Add(null);
			m_tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>Queues after the last entry of the track; it starts when that one reaches its end, then waits delay.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) return SetAnimation(trackIndex, animationName, loop);
			while (last.next != null) last = last.next;
			last.next = new TrackEntry(Find(animationName), loop, delay);
			return last.next;
		}

		/// <summary>
		/// Drops every track without firing End, unlike spine-csharp, whose ClearTracks ends each
		/// current entry first.
		/// </summary>
		public void ClearTracks() { m_tracks.Clear(); }

		public void Update(float delta)
		{
			for (int i = 0; i < m_tracks.Count; i++)
			{
				TrackEntry entry = m_tracks[i];
				if (entry == null) continue;
				entry.Time += delta;
				float duration = entry.Animation.Duration;
				float[] events = entry.Animation.EventTimes;
				while (events.Length > 0)
				{
					int cycle = entry.firedEvents / events.Length;
					if (!entry.Loop && cycle > 0) break;
					float at = cycle * duration + events[entry.firedEvents % events.Length];
					if (at > entry.Time) break;
					Event e = new Event(entry.Animation.Name, events[entry.firedEvents % events.Length]);
					entry.firedEvents++;
					entry.OnEvent(this, i, e);
					if (Event != null) Event(this, i, e);
					if (duration <= 0f) break;
				}
				bool done = entry.Loop ? entry.next != null && entry.Time >= Math.Max(duration, 1e-4f) : entry.Time >= duration;
				if (done && !entry.ended)
				{
					entry.ended = true;
					entry.OnEnd(this, i);
					if (End != null) End(this, i);
				}
				if (done && entry.next != null && GetCurrent(i) == entry && entry.Time >= duration + entry.next.Delay)
				{
					TrackEntry next = entry.next;
					next.Time = entry.Time - duration - next.Delay;
					m_tracks[i] = next;
				}
			}
		}
	}
}

/// <summary>Stand-in for spine-unity's skeleton data asset: holds the placeholder SkeletonData.</summary>
public class SkeletonDataAsset : UnityEngine.Object
{
	public Spine.SkeletonData skeletonData;
}

/// <summary>Stand-in for spine-unity's SkeletonRenderer: builds the skeleton; draws nothing.</summary>
public class SkeletonRenderer : UnityEngine.MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Spine.Skeleton skeleton;

	public virtual void Reset()
	{
		skeleton = skeletonDataAsset == null ? null : new Spine.Skeleton(skeletonDataAsset.skeletonData);
	}

	public virtual void Awake()
	{
		if (skeleton == null) Reset();
	}
}

/// <summary>Stand-in for spine-unity's SkeletonAnimation: advances its AnimationState by the game's deltaTime.</summary>
public class SkeletonAnimation : SkeletonRenderer
{
	public Spine.AnimationState state;

	public override void Reset()
	{
		base.Reset();
		state = skeleton == null ? null : new Spine.AnimationState(new Spine.AnimationStateData(skeleton.Data));
	}

	public virtual void Update()
	{
		if (state != null) state.Update(UnityEngine.Time.deltaTime);
	}
}

/// <summary>Stand-in for spine-unity's BoneFollower: keeps this object on the named bone of the skeleton.</summary>
public class BoneFollower : UnityEngine.MonoBehaviour
{
	public SkeletonRenderer skeletonRenderer;
	public string boneName;
	/// <summary>
	/// Never read here, so the object is not turned with the bone, unlike spine-unity's
	/// BoneFollower, which copies the bone's rotation when this is set.
	/// </summary>
	public bool followBoneRotation;
	public bool followZPosition;

	void LateUpdate()
	{
		if (skeletonRenderer == null || skeletonRenderer.skeleton == null) return;
		Spine.Bone bone = skeletonRenderer.skeleton.FindBone(boneName);
		if (bone == null) return;
		UnityEngine.Transform root = skeletonRenderer.transform;
		UnityEngine.Vector3 scale = root.lossyScale;
		float x = skeletonRenderer.skeleton.FlipX ? -bone.X : bone.X;
		UnityEngine.Vector3 position = root.position + new UnityEngine.Vector3(x * scale.x, bone.Y * scale.y, 0f);
		if (!followZPosition) position.z = transform.position.z;
		transform.position = position;
	}
}
