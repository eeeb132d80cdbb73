// Stand-in for Spine's Unity components (spine-unity): the Inspector attribute that picks an event name.
using System;

namespace Spine.Unity
{
	/// <summary>Marks a string (or string array) field as holding Spine event names.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SpineEvent : Attribute
	{
	}
}
