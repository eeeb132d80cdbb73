/*
 * Yes closes this popup and spawns a Loading object from Resources with its _nextSceneName set to
 * SceneMap.
 */
using UnityEngine;

public class TipToMapController : PopupViewKit {

    protected override void Init()
    {
        base.Init();
    }

    public void OnClickYes()
    {
        Close(null);

        Loading loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
        loading._nextSceneName = "SceneMap";
    }
}
