/*
 * Creates the launch loading screen aimed at "SceneHome". It lets the loading proceed only after
 * the plugin's network check callback fires, whatever message that callback carries.
 */
using UnityEngine;

public class LaunchManager : MonoBehaviour
{
    public GameObject _loadingPrefab;

    private void Start()
    {
        var go = Instantiate(_loadingPrefab);
        LaunchLogic launchLogic = go.GetComponent<LaunchLogic>();
        launchLogic._nextSceneName = "SceneHome";

        PluginManager.Instance.AddNetworkCheckCallBack((string msg)=> {
            launchLogic.IsNetworkAvailable = true;
        });
    }

    void Update()
    {

    }
}
