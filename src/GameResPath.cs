using UnityEngine;

/// <summary>
/// 資源的Resources路徑
/// </summary>
public class GameResPath : MonoBehaviour
{
    /// <summary>
    /// 按鈕移動音效
    /// </summary>
    public static string SFX_BUTTON_MOVE_IN = "CommonAudio/button_move";

    /// <summary>
    /// 按鈕移動音效
    /// </summary>
    public static string SFX_BUTTON_MOVE_OUT = "CommonAudio/button_move";

    /// <summary>
    /// 按鈕點擊音效
    /// </summary>
    public static string SFX_BUTTON_CLICK = "CommonAudio/button_click";

    /// <summary>
    /// 道具選擇音效
    /// </summary>
    public static string SFX_ITEM_SELECT = "CommonAudio/item_select";

    /// <summary>
    /// 產線移動進入音效
    /// </summary>
    public static string SFX_BENCHBAR_MOVE_IN = "CommonAudio/benchbar_move";

    /// <summary>
    /// 產線移動離開音效
    /// </summary>
    public static string SFX_BENCHBAR_MOVE_OUT = "CommonAudio/benchbar_move";

    /// <summary>
    /// 跳窗打開音效
    /// </summary>
    public static string SFX_POPUP_OPEN = "CommonAudio/popup_open";

    /// <summary>
    /// 跳窗關閉音效
    /// </summary>
    public static string SFX_POPUP_CLOSE = "CommonAudio/popup_close";

    /// <summary>
    /// 閃閃發光一下音效
    /// </summary>
    public static string SFX_SHINY = "CommonAudio/shiny";

    /// <summary>
    /// 腳步聲音效
    /// </summary>
    public static string SFX_FOOTSTEP = "GameAudio/footstep";
}
