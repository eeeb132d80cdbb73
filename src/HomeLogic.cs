/*
 * Plays the home screen intro. The model plays its entry animation and then loops, and the title
 * animates 0.4 s later. After another second, the caller's callback runs and a play button pops in
 * and keeps wobbling. Init must run first so the button's scale is remembered and it starts
 * hidden.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class HomeLogic : MonoBehaviour
{
	[Header("Anim")]
	public SkeletonGraphic _title;
	public SkeletonGraphic _model;

	[Header("Button Play")]
	public RectTransform _btnPlay;

	private Vector3 _btnPlayScale = Vector3.one;

	private CallbackType.CallbackV _callback;

	public void Init()
	{
		_btnPlayScale = _btnPlay.localScale;
		_btnPlay.localScale = Vector3.zero;
	}

	public void ShowAnim(CallbackType.CallbackV callback = null)
	{
		_callback = callback;
		Sequence seq = DOTween.Sequence ();
		seq.AppendCallback (() => {
			// When the first animation completes, the model switches to a looping one on the same
			// track.
			_model.AnimationState.SetAnimation (0, "jinru", false).Complete += (TrackEntry trackEntry) => {
				_model.AnimationState.SetAnimation (0, "huxi", true);
			};
		});
		seq.AppendInterval(0.4f);
		seq.AppendCallback (() => {
			_title.AnimationState.SetAnimation (0, "jinru", false);
		});
		seq.AppendInterval(1.0f);
		seq.AppendCallback (() => {
			if(_callback!=null)
			{
				_callback();
			}
			ShowBtnPlay();
		});
	}

	private void ShowBtnPlay()
	{
		Sequence seq = DOTween.Sequence ();
		seq.Append (_btnPlay.transform.DOScale (_btnPlayScale, 0.8f));
		seq.AppendCallback (()=>{
			// With a saved scale of 1, the button wobbles between (0.8, 1.1) and (1.2, 0.9); each
			// half cycle takes 0.5 s.
			_btnPlay.localScale = _btnPlayScale + new Vector3(-0.2f,0.1f,0.0f);
			_btnPlay.DOScale(_btnPlayScale + new Vector3(0.2f,-0.1f,0.0f), 0.5f).SetLoops (-1, LoopType.Yoyo);
		});
	}
}
