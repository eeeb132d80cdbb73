/*
 * Swaps a full picture with a fill transition when a sidebar item is chosen. OnClickSidebarItem
 * plays _particleChange, adding a sound only if a particle system actually played. It then routes
 * index 0 to SelectReset and other indices to SelectItem; both go through UpdateToolSprite.
 * UpdateToolSprite loads the image for the index and fills it in on _targetTop over 1 s while
 * _targetBottom drains. It then copies the sprite to _targetBottom and hides the top. The
 * previously shown asset is released only after the next transition completes. A failed load hides
 * both images and all attached items. In both outcomes, the callback receives the index.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Object = UnityEngine.Object;

/// <summary>
/// FileName:ToolSpriteFlowUpdate.cs
/// Time:2017/12/15
/// 直接通过侧边栏图标按钮切换目标图片
/// </summary>
public class ToolSpriteFlowUpdate : MonoBehaviour
{
    #region Inspector Settings, Set in editor.

    #pragma warning disable 0414
    
	[SerializeField]
	public Image _targetTop;
	[SerializeField]
	public Image _targetBottom;
	[SerializeField]
	public Image[] _arrayAttachItem;

	[SerializeField]
	public GameObject _particleChange;

	public string _formatImage = "{0}.png";

	// 属性 ---------------------------------------------------------------------

	public CallbackType.UnityEventI OnTriggerChangeDone { get { return _onTriggerChangeDone; } }

	// 变量 ---------------------------------------------------------------------

	/// <summary> 检查工具是否已经完成的回调 </summary>
	[SerializeField]
	protected CallbackType.UnityEventI _onTriggerChangeDone = new CallbackType.UnityEventI();

	/// <summary>
	/// Controls whether a random sidebar voice plays after a non-reset selection.
	/// </summary>
	[SerializeField]
	public bool _isAutoPlayRandomVO = true;

    #endregion

    #region Private Fields

    // 临时保存上一个订阅的用于填充的图片
    private ResManager.Asset _lastAsset;

#endregion

	#region Private Func.

	// 播放指定游戏对象下第一个找到的粒子系统
	private bool PlayParticle(GameObject obj)
	{
		// With a null or particle-less object this returns false, so no shiny sound plays.
		if (null == obj)
		{
			return false;
		}

		if (obj.GetComponent<ParticleSystem>())
		{
			obj.GetComponent<ParticleSystem>().Play ();
			return true;
		}
		else if (obj.GetComponent<Particle2DSystem>())
		{
			obj.GetComponent<Particle2DSystem>().Play ();
			return true;
		}

		return false;
	}

	#endregion

	#region Handler Func.

	// 选中物件
	virtual protected void SelectItem(int index)
	{
		// The callback fires as soon as the load returns, before the 1 s fill finishes, so
		// completion listeners run mid-transition.
		UpdateToolSprite (index, delegate(int doneIndex) {

			// 放置后是否自动播放随机侧边栏音效
			if (_isAutoPlayRandomVO)
			{
				SingletonKit<GameManager>.Instance.PlayRandomSidebarSoundEffect (-1);
			}

			// 检查功能是否完成
			OnTriggerChangeDone.Invoke (doneIndex);
		});
	}

	// 重置
	virtual protected void SelectReset()
	{
		// Reset loads the index-0 image and plays no random voice.
		UpdateToolSprite (0, delegate(int doneIndex) {

			// 检查功能是否完成
			OnTriggerChangeDone.Invoke (doneIndex);
		});
	}

	// 选中道具栏的某个选项
	public void OnClickSidebarItem(int index)
	{
		// 播放指定游戏对象下第一个找到的粒子系统
		if (PlayParticle (_particleChange))
		{
			AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY, 1.0f, 0.0f, true);
		}

		// 重置
		if (index == 0)
		{
			SelectReset ();
			return;
		}

		SelectItem (index);
	}

	#endregion

	#region Public Func.

	// 依据是按否按下侧边栏设置底板及滤镜图片
	public void UpdateToolSprite(int index, CallbackType.CallbackI callback = null)
	{
        var imgName = string.Format(_formatImage, index);
        ResManager.Instance.LoadAsset(new ResManager.Asset(imgName), obj => {

            // If the load succeeds but has no sprite, nothing visible changes, yet the callback
            // still fires.
            if (null != obj.sprite)
            {
                // 标记是否需要缓存
                obj.cached = true;

                // A transition still running is finished first, so its end does not hide the new one.
                _targetTop.DOKill(true);
                _targetTop.enabled = true;
                _targetTop.sprite = obj.sprite;
                _targetTop.SetNativeSize();

                // The bottom drains over 0.97 s while the top fills over 1 s, so the old picture
                // is gone just before the new one completes.
                _targetBottom.fillAmount = 1.0f;
                _targetBottom.DOFillAmount(0.0f, 0.97f);

                _targetTop.fillAmount = 0.0f;

                // 依据目标底板占用蒙版决定附属图片是显示在蒙版上方或是下方
                if (!_targetBottom.enabled)
                {
                    // Attached items fade in only while the bottom is disabled, for example on the
                    // first successful show or after a failed load hid it.
                    var length = _arrayAttachItem.Length;
                    for (int i = 0; i < length; i++)
                    {
                        Image item = _arrayAttachItem[i];
                        item.enabled = true;
                        item.fillAmount = 0.0f;
                        item.DOFillAmount(1.0f, 1.0f);
                    }
                }

                _targetTop.DOFillAmount(1.0f, 1.0f).OnComplete(() => {

                    // The bottom's drain tween is stopped without completing, then its fill is
                    // forced back to full under the copied sprite.
                    _targetBottom.DOKill(false);
                    _targetBottom.sprite = obj.sprite;
                    _targetBottom.enabled = true;

                    _targetBottom.fillAmount = 1.0f;
                    _targetTop.enabled = false;

                    // 原有全屏图片若尚未被使用才触发回收动作
                    if ((null != _lastAsset) && (_lastAsset != obj))
                    {
                        _lastAsset.cached = false;
                        ResManager.Instance.DisposeAsset(_lastAsset);
                    }

                    // 记录新的图片资源
                    _lastAsset = obj;
                });
            }

            if (callback != null)
            {
                callback(index);
            }

        }, objFailed => {
            
            // A failed load hides everything, and the next success fades the attached items in
            // again.
            _targetTop.enabled = false;
            _targetBottom.enabled = false;

            var length = _arrayAttachItem.Length;
            for (int i = 0; i < length; i++)
            {
                Image item = _arrayAttachItem[i];
                item.enabled = false;
            }

            if (callback != null)
            {
                callback(index);
            }
        });
	}

	#endregion
}
