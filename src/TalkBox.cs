/*
 * Speech bubble that types text out with a looping typewriter sound and pops its box in or out by
 * scaling. _isShowing holds the intended state, which ShowTalk and HideTalk use to skip the tween
 * when the box already sits at its target scale. Both kill running box tweens first, so a new call
 * replaces an unfinished one. Init starts the box hidden at zero scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TalkBox : MonoBehaviour {

    public RectTransform _talkBox;
    public Text _text;

    bool _isShowing;

    string _soundTypeID;

    public void Init()
    {
        _isShowing = false;
        _talkBox.localScale = Vector3.zero;
    }

    public void SetPosition(Vector2 newPos)
    {
        _talkBox.anchoredPosition = newPos;
    }

    public void ShowTalk(string text, CallbackType.CallbackV callback = null)
    {
        _talkBox.DOKill();

        var t = _talkBox.Find("Text").GetComponent<Text>();
        // A typing sound still running from an earlier text is stopped, as its typing is killed below.
        AudioManager.Instance.StopMusicByGUID(_soundTypeID);
        _soundTypeID = AudioManager.Instance.PlayMusic("TalkBox/typewriting", 1f, true, false, true);

        t.DOKill();

        // Clears the text over 0.1s, then types at 0.04s per character, so 50 characters take 2s;
        // the looping sound stops when typing finishes.
        t.DOText(string.Empty, 0.1f)
            .OnComplete(() =>
            {
                t.DOText(text, 0.04f * text.Length)
                    .OnComplete(() =>
                    {
                        if (!string.IsNullOrEmpty(_soundTypeID))
                        {
                            AudioManager.Instance.StopMusicByGUID(_soundTypeID);
                            _soundTypeID = null;
                        }
                    });
            });

        if (_isShowing)
        {
            // If the box is already shown and fully grown, the callback fires at once with no
            // scale tween, though the new text still types.
            if (_talkBox.localScale.x == 1f)
            {
                _talkBox.localScale = Vector3.one;

                if (callback != null) callback();
                return;
            }
        }
        else
        {
            // Coming from hidden, the box restarts from zero so the pop-in plays in full.
            _talkBox.localScale = Vector3.zero;
        }

        _isShowing = true;

        _talkBox.DOScale(Vector3.one, 0.5f)
            .SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
                if (callback != null) callback();
            });
    }

    public void HideTalk(CallbackType.CallbackV callback = null)
    {
        _talkBox.DOKill();

        if (!_isShowing)
        {
            // If the box is already hidden at zero, the callback fires at once and no tween
            // starts.
            if (_talkBox.localScale.x == 0f)
            {
                _talkBox.localScale = Vector3.zero;
                if (callback != null) callback();

                return;
            }
        }
        else
        {
            _talkBox.localScale = Vector3.one;
        }

        _isShowing = false;

        // Scale is forced to one before shrinking, so an interrupted pop-in still hides from full
        // size over 0.2s.
        _talkBox.localScale = Vector3.one;

        _talkBox.DOScale(Vector3.zero, 0.2f)
            .SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                if (callback != null) callback();
            });
    }
}
