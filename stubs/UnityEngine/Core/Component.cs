// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour with coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject._transform; } }

		internal override string GetName() { return _gameObject != null ? _gameObject.name : ""; }
		internal override void SetName(string value) { if (_gameObject != null) _gameObject.name = value; }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }

		/// <summary>
		/// Called right after AddComponent attaches a new component (not for Instantiate clones, which copy
		/// their serialized fields), as Unity sets editor defaults such as a collider fitted to its sprite.
		/// </summary>
		internal virtual void OnCreated() { }
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				EngineHost.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && _gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		internal bool _enableSent;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

		/// <summary> Calls the named method after the delay; the name is looked up when it runs. </summary>
		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> _stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object _waitFor;
		internal float _resumeTime;
		internal int _lastFrame;
		internal bool _done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool _isDone;

		public bool isDone { get { return _isDone; } }
	}
}
