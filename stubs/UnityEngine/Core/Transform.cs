// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform with real parent/child math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return _parent == null ? v : _parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = _parent == null ? p : _parent.InverseTransformPoint(p);
			v = Quaternion.Inverse(_localRotation) * (v - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }

		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }

		public int childCount { get { return _children.Count; } }

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list, whereas Unity
		/// throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return _children[index]; }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == _parent) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (_parent != null) _parent._children.Remove(this);
			else EngineHost.RemoveRoot(gameObject);
			_parent = newParent;
			if (_parent != null) _parent._children.Add(this);
			else EngineHost.AddRoot(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineHost.ActiveChanged(gameObject, was);
		}

		/// <summary> Finds a descendant by a path of child names such as "a/b". </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t._children)
				{
					if (c.name == part) { found = c; break; }
				}
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(_children).GetEnumerator(); }
	}

	/// <summary> anchoredPosition is the local x, y (anchors are not modelled); the rect is sizeDelta about the pivot. </summary>
	public class RectTransform : Transform
	{
		[SerializeField]
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		[SerializeField]
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(_localPosition.x, _localPosition.y); }
			set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
		}

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Rect rect { get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); } }
	}
}
