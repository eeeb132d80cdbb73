/*
 * Forwards setup and the scroll animation, with its optional completion callback, to the map
 * scroll view.
 */
using UnityEngine;

public class MapLogic : MonoBehaviour
{
    public MapScrollView _mapScrollView;


    public void Init()
    {
        _mapScrollView.Init();
    }

    public void StartAnim(CallbackType.CallbackV callback = null)
    {
        _mapScrollView.StartScrollAnim(callback);
    }
}
