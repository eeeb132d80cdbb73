// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityEvent<T0>.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>An event without an argument: persistent calls, then runtime listeners.</summary>
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		// Runtime listeners are not serialized: a clone starts without them.
		[NonSerialized]
		private List<UnityAction> _calls;

		public UnityEvent()
		{
			_calls = new List<UnityAction>();
		}

		internal override Type DynamicType { get { return null; } }

		public void AddListener(UnityAction call) { _calls.Add(call); }

		public void Invoke()
		{
			InvokePersistent(null);
			foreach (UnityAction call in _calls.ToArray()) call();
		}
	}

	/// <summary>An event with one argument: persistent calls, then runtime listeners.</summary>
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		// Runtime listeners are not serialized: a clone starts without them.
		[NonSerialized]
		private List<UnityAction<T0>> _calls;

		public UnityEvent()
		{
			_calls = new List<UnityAction<T0>>();
		}

		internal override Type DynamicType { get { return typeof(T0); } }

		public void AddListener(UnityAction<T0> call) { _calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
			foreach (UnityAction<T0> call in _calls.ToArray()) call(arg0);
		}
	}
}
