// Stand-in for the Unity engine (UnityEngine.Events): the event base with its Inspector-wired (persistent) calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	/// <summary>
	/// One Inspector wiring: a method on a target object, with an optional fixed argument. Serialized, so
	/// Instantiate deep-copies it and points the target (and an Object argument) at the clones.
	/// </summary>
	[Serializable]
	internal class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
	}

	/// <summary>
	/// Holds the persistent calls; the runtime listeners live in the typed subclasses. Invoke calls the
	/// persistent calls first, then the runtime listeners, as the engine does.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField]
		private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		/// <summary>The argument type passed by Invoke, or null for an event without one.</summary>
		internal abstract Type DynamicType { get; }

		/// <summary>
		/// Host wiring, as the Inspector would do it: call <paramref name="methodName"/> (public or not, declared
		/// on the target's class or a base class) on <paramref name="target"/> when the event is invoked, with
		/// <paramref name="argument"/> if given, else with the event's own argument if the method takes one.
		/// Throws at once if no such method exists.
		/// </summary>
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			if (ReferenceEquals(target, null)) throw new ArgumentNullException("target");
			PersistentCall call = new PersistentCall { target = target, methodName = methodName, argument = argument };
			object[] args;
			if (FindMethod(call, DynamicType, null, out args) == null)
				throw new ArgumentException("No method " + methodName + " on " + target.GetType().Name + " fits " + GetType().Name + (argument != null ? " with argument " + argument : ""));
			m_PersistentCalls.Add(call);
		}

		/// <summary>Calls every persistent call whose target still lives.</summary>
		internal void InvokePersistent(object dynamicArgument)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				// A destroyed target is skipped, as the engine does.
				if (call.target == null) continue;
				object[] args;
				MethodInfo method = FindMethod(call, DynamicType, dynamicArgument, out args);
				if (method == null) continue;
				try
				{
					method.Invoke(call.target, args);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		/// <summary>
		/// Picks the method for a call: with a fixed argument, a one-parameter method taking it; else with a dynamic
		/// argument type, a one-parameter method taking that type; else (or failing that) a parameterless one.
		/// </summary>
		static MethodInfo FindMethod(PersistentCall call, Type dynamicType, object dynamicArgument, out object[] args)
		{
			Type type = call.target.GetType();
			if (call.argument != null)
			{
				MethodInfo method = Find(type, call.methodName, p => p.Length == 1 && Accepts(p[0].ParameterType, call.argument));
				args = method == null ? null : new object[] { Convert(method.GetParameters()[0].ParameterType, call.argument) };
				return method;
			}
			if (dynamicType != null)
			{
				MethodInfo method = Find(type, call.methodName, p => p.Length == 1 && p[0].ParameterType.IsAssignableFrom(dynamicType));
				if (method != null)
				{
					args = new object[] { dynamicArgument };
					return method;
				}
			}
			args = new object[0];
			return Find(type, call.methodName, p => p.Length == 0);
		}

		/// <summary>The first fitting instance method by that name, from the class down to its bases.</summary>
		static MethodInfo Find(Type type, string name, Func<ParameterInfo[], bool> fits)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && fits(m.GetParameters())) return m;
				}
			}
			return null;
		}

		static bool Accepts(Type parameter, object argument)
		{
			return parameter.IsInstanceOfType(argument) || (parameter.IsPrimitive && argument is IConvertible);
		}

		static object Convert(Type parameter, object argument)
		{
			if (parameter.IsInstanceOfType(argument)) return argument;
			return System.Convert.ChangeType(argument, parameter, CultureInfo.InvariantCulture);
		}
	}
}
