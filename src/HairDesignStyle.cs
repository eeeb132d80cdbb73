/*
 * Hair-style selection step. SelectItem saves the style, fires the start event, starts both smoke
 * effects and the steam sound, and runs the base selection one second later. CheckShowStyle
 * reveals the styled hair at once. Two seconds later it stops the smoke, may play a voice clip and
 * fires the end event. The styled hair cannot be shown until a style has been chosen.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 发型设计
/// </summary>
public class HairDesignStyle : BaseSpriteUpdateTool  
{
	public GameObject _cleanHair;
	public GameObject _styleHair;

	public CallbackType.UnityEventV _onStartChangeHair;
	public CallbackType.UnityEventV _onEndChangeHair;

	public ParticleSystem _smokeLeft;
	public ParticleSystem _smokeRight;

	public AudioClip [] _arrayChangeVO;
	public AudioClip _steamSound;

	private int _currentChangeVOIndex = 0;

	private bool _hasChangeOnece = false;

	void PlayChangeVO(int changeIndex)
	{
		//播放换图语音
		if (changeIndex == 1 || changeIndex == 3 || changeIndex == 5) {

			// Wraps before reading, so clips play in a cycle: with three clips, changes 1, 3, 5, 1
			// play clips 0, 1, 2, 0.
			if (_currentChangeVOIndex >= _arrayChangeVO.Length) {
				_currentChangeVOIndex = 0;
			}
			AudioManager.Instance.PlaySoundEffect (_arrayChangeVO [_currentChangeVOIndex], 1, 0);
			_currentChangeVOIndex++;
		}
	}

	public void CheckShowStyle(int changeIndex)
	{
		Sequence seq = DOTween.Sequence ();
		seq.AppendInterval (2.0f);
		seq.AppendCallback (()=>{
			_smokeLeft.Stop();
			_smokeRight.Stop();
			PlayChangeVO(changeIndex);
			_onEndChangeHair.Invoke();
		});
		if (!_styleHair.activeSelf) {
			ShowStyleHair (true);
		}
	}

	protected override void SelectItem(int index)
	{
		_hasChangeOnece = true;
		SingletonKit<HairDesignData>.Instance.SetStyle (index);
		_onStartChangeHair.Invoke ();
		_smokeLeft.Play();
		_smokeRight.Play();
		AudioManager.Instance.PlaySoundEffect (_steamSound, 1, 0);
		Sequence seq = DOTween.Sequence ();
		seq.AppendInterval (1.0f);
		seq.AppendCallback (()=>{
			base.SelectItem(index);
		});

	}
	protected override void SelectReset()
	{
		SingletonKit<HairDesignData>.Instance.SetStyle (0);
		ShowStyleHair (false);
	}
	public void ShowStyleHair(bool isShow)
	{
		// Requests to show the styled hair are ignored until SelectItem has run once.
		if (isShow && !_hasChangeOnece) {
			return;
		}
		_styleHair.SetActive (isShow);
		_cleanHair.SetActive (!isShow);
	}

	public bool IsStyleShowing()
	{
		return _styleHair.activeSelf;
	}
}
