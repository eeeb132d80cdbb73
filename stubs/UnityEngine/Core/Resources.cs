// Stand-in for the Unity engine (UnityEngine): Resources (host-registered prefabs, blank placeholder art) and SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Func<GameObject>> _prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		/// <summary>
		/// A prefab the host registered, as the asset itself or its component T; any art that has no file
		/// (sprite, texture, audio clip) is a blank placeholder named after its path.
		/// </summary>
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			Func<GameObject> build;
			bool wantsPrefab = type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type);
			if (wantsPrefab && _prefabBuilders.TryGetValue(path, out build))
			{
				GameObject prefab = (GameObject)Cached(path, () => EngineHost.Asset(build));
				if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
				return prefab.GetComponent(type);
			}
			if (type == typeof(Sprite)) return Cached(path + "|sprite", () => Sprite.Placeholder(path));
			if (type == typeof(Texture2D) || type == typeof(Texture)) return Cached(path + "|texture", () => Texture2D.Placeholder(path));
			if (type == typeof(AudioClip)) return Cached(path + "|audio", () => AudioClip.Placeholder(path));
			return null;
		}

		static Object Cached(string key, Func<Object> make)
		{
			Object obj;
			if (!_loaded.TryGetValue(key, out obj) || obj == null)
			{
				obj = make();
				_loaded[key] = obj;
			}
			return obj;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { _isDone = true }; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string _name;

		public string name { get { return _name; } }
	}

	public static class SceneManager
	{
		/// <summary> The scene is built through the host's setup at the end of this frame. </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestScene(sceneName); }

		public static Scene GetActiveScene() { return new Scene { _name = EngineHost.ActiveSceneName }; }
	}
}
