// Stand-in for the Unity engine (UnityEngine): Object, its Unity-null semantics, Destroy and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		readonly int _id = ++_nextId;
		string _name = "";
		internal bool _destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }

		internal virtual string GetName() { return _name; }
		internal virtual void SetName(string value) { _name = value; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return _id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary> Removed at the end of the frame, as Unity does. </summary>
		public static void Destroy(Object obj) { EngineHost.ScheduleDestroy(obj); }

		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

		/// <summary>
		/// The flag is ignored and assets are destroyed too; Unity refuses to destroy an asset
		/// unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineHost.DestroyNow(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Serialization.Instantiate(original, null); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject._dontDestroy = true;
		}

		/// <summary>
		/// Only components are scanned, so typeof(GameObject) finds nothing here or in
		/// FindObjectsOfType; Unity returns active GameObjects.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in EngineHost.AllComponents())
			{
				if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
			}
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (Component c in EngineHost.AllComponents())
			{
				if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) list.Add(c);
			}
			return list.ToArray();
		}

		/// <summary> Lets a stand-in release what it holds when destroyed (textures, registries). </summary>
		internal virtual void OnDestroyedByEngine() { }
	}
}
