/*
 * Runs an opening story scene as a chain of DOTween sequences. A ringing phone slides in, and
 * tapping its message brings up Mia's spoken line. Mia's next button then moves her into a chat
 * layout and reveals three numbered answer boxes. Picking one plays Jessica's reply, Mia's
 * suggestion and Jessica's agreement on a timed schedule. Init must run first, because it sets the
 * half view width that every side-anchored position is computed from.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OpenStoryLogic : MonoBehaviour
{
    public CallbackType.UnityEventV _storyDone;

    public OpenStoryUI _uiController;

    public CanvasScaler _canvasScaler;

    [Header("Phone")]
    public RectTransform _phone;
    public RectTransform _phoneMsg;
    public GameObject _phoneBar;
    public GameObject _btnNext;
    public AudioClip _phoneRingEffect;
    /// <summary>
    /// Handle returned by the music player for the looping ring, kept so ShowMiaText can stop
    /// exactly that track; it stays null when the scene starts past the phone step.
    /// </summary>
    string _phoneRingID;

    [Header("Mia")]
    public RectTransform _mia;
    public RectTransform _miaIcon;
    public RectTransform _miaName;
    public TalkBox _miaText;
    public TalkBox _miaTalkBox;
    public RectTransform _miaBtnNext;
    public AudioClip _miaVO1;
    public AudioClip _miaVO2;

    [Header("Jessica")]
    public RectTransform _jessica;
    public TalkBox _jessicaTalkBox;
    public AudioClip _jessicaVO1;
    public AudioClip _jessicaVO2;
    public AudioClip _jessicaVO3;
    public AudioClip _jessicaVO4;
    public RectTransform _jessicaCheck;
    public TalkBox _jessicaTalkBoxCheck;

    [Header("CheckBox")]
    public GameObject _checkBox;

    /// <summary>
    /// Half the visible canvas width in reference units. Speakers are placed relative to it so they
    /// hug the screen edges on any aspect ratio.
    /// </summary>
    float _halfViewWidth;
    /// <summary>
    /// Set once by StoryFinished so that repeated skip taps fire _storyDone only a single time.
    /// </summary>
    bool _isAllDone = false;

    string _miaText1 = "Hi Jessica, We are having a charity ball next week, will you come?";

    public void Init()
    {
        var refSize = _canvasScaler.referenceResolution;
        var screen = new Vector2(Screen.width, Screen.height);
        // Width is derived from the reference height scaled by the real aspect ratio. For example,
        // a 1080x1920 screen with reference height 1920 gives 1080/1920*1920/2 = 540.
        _halfViewWidth = screen.x / screen.y * refSize.y / 2f;

        _phoneMsg.localScale = Vector3.zero;
        _phoneBar.SetActive(false);

        _mia.gameObject.SetActive(false);
        _miaTalkBox.gameObject.SetActive(false);

        _checkBox.gameObject.SetActive(false);
    }
    public void ShowPhone()
    {
        // The ring is started as looping music, not as a one-shot effect, so it keeps sounding
        // until ShowMiaText stops it by ID.
        _phoneRingID = AudioManager.Instance.PlayMusic(_phoneRingEffect, 1, true);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(_phone.DOAnchorPosX(0, 1).SetEase(Ease.OutBack));
        sequence.Append(_phoneMsg.DOScale(1, 0.5f).SetEase(Ease.OutBack));
        sequence.AppendCallback(() => {
            // Loops of -1 repeat the shake forever, so the message keeps wobbling until the phone
            // is clicked away.
            _phoneMsg.DOShakeRotation(1.2f, 90f, 10, 90).SetEase(Ease.Linear).SetLoops(-1);
        });
    }

    public void ShowMiaText()
    {
        // The ring ID is empty when the scene starts at the Text or CheckBox step, because
        // ShowPhone never ran.
        if (!string.IsNullOrEmpty(_phoneRingID))
        {
            AudioManager.Instance.StopMusicByGUID(_phoneRingID);
        }

        _mia.gameObject.SetActive(true);
        // The portrait, text and button are zeroed here so the sequence can grow them in one after
        // another: Mia first, then her line and voice, and the next button three seconds later.
        _mia.localScale = Vector3.zero;
        _miaText.transform.localScale = Vector3.zero;
        _miaBtnNext.localScale = Vector3.zero;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(_mia.DOScale(1, 0.7f).SetEase(Ease.Linear));
        sequence.AppendCallback(() =>
        {
            _miaText.ShowTalk(_miaText1);
            AudioManager.Instance.PlaySoundEffect(_miaVO1);
        });
        sequence.AppendInterval(3);
        sequence.Append(_miaBtnNext.DOScale(1, 0.7f).SetEase(Ease.OutBack));
    }

    public void ShowCheckBox()
    {
        _phoneBar.SetActive(true);
        _mia.gameObject.SetActive(true);

        _miaBtnNext.gameObject.SetActive(false);
        _miaName.gameObject.SetActive(false);
        var text = _miaText.GetComponent<RectTransform>();
        // Mia's icon sits 113 units inside the left edge, with her bubble 357 units further right.
        // With a half width of 540 that gives -427 and -70.
        float miaBaseX = -_halfViewWidth + 113f;
        float miaTalkBoxPosX = miaBaseX + 357f;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(_miaIcon.DOAnchorPos(new Vector2(miaBaseX, 340), 1));
        sequence.Join(_miaIcon.DOScale(0.45f, 1));
        sequence.Join(text.DOAnchorPos(new Vector2(miaTalkBoxPosX, 337), 1));
        sequence.Join(text.DOScale(0.76f, 1));
        sequence.AppendCallback(() => {
            _miaText.gameObject.SetActive(false);
            _miaTalkBox.gameObject.SetActive(true);
            // The static talk box takes the bubble's final x and the same sentence, so swapping it
            // in for the animated text looks seamless.
            SetX(_miaTalkBox.GetComponent<RectTransform>(), miaTalkBoxPosX);
            _miaTalkBox._text.text = _miaText1;
        });

        _checkBox.gameObject.SetActive(true);
        for (int i = 1; i < 4; i++)
        {
            // Children named "1" to "3" are looked up by index. OnClickCheckBox later parses the
            // same names back into the chosen answer.
            var checkbox = _checkBox.transform.Find(string.Format("{0}", i)).GetComponent<RectTransform>();
            checkbox.gameObject.SetActive(false);
            // The callback uses this iteration's checkbox variable, so each box shows up on its
            // own, 0.3 seconds apart, after Mia's move.
            sequence.AppendCallback(() => {
                checkbox.gameObject.SetActive(true);
                AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_BENCHBAR_MOVE_IN, 1, 0, true);
            });
            sequence.AppendInterval(0.3f);
        }
    }

    void SetX(RectTransform rt, float x)
    {
        var pos = rt.anchoredPosition;
        pos.x = x;
        rt.anchoredPosition = pos;
    }

    public void OnClickPhoneMsg()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(_phone.DOScale(0, 0.3f));
        sequence.AppendCallback(() => {
            ShowMiaText();
        });
    }

    public void OnClickMiaNext()
    {
        ShowCheckBox();
    }

    public void OnClickCheckBox(GameObject target)
    {
        _uiController.ShowBlockView();
        _mia.gameObject.SetActive(false);
        _checkBox.gameObject.SetActive(false);

        // int.Parse throws if the clicked object's name is not a number; any value other than 2 or
        // 3 falls back to the first voice line.
        var index = int.Parse(target.name);
        var vo = _jessicaVO1;
        if (index == 2)
        {
            vo = _jessicaVO2;
        }
        else if (index == 3)
        {
            vo = _jessicaVO3;
        }

        // Jessica's first reply repeats the label text of the box that was picked.
        var text0 = target.transform.Find("Text").GetComponent<Text>().text;
        var text1 = "So let's go to hair salon set a new hair and go shopping buy some gorgeous outfits?";
        var text2 = "Ok. That's a good idea.";
        // These positions mirror Mia's placement on the right edge: 113 units inside it, with the
        // bubble 357 units toward the centre.
        float jessicaBaseX = _halfViewWidth - 113f;
        float jessicaTalkBoxPosX = jessicaBaseX - 357f;

        // The timeline runs Jessica's chosen reply at 0 s, Mia's suggestion at 3 s and Jessica's
        // agreement at 8 s. Input stays blocked until 10 s, when the next button appears.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendCallback(() =>
        {
            _jessicaCheck.gameObject.SetActive(true);            
            SetX(_jessicaCheck.Find("Icon").GetComponent<RectTransform>(), jessicaBaseX);
            SetX(_jessicaTalkBoxCheck.GetComponent<RectTransform>(), jessicaTalkBoxPosX);
            _jessicaTalkBoxCheck.ShowTalk(text0);
            AudioManager.Instance.PlaySoundEffect(vo);
        });
        sequence.AppendInterval(3);
        sequence.AppendCallback(() =>
        {
            _mia.anchoredPosition = new Vector2(0, -298f);
            _mia.gameObject.SetActive(true);
            _miaTalkBox.ShowTalk(text1);
            AudioManager.Instance.PlaySoundEffect(_miaVO2);
        });
        sequence.AppendInterval(5);
        sequence.AppendCallback(() =>
        {
            _jessica.gameObject.SetActive(true);
            SetX(_jessica.Find("Icon").GetComponent<RectTransform>(), jessicaBaseX);
            SetX(_jessicaTalkBox.GetComponent<RectTransform>(), jessicaTalkBoxPosX);
            _jessicaTalkBox.ShowTalk(text2);
            AudioManager.Instance.PlaySoundEffect(_jessicaVO4);
        });
        sequence.AppendInterval(2);
        sequence.AppendCallback(() =>
        {
            _btnNext.SetActive(true);
            _uiController.HideBlockView();
        });
    }

    void StoryFinished()
    {
        // Once set, the guard makes later calls return early, so the block view and the completion
        // event are not triggered again.
        if (_isAllDone)
            return;

        _uiController.ShowBlockView();
        _isAllDone = true;
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(0.3f);
        sequence.AppendCallback(() => {
            _btnNext.SetActive(false);
        });
        sequence.AppendInterval(0.7f);
        sequence.AppendCallback(() =>
        {
            _storyDone.Invoke();
        });
    }

    public void OnClickSkip()
    {
        StoryFinished();
    }
}
