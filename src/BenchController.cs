/*
 * Slides a bench panel between two anchored spots with DOTween and plays an in or out sound. On
 * its first show it also slides each tool in from an offset. Awake collects the direct children of
 * _toolParent once, and every later show or hide works from that list. SetShowBenchWithCallback
 * builds one sequence: it starts the bench move, on a first show adds the tool slides, then calls
 * the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Unity.Linq;
using UnityEngine.UI;

public class BenchController : MonoBehaviour
{
	public RectTransform _bench;
	public RectTransform _toolParent;

	public Vector2 _benchInPos = Vector2.zero;
	public Vector2 _benchOutPos = Vector2.zero;

	List<RectTransform> _arrayTool = new List<RectTransform>();

	float _benchMoveTime = 0.4f;
	float _benchItemMoveTime = 0.4f;

	void Awake()
	{
		if (null != _toolParent)
		{
			for (int i = 0; i < _toolParent.childCount; i++)
			{
				RectTransform tool = _toolParent.GetChild(i).GetComponent<RectTransform>();
				_arrayTool.Add(tool);
			}
		}
	}

	public void SetShowBench(bool isShow)
	{
		SetShowBenchWithCallback(isShow);
	}

	bool _isFirstShow = true;
	public void SetShowBenchWithCallback(bool isShow, CallbackType.CallbackB callback = null, int defaultShowToolCount = -1)
	{
		AudioManager.Instance.PlaySoundEffect(isShow ? GameResPath.SFX_BENCHBAR_MOVE_IN:GameResPath.SFX_BENCHBAR_MOVE_OUT, 1f, 0f, true);

		Vector2 benchToPos = isShow ? _benchInPos:_benchOutPos;
		Sequence ShowHideSeq = DOTween.Sequence();
		ShowHideSeq.AppendCallback(() => {
			// The bench tween is started from inside a callback, so it is not nested in the
			// sequence. The sequence's own intervals decide when the final callback runs.
			_bench.DOAnchorPos(benchToPos, _benchMoveTime);
		});
		float delayShowTool = _benchMoveTime;
		if (_isFirstShow && isShow && _arrayTool.Count > 0)
		{
			_isFirstShow = false;

			// With From(), each tool starts at its own spot plus this offset and eases back. For
			// example, with in (0,0) and out (0,-200), tools start 200 units lower.
			Vector2 toolSlidePos = _benchOutPos - _benchInPos;
			float toolMoveDelay = _benchItemMoveTime/2f;
			ShowHideSeq.AppendInterval(_benchMoveTime - 0.1f);
			for (int i = 0; i < _arrayTool.Count; i++)
			{
				RectTransform tool = _arrayTool[i];
				tool.gameObject.SetActive(true);
				// A negative count slides every tool. Otherwise only the first N slide in, and the
				// rest are simply activated in place.
				if (defaultShowToolCount < 0 || i < defaultShowToolCount)
				{
					ShowHideSeq.Join(tool.DOAnchorPos(tool.anchoredPosition + toolSlidePos, _benchItemMoveTime).From().SetEase(Ease.OutBack).SetDelay(toolMoveDelay).OnStart(() => {
						AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_BUTTON_MOVE_IN, 1f, 0f, true);
					}));
				}
			}
			// The joined tool tweens already run longer than the interval before them, so no
			// further wait is added before the callback.
			delayShowTool = 0f;
		}

		ShowHideSeq.AppendInterval(delayShowTool);
		ShowHideSeq.AppendCallback(() => {
			if (null != callback)
			{
				callback(isShow);
			}
		});
	}
}
