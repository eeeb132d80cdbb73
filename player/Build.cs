using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What the Inspector would do when a scene is set up: create objects, set serialized fields (private ones
/// too) and wire UnityEvents and buttons to their targets.
/// </summary>
public static class Build
{
	/// <summary> The scene's camera: orthographic, 1 world unit = 100 screen pixels, tagged MainCamera. </summary>
	public static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = Screen.height / 200f;
		return camera;
	}

	/// <summary> A canvas in camera space: children's anchoredPosition is in screen pixels from the centre. </summary>
	public static RectTransform Canvas(string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		RectTransform rt = (RectTransform)go.transform;
		rt.localScale = new Vector3(0.01f, 0.01f, 1f);
		rt.sizeDelta = new Vector2(Screen.width, Screen.height);
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasScaler>().referenceResolution = new Vector2(768f, 1024f);
		return rt;
	}

	public static RectTransform UI(string name, Transform parent, float x = 0f, float y = 0f, float w = 100f, float h = 100f)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		RectTransform rt = (RectTransform)go.transform;
		if (parent != null) rt.SetParent(parent, false);
		rt.anchoredPosition = new Vector2(x, y);
		rt.sizeDelta = new Vector2(w, h);
		return rt;
	}

	public static Image Image(string name, Transform parent, float x = 0f, float y = 0f, float w = 100f, float h = 100f)
	{
		Image image = UI(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
		image.sprite = Resources.Load<Sprite>(name);
		return image;
	}

	public static Text Text(string name, Transform parent, float x = 0f, float y = 0f)
	{
		return UI(name, parent, x, y, 300f, 60f).gameObject.AddComponent<Text>();
	}

	/// <summary> A button whose click calls the method on the target, as a persistent onClick call. </summary>
	public static Button Button(string name, Transform parent, float x, float y, UnityEngine.Object target, string method, object argument = null)
	{
		Image image = Image(name, parent, x, y);
		Button button = image.gameObject.AddComponent<Button>();
		if (target != null) button.onClick.AddPersistentListener(target, method, argument);
		return button;
	}

	/// <summary> A world sprite (100 pixels per unit) showing blank placeholder art named after the path. </summary>
	public static SpriteRenderer Sprite(string name, Transform parent, float x = 0f, float y = 0f, string art = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = Resources.Load<Sprite>(art ?? name);
		return sr;
	}

	public static GameObject Empty(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary> Sets a field by name, public or private, declared on the type or a base type. </summary>
	public static void Set(object target, string field, object value)
	{
		Field(target.GetType(), field).SetValue(target, value);
	}

	public static object Get(object target, string field)
	{
		return Field(target.GetType(), field).GetValue(target);
	}

	static FieldInfo Field(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new MissingFieldException(type.Name, name);
	}

	/// <summary> Wires a UnityEvent held in a field (or property) of the owner, as the Inspector would. </summary>
	public static void Wire(object owner, string eventName, UnityEngine.Object target, string method, object argument = null)
	{
		UnityEventBase evt;
		PropertyInfo p = owner.GetType().GetProperty(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		evt = (UnityEventBase)(p != null ? p.GetValue(owner) : Get(owner, eventName));
		evt.AddPersistentListener(target, method, argument);
	}
}
