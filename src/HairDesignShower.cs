/*
 * Runs the rinsing step. OnCleanPercentageCallback turns the last registered bubble tool's painted
 * share into a clean share and reports it through OnCleanPercentage. The first time that share
 * passes 0.45, it crossfades messy hair into wet hair. OnCleanDoneCallback plays the done effects,
 * plays the voice-over only once, and fires OnToolDone. If SetCheckCleanConditioner was called
 * beforehand, it also fires OnCleanConditionerDone.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HairDesignShower : MonoBehaviour {
	[SerializeField]
	protected CallbackType.UnityEventF _onCleanPercentage = new CallbackType.UnityEventF ();
	public CallbackType.UnityEventF OnCleanPercentage {
		get { return this._onCleanPercentage; }
	}
	public CallbackType.UnityEventV OnToolDone;
	public CallbackType.UnityEventV OnCleanConditionerDone;

	public Image _pipe;
	public Transform _messyHair;
	public Transform _wetHair;
	private BubbleTool _lastUsedBubbleTool = null;
	private bool _isWet = false;
	private bool _isCheckCleanConditioner = false;

	public ParticleSystem _toolDoneParticle;
	public AudioClip _doneVO;
	private bool _hasPlayDoneVO = false;

	public void OnUseShower(bool isPickup)
	{
		if (isPickup) {
			_pipe.enabled = true;
			return;
		}
		// The pipe stays visible for 0.5 s after the shower is put down.
		var seq = DOTween.Sequence();
		seq.AppendInterval (0.5f);
		seq.AppendCallback (() => {
			_pipe.enabled = false;
		});
	}

	public void SetUsedBubbleTool(BubbleTool tool)
	{
		_lastUsedBubbleTool = tool;
	}

	public void SetCheckCleanConditioner()
	{
		_isCheckCleanConditioner = true;
	}

	public void OnCleanPercentageCallback(float percentageTotal)
	{
		if (null == _lastUsedBubbleTool) {
			return;
		}

		//此处百分比 等于擦除的百分比
		float cleanPercen = 1 - _lastUsedBubbleTool.PaintPercentage;

		if (!_isWet && cleanPercen>0.45f) {
			_isWet = true;
			AnimMessyToWet ();
		}
		OnCleanPercentage.Invoke (cleanPercen);
	}

	/// <summary>
	/// 清洗完成回调
	/// </summary>
	public void OnCleanDoneCallback()
	{
		_toolDoneParticle.Play ();
		AudioManager.Instance.PlaySoundEffect (GameResPath.SFX_SHINY, 1, 0, true);
		if (null != _doneVO && !_hasPlayDoneVO) {
			_hasPlayDoneVO = true;
			AudioManager.Instance.PlaySoundEffect (_doneVO,1,0);
		}
		OnToolDone.Invoke ();

		if (!_isCheckCleanConditioner) {
			return;
		}
		// Cleared before invoking, so each SetCheckCleanConditioner call yields at most one
		// OnCleanConditionerDone.
		_isCheckCleanConditioner = false;
		OnCleanConditionerDone.Invoke ();
	}

	/// <summary>
	/// 混湿动画
	/// </summary>
	void AnimMessyToWet()
	{
		//将所有资源显示出来
		_messyHair.gameObject.SetActive (true);
		_wetHair.gameObject.SetActive (true);
		// All wet children fade in together over 1.5 s, then after 0.5 s all messy children fade
		// out together, 3.5 s in all. The first tween of each group is appended and the rest are
		// joined to it.
		var seq = DOTween.Sequence();
		for (int i = 0; i < _wetHair.childCount; i++) {
			SpriteRenderer spRender = _wetHair.GetChild (i).GetComponent<SpriteRenderer> ();
			Color color = spRender.color;
			spRender.color = new Color (color.r, color.g, color.b, 0);
			if (i == 0) {
				seq.Append (spRender.DOFade (1, 1.5f).SetEase(Ease.Linear));
			} else {
				seq.Join (spRender.DOFade (1, 1.5f).SetEase(Ease.Linear));
			}
		}
		seq.AppendInterval (0.5f);
		for (int i = 0; i < _messyHair.childCount; i++) {
			SpriteRenderer spRender = _messyHair.GetChild (i).GetComponent<SpriteRenderer> ();
			Color color = spRender.color;
			spRender.color = new Color (color.r, color.g, color.b, 1);
			if (i == 0) {
				seq.Append (spRender.DOFade (0, 1.5f).SetEase(Ease.Linear));
			} else {
				seq.Join (spRender.DOFade (0, 1.5f).SetEase(Ease.Linear));
			}
		}
	}
}
