// Stand-in for the Unity engine (UnityEngine): GameObject with its components and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal Transform _transform;
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _isAsset;
		internal bool _dontDestroy;

		public int layer;
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when a tag is set that is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			SetName(name);
			_isAsset = EngineHost.BuildingAsset;
			_transform = new Transform();
			EngineHost.Attach(this, _transform);
			EngineHost.AddRoot(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (_isAsset || _destroyed || !_activeSelf) return false;
				Transform p = _transform._parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			EngineHost.ActiveChanged(this, was);
		}

		public Component AddComponent(Type type) { return EngineHost.AddComponent(this, type); }

		public T AddComponent<T>() where T : Component { return (T)EngineHost.AddComponent(this, typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in _components)
			{
				if (!c._destroyed && c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy && !go._isAsset) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go._transform._children) Collect(child.gameObject, includeInactive, list);
		}
	}
}
