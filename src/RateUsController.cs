/*
 * Rate-us popup: Why swaps to the second frame and buttons and replays a scale-in, while Rate Us
 * hands off to PluginManager.
 */
using UnityEngine;
using DG.Tweening;

public class RateUsController : PopupViewKit {

    public GameObject _frame1;
    public GameObject _frame2;

    public GameObject _btnWhy;
    public GameObject _btnNotNow;

    protected override void Init()
    {
        base.Init();
    }

    public void OnClickWhy()
    {
        _frame1.SetActive(false);
        _frame2.SetActive(true);

        _btnWhy.SetActive(false);
        _btnNotNow.SetActive(true);

        AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_POPUP_OPEN, 1f, 0f, true);
        // From() tweens from half size back to the current scale over 0.5s.
        _popup.transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.5f)
            .From()
            .SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
            });
    }

    public void OnClickRateUs()
    {
        PluginManager.Instance.RateUs();
    }
}
