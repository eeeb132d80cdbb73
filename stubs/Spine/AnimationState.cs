// Stand-in for the Spine runtime (spine-csharp): animation state, tracks and their events.
using System.Collections.Generic;

namespace Spine
{
	public delegate void TrackEntryDelegate(TrackEntry trackEntry);
	public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

	/// <summary>
	/// Plays animations on numbered tracks. Update(delta) moves every track on; an event key whose time
	/// is crossed raises Event, a non-looping entry that reaches its end raises Complete once and holds its
	/// last frame, a looping entry raises Complete at the end of every loop. Listeners on the entry are
	/// called before those on the state. A listener may set a new animation; the replaced entry then
	/// raises nothing more.
	/// </summary>
	public class AnimationState
	{
		readonly List<TrackEntry> _tracks = new List<TrackEntry>();

		public SkeletonData Data { get; set; }

		public event TrackEntryEventDelegate Event;
		public event TrackEntryDelegate Complete;

		public AnimationState(SkeletonData data)
		{
			Data = data;
		}

		/// <summary>Plays the named animation from its start on the track, replacing what was there.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = Data == null ? null : Data.FindAnimation(animationName);
			if (animation == null) animation = new Animation(animationName, SkeletonData.DefaultDuration);
			TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		/// <summary>
		/// Mixes the track out to the setup pose. There is no pose to mix here, so the track is cleared at
		/// once; the entry returned (the empty animation) is not played.
		/// </summary>
		public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
		{
			SetCurrent(trackIndex, null);
			return new TrackEntry(trackIndex, new Animation("<empty>", 0), false);
		}

		/// <summary>The entry playing on the track, or null.</summary>
		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
		}

		public void Update(float delta)
		{
			// Entries set by listeners during this update start moving on the next one.
			TrackEntry[] current = _tracks.ToArray();
			for (int i = 0; i < current.Length; i++)
			{
				if (current[i] != null && _tracks[i] == current[i]) Advance(i, current[i], delta);
			}
		}

		void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (_tracks.Count <= trackIndex) _tracks.Add(null);
			_tracks[trackIndex] = entry;
		}

		void Advance(int index, TrackEntry entry, float delta)
		{
			// A fresh entry also raises the events keyed at time 0.
			float from = entry._fresh ? -1f : entry.TrackTime;
			entry._fresh = false;
			entry.TrackTime += delta;
			float to = entry.TrackTime;
			float duration = entry.Animation.Duration;

			if (!entry.Loop || duration <= 0)
			{
				foreach (Event e in entry.Animation.Events.ToArray())
				{
					if (e.Time > from && e.Time <= to && e.Time <= duration)
					{
						if (!RaiseEvent(index, entry, e)) return;
					}
				}
				if (!entry._completed && to >= duration)
				{
					entry._completed = true;
					RaiseComplete(index, entry);
				}
				return;
			}

			int firstLoop = from < 0 ? 0 : (int)(from / duration);
			int lastLoop = (int)(to / duration);
			for (int loop = firstLoop; loop <= lastLoop; loop++)
			{
				float start = loop * duration;
				foreach (Event e in entry.Animation.Events.ToArray())
				{
					float time = start + e.Time;
					if (time > from && time <= to)
					{
						if (!RaiseEvent(index, entry, e)) return;
					}
				}
				float end = start + duration;
				if (end > from && end <= to)
				{
					if (!RaiseComplete(index, entry)) return;
				}
			}
		}

		// Both return whether the entry is still the track's current one.
		bool RaiseEvent(int index, TrackEntry entry, Event e)
		{
			entry.OnEvent(e);
			if (Event != null) Event(entry, e);
			return _tracks[index] == entry;
		}

		bool RaiseComplete(int index, TrackEntry entry)
		{
			entry.OnComplete();
			if (Complete != null) Complete(entry);
			return _tracks[index] == entry;
		}
	}

	/// <summary>One animation playing on a track.</summary>
	public class TrackEntry
	{
		internal bool _fresh = true;
		internal bool _completed;

		public int TrackIndex { get; private set; }
		public Animation Animation { get; private set; }
		public bool Loop { get; set; }
		/// <summary>Seconds played since the entry started; keeps growing while a finished entry holds.</summary>
		public float TrackTime { get; set; }

		public event TrackEntryEventDelegate Event;
		public event TrackEntryDelegate Complete;

		internal TrackEntry(int trackIndex, Animation animation, bool loop)
		{
			TrackIndex = trackIndex;
			Animation = animation;
			Loop = loop;
		}

		internal void OnEvent(Event e)
		{
			if (Event != null) Event(this, e);
		}

		internal void OnComplete()
		{
			if (Complete != null) Complete(this);
		}

		public override string ToString()
		{
			return Animation.Name;
		}
	}
}
