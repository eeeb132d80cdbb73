/*
 * Confirmation popup whose Yes button closes it and then asks PluginManager to quit.
 */
using UnityEngine;

public class QuitGameController : PopupViewKit {
    protected override void Init()
    {
        base.Init();
    }

    public void OnClickYes()
    {
        Close(null);
        PluginManager.Instance.QuitGame();
    }
}
