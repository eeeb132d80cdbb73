// Stand-in for the Spine runtime (spine-csharp): the skeleton instance and its slots.
using System;
using System.Collections.Generic;

namespace Spine
{
	/// <summary>
	/// One instance of a skeleton: a slot per slot of its data, each showing one attachment or none.
	/// </summary>
	public class Skeleton
	{
		public SkeletonData Data { get; private set; }
		public readonly List<Slot> Slots = new List<Slot>();

		// Attachments are plain data: one per (slot, name), made when first asked for, as a skin would hold them.
		readonly Dictionary<string, Attachment> _attachments = new Dictionary<string, Attachment>();

		public Skeleton(SkeletonData data)
		{
			Data = data;
			foreach (SlotData slotData in data.Slots)
			{
				Slot slot = new Slot(slotData, this);
				if (slotData.AttachmentName != null) slot.Attachment = GetAttachment(slotData.Name, slotData.AttachmentName);
				Slots.Add(slot);
			}
		}

		public Slot FindSlot(string slotName)
		{
			return Slots.Find(s => s.Data.Name == slotName);
		}

		/// <summary>Shows the named attachment in the slot; a null name clears the slot.</summary>
		public void SetAttachment(string slotName, string attachmentName)
		{
			Slot slot = FindSlot(slotName);
			if (slot == null) throw new Exception("Slot not found: " + slotName);
			slot.Attachment = attachmentName == null ? null : GetAttachment(slotName, attachmentName);
		}

		public Attachment GetAttachment(string slotName, string attachmentName)
		{
			string key = slotName + "\n" + attachmentName;
			Attachment attachment;
			if (!_attachments.TryGetValue(key, out attachment))
			{
				attachment = new RegionAttachment(attachmentName);
				_attachments[key] = attachment;
			}
			return attachment;
		}
	}

	public class Slot
	{
		public SlotData Data { get; private set; }
		public Skeleton Skeleton { get; private set; }
		public Attachment Attachment { get; set; }

		public Slot(SlotData data, Skeleton skeleton)
		{
			Data = data;
			Skeleton = skeleton;
		}

		public override string ToString()
		{
			return Data.Name;
		}
	}
}
