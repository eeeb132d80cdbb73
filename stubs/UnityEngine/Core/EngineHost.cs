// Stand-in for the Unity engine (UnityEngine): the host's world, frame loop, lifecycle messages and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Not Unity API: the part of the engine the host drives. It steps frames of a fixed dt on a simulated
	/// clock, builds registered scenes and prefabs, and prints what the game shows.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>
		/// Each frame advances Time.time and sets Time.deltaTime by exactly this value on a
		/// simulated clock. Unity measures real elapsed time, so its deltaTime varies from frame to
		/// frame, while here it never does.
		/// </summary>
		public static float FrameTime = 1f / 30f;
		public static Action<string> Output;

		public static bool QuitRequested { get; internal set; }
		public static int ErrorCount { get; private set; }
		public static string ActiveSceneName { get; private set; } = "";

		internal static event Action<float> Tick;
		internal static event Action OnReset;
		internal static event Action BeforeUpdate;
		internal static event Action EndOfFrame;

		static readonly List<GameObject> _roots = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>> _invokes = new List<KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>>();
		static readonly List<Object> _pendingDestroy = new List<Object>();
		static readonly List<MonoBehaviour> _deferred = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static int _deferDepth;
		static int _assetDepth;
		static string _pendingScene;
		static AsyncOperation _pendingOp;

		internal static bool BuildingAsset { get { return _assetDepth > 0; } }

		#region Host API

		public static void Print(string line)
		{
			if (Output != null) Output(line);
			else Console.WriteLine(line);
		}

		internal static void Error(string message)
		{
			ErrorCount++;
			Print("[error] " + message);
		}

		/// <summary> Drops every object and all stand-in state; the registered scenes and prefabs stay. </summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject root in _roots) MarkDestroyed(root);
			foreach (Object obj in Resources._loaded.Values)
			{
				if (obj is GameObject) MarkDestroyed((GameObject)obj);
				else if (!ReferenceEquals(obj, null)) obj._destroyed = true;
			}
			Resources._loaded.Clear();
			_roots.Clear();
			_behaviours.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_pendingDestroy.Clear();
			_deferred.Clear();
			_pendingScene = null;
			_deferDepth = 0;
			_assetDepth = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Directory.CreateDirectory(persistentDataPath);
			Application.persistentDataPath = persistentDataPath;
			QuitRequested = false;
			ErrorCount = 0;
			ActiveSceneName = "";
			Random.Reseed();
			if (OnReset != null) OnReset();
		}

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		/// <summary> The prefab is built once, as an asset, the first time Resources.Load asks for it. </summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { Resources._prefabBuilders[path] = build; }

		/// <summary> Builds objects as a scene file is loaded: Awake and OnEnable run once all of them exist. </summary>
		public static void Load(Action build)
		{
			_deferDepth++;
			try { build(); }
			finally { EndDefer(); }
		}

		public static void LoadScene(string name) { RequestScene(name); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Run(float seconds)
		{
			float end = Time.time + seconds - FrameTime * 0.5f;
			while (Time.time < end) Frame();
		}

		public static IEnumerable<GameObject> Roots { get { return _roots.ToArray(); } }

		public static GameObject Find(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject root in _roots)
			{
				if (root.name != parts[0] || root._destroyed) continue;
				if (parts.Length == 1) return root;
				Transform t = root.transform.Find(parts[1]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		#endregion

		#region Frame loop

		static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = FrameTime;
			Time.time += FrameTime;
			if (BeforeUpdate != null) BeforeUpdate();
			// Only Start and Update are sent in the frame loop. Unity also sends FixedUpdate and
			// LateUpdate each frame, and a behaviour here never receives either.
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (!mb._destroyed && mb._awoken && !mb._started && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb._started = true;
					Send(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (!mb._destroyed && mb._started && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "Update");
			}
			RunCoroutines(false);
			RunInvokes();
			if (Tick != null) Tick(FrameTime);
			RunCoroutines(true);
			if (_pendingScene != null) LoadPendingScene();
			foreach (Object obj in _pendingDestroy.ToArray()) DestroyNow(obj);
			_pendingDestroy.Clear();
			if (EndOfFrame != null) EndOfFrame();
		}

		static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo method = FindMethod(mb.GetType(), message);
			if (method == null) return;
			try
			{
				object result = method.Invoke(mb, null);
				if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Error(mb.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		/// <summary> Messages may be private and declared on a base class, as Unity finds them. </summary>
		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo method;
			if (_methods.TryGetValue(key, out method)) return method;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null) break;
			}
			_methods[key] = method;
			return method;
		}

		#endregion

		#region Objects and lifecycle

		internal static void Attach(GameObject go, Component c)
		{
			c._gameObject = go;
			go._components.Add(c);
		}

		internal static void AddRoot(GameObject go)
		{
			if (!go._isAsset) _roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }

		internal static IEnumerable<Component> AllComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject root in _roots) CollectComponents(root.transform, list);
			return list;
		}

		static void CollectComponents(Transform t, List<Component> list)
		{
			foreach (Component c in t.gameObject._components)
			{
				if (!c._destroyed) list.Add(c);
			}
			foreach (Transform child in t._children) CollectComponents(child, list);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(go._transform is RectTransform)) ToRectTransform(go);
				return go._transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			Serialization.FillDefaults(c, 0);
			c.OnCreated();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Register(mb);
			return c;
		}

		internal static void Register(MonoBehaviour mb)
		{
			if (mb.gameObject._isAsset) return;
			_behaviours.Add(mb);
			if (_deferDepth > 0) _deferred.Add(mb);
			else if (mb.gameObject.activeInHierarchy) Awaken(mb);
		}

		internal static RectTransform ToRectTransform(GameObject go)
		{
			Transform old = go._transform;
			RectTransform rt = new RectTransform();
			rt._gameObject = go;
			rt._localPosition = old._localPosition;
			rt._localRotation = old._localRotation;
			rt._localScale = old._localScale;
			rt._parent = old._parent;
			if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
			foreach (Transform child in old._children)
			{
				child._parent = rt;
				rt._children.Add(child);
			}
			go._components[go._components.IndexOf(old)] = rt;
			go._transform = rt;
			old._destroyed = true;
			return rt;
		}

		internal static void BeginDefer() { _deferDepth++; }

		internal static void EndDefer()
		{
			_deferDepth--;
			if (_deferDepth > 0) return;
			MonoBehaviour[] pending = _deferred.ToArray();
			_deferred.Clear();
			foreach (MonoBehaviour mb in pending)
			{
				if (!mb._destroyed && !mb._awoken && mb.gameObject.activeInHierarchy) Awaken(mb);
			}
		}

		/// <summary> Builds a prefab asset: it gets no lifecycle and is not part of any scene. </summary>
		public static GameObject Asset(Func<GameObject> build)
		{
			_assetDepth++;
			try { return build(); }
			finally { _assetDepth--; }
		}

		static void Awaken(MonoBehaviour mb)
		{
			mb._awoken = true;
			Send(mb, "Awake");
			if (!mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy && !mb._enableSent)
			{
				mb._enableSent = true;
				Send(mb, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(go.transform, list);
			foreach (MonoBehaviour mb in list)
			{
				if (mb._destroyed) continue;
				if (now)
				{
					if (!mb.gameObject.activeInHierarchy) continue;
					if (!mb._awoken)
					{
						if (_deferDepth == 0) Awaken(mb);
					}
					else if (mb.enabled && !mb._enableSent)
					{
						mb._enableSent = true;
						Send(mb, "OnEnable");
					}
				}
				else
				{
					StopCoroutines(mb);
					if (mb._enableSent)
					{
						mb._enableSent = false;
						Send(mb, "OnDisable");
					}
				}
			}
		}

		static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
		{
			foreach (Component c in t.gameObject._components)
			{
				if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			}
			foreach (Transform child in t._children.ToArray()) CollectBehaviours(child, list);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb._awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled && !mb._enableSent)
			{
				mb._enableSent = true;
				Send(mb, "OnEnable");
			}
			else if (!mb.enabled && mb._enableSent)
			{
				mb._enableSent = false;
				Send(mb, "OnDisable");
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (!Object.IsNull(obj) && !_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<MonoBehaviour> list = new List<MonoBehaviour>();
				CollectBehaviours(go.transform, list);
				foreach (MonoBehaviour mb in list)
				{
					StopCoroutines(mb);
					if (mb._enableSent)
					{
						mb._enableSent = false;
						Send(mb, "OnDisable");
					}
				}
				foreach (MonoBehaviour mb in list)
				{
					if (mb._awoken && !mb._destroyed) Send(mb, "OnDestroy");
				}
				Transform parent = go.transform._parent;
				if (parent != null) parent._children.Remove(go.transform);
				else RemoveRoot(go);
				MarkDestroyed(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				// Destroying a Transform is silently ignored here. Unity refuses it too, but logs
				// an error saying to destroy the GameObject instead.
				if (c is Transform) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb);
					if (mb._enableSent)
					{
						mb._enableSent = false;
						Send(mb, "OnDisable");
					}
					if (mb._awoken) Send(mb, "OnDestroy");
					_behaviours.Remove(mb);
				}
				c.gameObject._components.Remove(c);
				c._destroyed = true;
				c.OnDestroyedByEngine();
				return;
			}
			obj._destroyed = true;
			obj.OnDestroyedByEngine();
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform._children) MarkDestroyed(child.gameObject);
			foreach (Component c in go._components)
			{
				if (c is MonoBehaviour) _behaviours.Remove((MonoBehaviour)c);
				c._destroyed = true;
				c.OnDestroyedByEngine();
			}
			go._destroyed = true;
		}

		#endregion

		#region Coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Error("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { _owner = owner };
			co._stack.Push(routine);
			_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (co._stack.Count > 0 && !co._done)
			{
				IEnumerator top = co._stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Error(co._owner.GetType().Name + " coroutine: " + e);
					break;
				}
				if (co._done) return;
				if (!more)
				{
					co._stack.Pop();
					continue;
				}
				object wait = top.Current;
				if (wait is IEnumerator)
				{
					co._stack.Push((IEnumerator)wait);
					continue;
				}
				co._waitFor = wait;
				co._lastFrame = Time.frameCount;
				if (wait is WaitForSeconds) co._resumeTime = Time.time + ((WaitForSeconds)wait)._seconds;
				return;
			}
			co._done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (co._done) continue;
				if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy)
				{
					co._done = true;
					continue;
				}
				object wait = co._waitFor;
				bool ready;
				if (wait is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (wait is WaitForSeconds) ready = Time.frameCount > co._lastFrame && Time.time >= co._resumeTime - 1e-4f;
				else if (wait is AsyncOperation) ready = ((AsyncOperation)wait).isDone;
				else if (wait is Coroutine) ready = ((Coroutine)wait)._done;
				else ready = Time.frameCount > co._lastFrame;
				if (ready) Advance(co);
			}
			_coroutines.RemoveAll(c => c._done);
		}

		/// <summary> Deactivation and destruction stop the object's coroutines, as in Unity. </summary>
		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in _coroutines)
			{
				if (co._owner == owner) co._done = true;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			_invokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>(owner, new KeyValuePair<string, float>(method, Time.time + delay)));
		}

		static void RunInvokes()
		{
			foreach (var entry in _invokes.ToArray())
			{
				if (entry.Value.Value > Time.time + 1e-4f) continue;
				_invokes.Remove(entry);
				MonoBehaviour owner = entry.Key;
				if (owner._destroyed) continue;
				MethodInfo method = FindMethod(owner.GetType(), entry.Value.Key);
				if (method == null)
				{
					Error("Trying to Invoke method: " + owner.GetType().Name + "." + entry.Value.Key + " couldn't be called.");
					continue;
				}
				try { method.Invoke(owner, null); }
				catch (TargetInvocationException e) { Error(owner.GetType().Name + "." + entry.Value.Key + ": " + e.InnerException); }
			}
		}

		#endregion

		#region Scenes

		internal static AsyncOperation RequestScene(string name)
		{
			_pendingScene = name;
			_pendingOp = new AsyncOperation();
			return _pendingOp;
		}

		/// <summary> Destroys the roots not kept by DontDestroyOnLoad, then builds the scene through the host. </summary>
		static void LoadPendingScene()
		{
			string name = _pendingScene;
			AsyncOperation op = _pendingOp;
			_pendingScene = null;
			foreach (GameObject root in _roots.ToArray())
			{
				if (!root._dontDestroy) DestroyNow(root);
			}
			ActiveSceneName = name;
			Action build;
			if (_scenes.TryGetValue(name, out build))
			{
				try { Load(build); }
				catch (Exception e) { Error("Scene '" + name + "' couldn't be built: " + e); }
			}
			else Error("Scene '" + name + "' couldn't be loaded: the host has no setup for it.");
			Print("[scene] " + name);
			op._isDone = true;
		}

		#endregion
	}
}
