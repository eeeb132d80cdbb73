using UnityEngine;

/// <summary>
/// Script Class chứa các hàm CallBack Method cơ bản trong một Scene Kit của game như : Preload
/// </summary>
[RequireComponent(typeof(ResPreloadManager))]
public class BaseSceneKit : MonoBehaviour
{
	protected ResPreloadManager _preloadManager;
	
	public virtual void ActionBeforePreload(){}

	/// <summary>
	/// ActionBeforePreload runs before loading starts; PreLoadComplete runs from the preload
	/// manager's completion callback.
	/// </summary>
	public virtual void StartPreload()
	{
		_preloadManager = GetComponent<ResPreloadManager>();
		ActionBeforePreload();
		
		_preloadManager.StartPreload( () => {
			PreLoadComplete();
		});	
	}

	protected virtual void PreLoadComplete(){}
}
