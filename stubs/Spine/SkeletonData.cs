// Stand-in for the Spine runtime (spine-csharp): skeleton data, animations and their events.
using System.Collections.Generic;

namespace Spine
{
	/// <summary>
	/// What a skeleton is made of: its slots and its named animations. The skeleton art is missing,
	/// so the host fills this placeholder by hand (AddSlot, AddAnimation, Animation.AddEvent). It is an
	/// engine asset here, so clones of a component share it as they would share the skeleton's asset.
	/// </summary>
	public class SkeletonData : UnityEngine.Object
	{
		/// <summary>Length of an animation the data does not name.</summary>
		public const float DefaultDuration = 1f;

		public readonly List<SlotData> Slots = new List<SlotData>();
		public readonly List<Animation> Animations = new List<Animation>();

		/// <summary>Adds a slot, optionally showing an attachment of the given name in the setup pose.</summary>
		public SlotData AddSlot(string name, string attachmentName = null)
		{
			SlotData slot = new SlotData(name, attachmentName);
			Slots.Add(slot);
			return slot;
		}

		/// <summary>Adds (or replaces) a named animation; chain AddEvent on the result for its events.</summary>
		public Animation AddAnimation(string name, float duration)
		{
			Animation animation = new Animation(name, duration);
			Animations.RemoveAll(a => a.Name == name);
			Animations.Add(animation);
			return animation;
		}

		public Animation FindAnimation(string name)
		{
			return Animations.Find(a => a.Name == name);
		}
	}

	public class SlotData
	{
		public string Name { get; private set; }
		/// <summary>Attachment shown in the setup pose, or null.</summary>
		public string AttachmentName { get; set; }

		public SlotData(string name, string attachmentName)
		{
			Name = name;
			AttachmentName = attachmentName;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>A named timeline of the given length with events at set times.</summary>
	public class Animation
	{
		public string Name { get; private set; }
		public float Duration { get; set; }
		/// <summary>Event keys in time order.</summary>
		public readonly List<Event> Events = new List<Event>();

		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		/// <summary>Keys an event of that name at that time (seconds from the start).</summary>
		public Animation AddEvent(float time, string eventName)
		{
			int index = 0;
			while (index < Events.Count && Events[index].Time <= time) index++;
			Events.Insert(index, new Event(time, new EventData(eventName)));
			return this;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class EventData
	{
		public string Name { get; private set; }

		public EventData(string name)
		{
			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>An event key of an animation, raised when playback crosses its time.</summary>
	public class Event
	{
		public EventData Data { get; private set; }
		public float Time { get; private set; }

		public Event(float time, EventData data)
		{
			Time = time;
			Data = data;
		}

		public override string ToString()
		{
			return Data.Name;
		}
	}
}
