/*
 * Gives lazy global access to one T: the getter finds an existing one or creates one on a new
 * GameObject, and Awake keeps the first instance across scene loads, destroying any later
 * duplicates.
 */
using UnityEngine;

/// <summary>
/// Khung Singleton
/// </summary>
public class SingletonKit<T> : MonoBehaviour where T : Component
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = FindObjectOfType(typeof(T)) as T;
				if (null == _instance)
				{
					GameObject obj = new GameObject();
					_instance = obj.AddComponent(typeof(T)) as T;
				}
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
		if (null == _instance) {
			_instance = this as T;
		} else {
			Destroy(gameObject);
		}
	}
}
