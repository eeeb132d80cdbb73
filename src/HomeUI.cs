/*
 * Adjusts the home screen buttons for no-ads and full unlocks. CheckHideShop slides the bottom
 * buttons off-screen, hides the simulated banner and moves More Games to y 200. UpdateAfterShow
 * makes the same move after one second. The flag lets CheckHideShop move the button only after
 * UpdateAfterShow has run.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class HomeUI : GameUIKit
{

	[Space]
	public RectTransform _leftBottomBtns;
	public RectTransform _rightBottomBtns;

	public RectTransform _btnMoreGames;
	private bool _hasInitBtnMoreGamesPos = false;

	public void UpdateAfterShow()
	{
		// The flag is set before the early return, so a later CheckHideShop can place the button
		// even when no unlock holds yet.
		_hasInitBtnMoreGamesPos = true;
		if (!SingletonKit<LockManager>.Instance.IsNoAdsUnlocked()
			&& !SingletonKit<LockManager>.Instance.IsAllUnlock()) {
			return;
		}

		Sequence uiTween = DOTween.Sequence();
		// The button moves to y 200 one second after the screen is shown.
		uiTween.AppendInterval(1.0f);
		uiTween.AppendCallback(() =>
		{
			var tmp_pos = _btnMoreGames.anchoredPosition;
			_btnMoreGames.anchoredPosition = new Vector2(tmp_pos.x, 200);
		});
	}
	
	public override void CheckHideShop(GameObject[] arrayLockItem)
	{
		base.CheckHideShop(null);
		if (SingletonKit<LockManager>.Instance.IsNoAdsUnlocked()
			|| SingletonKit<LockManager>.Instance.IsAllUnlock()) {

            RectTransform[] hideTargets = 
            {
                _buttonManager._btnPrivacyPolicy,
                _buttonManager._btnFacebook,
                _buttonManager._btnMute,
                _buttonManager._btnShop,
				_buttonManager._btnRateUs,
            };
            foreach(var target in hideTargets){
                // Each button slides to y -110 over 0.5 s at a linear pace.
                target.DOAnchorPosY(-110, 0.5f).SetEase(Ease.Linear);
            }



            if (_hasInitBtnMoreGamesPos) {
				var tmp_pos = _btnMoreGames.anchoredPosition;
				_btnMoreGames.anchoredPosition = new Vector2(tmp_pos.x, 200);
			}

			HideSimulateBanner();
		}
		if (SingletonKit<LockManager>.Instance.IsAllUnlock()) {
			// Order matters here: Facebook takes Mute's old spot before Mute takes Shop's, which
			// shifts both buttons one slot along.
			_buttonManager._btnFacebook.anchoredPosition = _buttonManager._btnMute.anchoredPosition;
			_buttonManager._btnMute.anchoredPosition = _buttonManager._btnShop.anchoredPosition;
		}
	}
}
