/*
 * A selectable tool that plays a scripted bottle-squeeze animation before the player can scribble,
 * and deselects itself when clicked again. ClickAction switches the shared BaseTool._currentTool
 * and either starts ShowSqueezeAnim or hides the finger. The squeeze sequence blocks input,
 * re-initializes the painters, animates the bottle, and finally shows the finger and reopens
 * clicking. Dragging kills that sequence and hides the liquid. Releasing plays the done voice once
 * and hides the finger. _isCanClick stays false from a click until one of these paths sets it
 * back.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// FileName:TanTool.cs
/// Time:2017/2/18
/// 刮刮乐 -> 酒精棉
/// </summary>
public class TanTool : ScribbleTool
{
	#region Inspector Settings, Set in editor.

	[Space]
	[Header ("Bottle Anim Tool")]
	public Image _bottle;
	public GameObject _bottleSqueeze;
	public GameObject _liquid;
	public GameObject _blockLayer;

	#endregion

	#region Private Fields

	// 挤压动画过程序列
	private Sequence _squeezeAnimSequence = null;
	// 点击判断
	private bool _isCanClick = true;

    #endregion

    #region Unity's Common Func.

    protected override void Start ()
	{
        var fingerTF = _finger.transform;
        var fingerLocalPos = fingerTF.localPosition;
		// Moves the finger down by as much as the screen is shorter than 1136 pixels, before
		// base.Start runs. For example, a Screen.height of 960 lowers y by 176; a taller screen
		// raises it.
		fingerLocalPos.y = fingerLocalPos.y - (1136f - Screen.height);

		fingerTF.localPosition = fingerLocalPos;

		base.Start ();
	}

	#endregion

	#region Button's Click Event

	protected override void ClickAction ()
	{
		// In drag mode, clicks are ignored entirely.
		if(_scribbleMode == ScribbleTool.ScribbleMode.DragTool)
		{
			return;
		}

		if (_isCanClick == false)
		{
			return;
		}

		// Reopened only by the HideFinger callback, the squeeze sequence's last callback, or
		// MouseButtonUpAction.
		_isCanClick = false;

		// Any TanTool that is current, including this one, has its animation reset before the
		// selection changes.
		if (null != BaseTool._currentTool && BaseTool._currentTool is TanTool)
		{
			BaseTool._currentTool.ResetAnim ();
		}

		// 判断是否为上一次选中的工具
		if (this != BaseTool._currentTool)
		{
			BaseTool._currentTool = this;

			ShowSqueezeAnim ();
		}
		else
		{
			// 再次点击当前选中的工具，则取消选中并隐藏手指
			BaseTool._currentTool = null;

			HideFinger (delegate() {

				_isCanClick = true;
			}, true);
		}
	}

	#endregion

	// 显示瓶子挤压擦拭药棉动画
	private void ShowSqueezeAnim ()
	{
		// Finger touch and the block layer stay locked for the whole sequence; only its last
		// callback releases both.
		_isStopFingerTouch = true;

		_blockLayer.SetActive (true);

        // 被重置的对象要重新赋值
        ResetPainter();

		// The starting pose is captured before any tween moves the bottle, so the return leg
		// tweens back to it.
		Vector3 localPos = _bottle.transform.localPosition;
		Vector3 localRotation = _bottle.transform.localEulerAngles;

        _squeezeAnimSequence = DOTween.Sequence();
        _squeezeAnimSequence
            .AppendCallback(() => {
                // The painters are initialized when the sequence starts playing, not when it is
                // built.
                for (int i = 0, count = _arrayPainter.Length; i < count; i++)
                {
                    var item = _arrayPainter[i];
                    InitPainter(item);
                }
            })
            .Append (_bottle.rectTransform.DOLocalMove(new Vector3(460.0f, 560.0f, 0.0f), 1.0f).SetEase(Ease.OutSine))
			.Join (_bottle.rectTransform.DOLocalRotate(new Vector3(0.0f, 0.0f, -20.0f), 1.0f, RotateMode.Fast))
			.AppendCallback(() => {
				
				// Timeline: the squeeze object replaces the bottle image, the liquid appears 0.5 s
				// later, and the plain bottle returns after another 0.5 s.
				_bottle.enabled = false;
				_bottleSqueeze.SetActive (true);
			})
			.AppendInterval (0.5f)
			.AppendCallback (() => {
				
				_liquid.SetActive (true);
			})
			.AppendInterval (0.5f)
			.AppendCallback (() => {
				
				_bottleSqueeze.SetActive (false);
				_bottle.enabled = true;
			})
			.Append (_bottle.rectTransform.DOLocalMove(new Vector3(localPos.x, localPos.y, localPos.z), 0.6f).SetEase(Ease.InSine))
			.Join (_bottle.rectTransform.DOLocalRotate(new Vector3(localRotation.x, localRotation.y, localRotation.z), 0.6f, RotateMode.Fast))
			.AppendInterval (0.5f)
			.AppendCallback (() => {
				
				ShowFinger (true);
                _isCanClick = true;

				_blockLayer.SetActive (false);

				_isStopFingerTouch = false;
			});
	}

	// 重写挤压动画
	protected override void MouseButtonDownAction ()
	{

	}

	// 重写挤压动画
	protected override void MouseButtonMovingAction ()
	{
		if (_squeezeAnimSequence != null)
		{
			// Kill(false) stops without jumping to the end, so the remaining callbacks, including
			// ShowFinger and the unlocks, do not run.
			_squeezeAnimSequence.Kill (false);

			_liquid.SetActive (false);
		}
	}

	protected override void MouseButtonUpAction ()
	{
		// _hasPlayVODone makes the done voice play only once per tool.
		if (_voDone && !_hasPlayVODone)
		{
			AudioManager.Instance.PlaySoundEffect (_voDone, 1.0f);
			_hasPlayVODone = true;
		}

		BaseTool._currentTool = null;
		_isCanClick = true;

		// 显示下一工具的手指及待点亮蒙版
		HideFinger (delegate() {

			_isCanClick = true;
		}, true);
	}
}
