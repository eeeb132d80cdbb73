/*
 * Fades sprites under _cleanHair in and sprites under _wetHair out in stages while a tool stays
 * over the hair. Each OnAreaTrigger call with a collider adds elapsed time to a clamped progress
 * value. Whenever one stage's target time passes, it calls AnimMessyToWet for the next stage
 * index. Once every stage has played and progress reaches 1, it plays the done particle and sound
 * once and fires OnToolDone. OnUseShower only toggles the pulsing air image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HairDesignDryer : MonoBehaviour
{
	public CallbackType.UnityEventF OnToolProgressUpdate;

	public CallbackType.UnityEventV OnToolDone;

	/// <summary>
	/// -1 means no stage timer is running; the next OnAreaTrigger call starts one.
	/// </summary>
	private float _inAreaTime = -1;

	public Image _air;
	public Transform _wetHair;
	public Transform _cleanHair;
	public ParticleSystem _toolDoneParticle;
	public float _inAreaTargetTime;

	private float _lastTime;

	private int _cleanHairIndex = 0;
	private bool _isAllDone = false;

	private float _countTime;
	private float _totalTime;

	void Start ()
	{
		_countTime = 0;
		// One target time per clean child: 2 seconds and 5 children give 10 seconds to reach
		// progress 1.
		_totalTime = _inAreaTargetTime * _cleanHair.childCount;
	}

	/// <summary>
	/// 使用吹风机
	/// </summary>
	/// <param name="isPickup">If set to <c>true</c> is pickup.</param>
	public void OnUseShower(bool isPickup)
	{
		// Stops any running fade first so repeated pickups do not stack looping tweens.
		_air.DOKill();
		_air.enabled = isPickup;
		if (isPickup) {
			_air.color = Color.white;
			_air.DOFade(0, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		}
	}

	public void OnAreaTrigger(CollisionTriggerTool tool)
	{
		if (!tool.CurrentCollider) {
			return;
		}

		if (_isAllDone) {
			return;
		}
			
		//启动吹干效果
		if (_inAreaTime == -1) {
			_inAreaTime = Time.time;
			_lastTime = _inAreaTime;
		} else {
			// Adds only the time since the previous call. The call that restarts a stage timer
			// adds nothing, so progress can lag behind the number of finished stages.
			_countTime += (Time.time - _lastTime);
			_lastTime = Time.time;
			//新的显示分数
			float progress = Mathf.Clamp01 (_countTime / _totalTime);
			OnToolProgressUpdate.Invoke (progress);

			if (Time.time - _inAreaTime > _inAreaTargetTime) {
				AnimMessyToWet (_cleanHairIndex);
				_cleanHairIndex++;
				if (_cleanHairIndex < _cleanHair.childCount) {
					_inAreaTime = -1;
					return;
				} else {
					// After the last stage, calls keep coming until accumulated time reaches
					// _totalTime. Stage indexes beyond the child range are ignored by
					// AnimMessyToWet.
					if (progress < 1.0f) {
						return;
					}
					if (!_isAllDone) {
						_toolDoneParticle.Play ();
						AudioManager.Instance.PlaySoundEffect (GameResPath.SFX_SHINY, 1, 0, true);
						_isAllDone = true;
						OnToolDone.Invoke ();
					}
				}
			}
		}
	}

	/// <summary>
	/// 重置头发资源
	/// </summary>
	void ResetHairState()
	{
		_wetHair.gameObject.SetActive (true);
		_cleanHair.gameObject.SetActive (true);

		//吹干
		for (int i = 0; i < _cleanHair.childCount; i++) {
			SpriteRenderer spRender = _cleanHair.GetChild (i).Find ("Long").GetComponent<SpriteRenderer> ();
			Color color = spRender.color;
			spRender.color = new Color (color.r, color.g, color.b, 0);
		}
		for (int i = 0; i < _wetHair.childCount; i++) {
			SpriteRenderer spRender = _wetHair.GetChild (i).GetComponent<SpriteRenderer> ();
			Color color = spRender.color;
			spRender.color = new Color (color.r, color.g, color.b, 1);
		}
	}

	void ShowCleanHairByIndex(Sequence seq,int hairIndex)
	{
		SpriteRenderer spRender = _cleanHair.GetChild (hairIndex).Find ("Long").GetComponent<SpriteRenderer> ();
		if (null != spRender) {
			Color color = spRender.color;
			spRender.color = new Color (color.r, color.g, color.b, 0);
			seq.Append(spRender.DOFade (1, 1.3f).SetEase (Ease.Linear));
		}
	}
	void HideWetHairByIndex(Sequence seq, int hairIndex)
	{
		SpriteRenderer spRender = _wetHair.GetChild (hairIndex).GetComponent<SpriteRenderer> ();
		if (null != spRender) {
			Color color = spRender.color;
			spRender.color = new Color (color.r, color.g, color.b, 1);
			// Join runs this fade alongside the most recently appended clean fade rather than
			// after it.
			seq.Join(spRender.DOFade (0, 1.5f).SetEase (Ease.Linear));
		}
	}

	void AnimMessyToWet(int hairIndex)
	{
		if (hairIndex < 0 || hairIndex >= _cleanHair.childCount|| hairIndex>=_wetHair.childCount) {
			return;
		}

		if (hairIndex == 0) {
			ResetHairState ();
		}

		// Index 0, and any index from 3 up, reveal clean child 0 and hide wet child 0. Index 1
		// reveals clean children 1 and 3 one after another. Index 2 needs at least five clean
		// children.
		var seq = DOTween.Sequence ();
		if (hairIndex == 1) {
			ShowCleanHairByIndex (seq, 1);
			ShowCleanHairByIndex (seq, 3);
		} else if (hairIndex == 2) {
			ShowCleanHairByIndex (seq, 2);
			ShowCleanHairByIndex (seq, 4);
			HideWetHairByIndex (seq, 1);
			HideWetHairByIndex (seq, 2);
		} else {
			ShowCleanHairByIndex (seq, 0);
			HideWetHairByIndex (seq, 0);
		}
	}
}
