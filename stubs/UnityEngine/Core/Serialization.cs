// Stand-in for the Unity engine (UnityEngine): the serializer's part — default-filled fields and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// A serialized field is an instance field that is public or [SerializeField], not [NonSerialized], of a
	/// type Unity serializes. As Unity's deserializer does, a new component gets "" for null strings, empty
	/// arrays and lists, and new instances of null [Serializable] classes (so every UnityEvent exists), and a
	/// clone receives copies of the original's serialized fields only.
	/// </summary>
	internal static class Serialization
	{
		/// <summary>
		/// Unity's serializer allows nesting to a depth of 10; here a serializable class nested
		/// past this limit is left null when filled or copied.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list;
			if (_fields.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (IsSerializable(f.FieldType)) list.Add(f);
				}
			}
			_fields[type] = list;
			return list;
		}

		static bool IsSerializable(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			// Any struct and any field typed object counts as serialized here, while Unity
			// serializes only its own value types and structs marked [Serializable], and never
			// fields typed object.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(object) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			Type element = ElementType(t);
			if (element != null) return ElementType(element) == null && IsSerializable(element);
			return IsSerializableClass(t);
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t);
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		static object Create(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(t, true);
			}
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static void FillDefaults(object obj, int depth)
		{
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				if (f.GetValue(obj) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(obj, "");
				else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
				else if (ElementType(t) != null) f.SetValue(obj, Activator.CreateInstance(t));
				else if (IsSerializableClass(t) && depth < MaxDepth)
				{
					object value = Create(t);
					FillDefaults(value, depth + 1);
					f.SetValue(obj, value);
				}
			}
		}

		internal static Object Instantiate(Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			// Unity can also instantiate other Objects, such as ScriptableObjects; this stub
			// throws for anything that is neither a GameObject nor a component.
			if (source == null) throw new ArgumentException("The stand-in instantiates only GameObjects and components.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			EngineHost.BeginDefer();
			GameObject clone;
			try
			{
				clone = CloneTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				}
				clone.name = source.name + "(Clone)";
				if (parent == null)
				{
					clone.transform._localPosition = source.transform.position;
					clone.transform._localRotation = source.transform.rotation;
				}
				else
				{
					clone.transform.SetParent(parent, false);
				}
			}
			finally
			{
				EngineHost.EndDefer();
			}
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.layer = source.layer;
			go.tag = source.tag;
			go._activeSelf = source._activeSelf;
			if (source.transform is RectTransform) EngineHost.ToRectTransform(go);
			Transform st = source.transform, t = go.transform;
			t._localPosition = st._localPosition;
			t._localRotation = st._localRotation;
			t._localScale = st._localScale;
			map[source] = go;
			map[st] = t;
			foreach (Component c in source._components.ToArray())
			{
				if (c is Transform || c._destroyed) continue;
				Component copy = (Component)Create(c.GetType());
				EngineHost.Attach(go, copy);
				map[c] = copy;
				if (copy is MonoBehaviour) EngineHost.Register((MonoBehaviour)copy);
			}
			foreach (Transform child in st._children.ToArray())
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				EngineHost.RemoveRoot(childCopy);
				childCopy.transform._parent = t;
				t._children.Add(childCopy.transform);
			}
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			CopyFields(source, target, map, 0);
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
			{
				f.SetValue(target, Copy(f.GetValue(source), map, depth));
			}
		}

		static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string) return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (ElementType(t) != null)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(Copy(item, map, depth));
				return copy;
			}
			if (IsSerializableClass(t) && depth < MaxDepth)
			{
				object copy = Create(t);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return null;
		}
	}
}
