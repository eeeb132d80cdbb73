/*
 * Runs the hair-design tool bench. It locks every mission tool, unlocks them one at a time as
 * MissionController reports done marks, and reacts to the count of finished missions (1, 4, 9) by
 * disabling tools, sliding the bench to its second page or switching to the helmet view. Helmet
 * and hair views are swapped by DOTween sequences that cover input with the block view, reframe
 * the model and trade the two buttons. Bench and sidebar changes run through callbacks, so
 * follow-up checks happen only after those callbacks fire. OnClickNext saves HairDesignData and
 * fires OnAllDone.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class HairDesignLogic : MonoBehaviour {
    public HairDesignUI _uiController;
    public HairDesignHairChange _hairDesignHairChange;


    //--------------------------------------------
    [Space]
    public MissionController _missionController;
    public GameObject[] _arrayMissionObj;
    /// <summary>
    /// Index into _arrayMissionObj of the most recently unlocked tool. It is pre-incremented on
    /// each unlock, and UnlockBenchTool ignores indices past the end.
    /// </summary>
    private int _bencToolUnlockIndex = 0;
    //--------------------------------------------


    // for bench tool control
    [Space]
    public BenchController _benchController;
    public SidebarController _sidebarController;
    public RectTransform _benchTool;
    /// <summary>
    /// Set when four missions are done, so the bench slides right and the first four tools are
    /// disabled only once.
    /// </summary>
    private bool _hasTipRight = false;

    public KTButton _toolHelmet;
    public KTButton _btnToHelmet;
    public KTButton _btnToHair;
    public GameObject _btnBarClose;

    [Space]
    [SerializeField]
    protected UnityEvent _onAllDone = new UnityEvent();
    public UnityEvent OnAllDone {
        get { return _onAllDone; }
    }

    // for single bar item
    [Space]
    public RectTransform _barItemDye;
    public RectTransform _barItemStyle;

    // for update hair tool
    [Space]
    public CollisionTriggerTool[] _arrayToolUpdateHair;

    [Space]
    public Transform _model;
    public Transform _helmet;

    public AudioClip _helmetStartVO;
    /// <summary>
    /// Makes the helmet start voice play only the first time the helmet is shown.
    /// </summary>
    private bool _hasPlayHelmetStartVO = false;

    // for paint
    [Space]
    public GameObject _paintProgress;
    public Image _paintProgressBar;
    public Image _fingerTip;
    bool _isDone = false;
    /// <summary>
    /// Set by SetToShowTipShower and consumed by the next ShowToolBenchAndCheckDone, which then
    /// shows the finger tip and skips unlocking.
    /// </summary>
    bool _toShowTipShower = false;
    bool _hasDisableBubble = false;
    bool _hasDisableConditioner = false;
    bool _hasShowHelmetBtn = false;
    /// <summary>
    /// Set by SetConditionerCleanDone. When true, the next ShowToolBenchAndCheckDone unlocks one
    /// tool and returns without calling CheckToolDone.
    /// </summary>
    bool _isConditionerCleanDone = false;



    /// <summary>
    /// True while the bench sits at anchored x 0, false after it slides to x -673.
    /// </summary>
    private bool _isPageOne = true;


    /// <summary>
    /// Every tool is locked first, and then only the one at the current unlock index (0 on the
    /// first run) is unlocked again.
    /// </summary>
    public void Init() {
        _hairDesignHairChange.Init();
        InitTool();
        //---------------------
        LockBenchTool();
        UnlockBenchTool(_bencToolUnlockIndex);
    }

    private void InitTool() {
    }

    //---------------------------------------------------------------
    private void LockBenchTool() {
        for (int i = 0; i < _arrayMissionObj.Length; i++) {
            GameObject g = _arrayMissionObj[i];
            RectTransform rt = g.GetComponent<RectTransform>();
            _missionController.LockBenchTool(rt);
        }
    }

    private void UnlockBenchTool(int index) {
        // Unlocks past the last tool do nothing, so extra done marks at the end need no special
        // case.
        if (index >= _arrayMissionObj.Length) {
            return;
        }

        GameObject g = _arrayMissionObj[index];
        RectTransform rt = g.GetComponent<RectTransform>();
        _missionController.UnlockBenchTool(rt);
    }

    public void OnClickBenchLeft() {
        if (_isPageOne) {
            return;
        }

        _uiController.ShowBlockView();

        // The page flag flips before the 0.5 s slide starts, so a repeat click returns early. The
        // block view is lifted in OnComplete.
        _isPageOne = true;
        _benchTool.DOAnchorPosX(0.0f, 0.5f).OnComplete(() => {
            _uiController.HideBlockView();
        });
    }

    public void OnClickBenchRight() {
        if (!_isPageOne) {
            return;
        }

        _uiController.ShowBlockView();

        _isPageOne = false;
        _benchTool.DOAnchorPosX(-673.0f, 0.5f).OnComplete(() => {
            _uiController.HideBlockView();
        });
    }


    /// <summary>
    /// Each mission object that CheckShowDoneMark reports true for advances the index and unlocks
    /// the next tool, so two marks in one pass unlock two tools. Passing false skips unlocking
    /// only. The chain then acts once per threshold, and any other count, or a threshold already
    /// handled, falls through to CheckMissionAllDone. For example, with 4 done and _hasTipRight
    /// already set, the call ends in CheckMissionAllDone.
    /// </summary>
    private void CheckToolDone(bool isUnlockNext = true) {
        for (int i = 0; i < _arrayMissionObj.Length; i++) {
            GameObject g = _arrayMissionObj[i];

            bool b = _missionController.CheckShowDoneMark(g);
            if (b && isUnlockNext) {
                UnlockBenchTool(++_bencToolUnlockIndex);
            }
        }

        if (_missionController._currentMissionDone == 1 && !_hasDisableBubble) {
            _hasDisableBubble = true;
            //disable bubble
            _arrayMissionObj[0].GetComponent<Image>().raycastTarget = false;
        }
        else if (_missionController._currentMissionDone == 4 && !_hasTipRight) {
            _hasTipRight = true;
            //disable tool
            for (int i = 0; i < 4; i++) {
                _arrayMissionObj[i].GetComponent<Image>().raycastTarget = false;
            }


            OnClickBenchRight();
        }
        else if (_missionController._currentMissionDone == 9 && !_hasShowHelmetBtn) {
            _hasShowHelmetBtn = true;
            OnClickToHelmet();
            _uiController.ShowBtnNext();
        }
        else {
            CheckMissionAllDone();
        }
    }

    /// <summary>
    /// Latches _isDone the first time MissionController reports every mission done; later calls
    /// return early.
    /// </summary>
    private void CheckMissionAllDone() {
        if (_missionController.IsAllMissionDone()) {
            if (_isDone) {
                return;
            }

            _isDone = true;
        }
    }

    /// <summary>
    /// An active button is left alone. Otherwise any tween on it is stopped and it pops from scale
    /// 0 to 1 over 0.5 s with an overshoot.
    /// </summary>
    private void ShowBtn(RectTransform btn) {
        if (btn.gameObject.activeSelf) {
            return;
        }

        btn.DOKill();
        btn.gameObject.SetActive(true);
        btn.localScale = Vector3.zero;
        btn.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// The button stays active through the 0.5 s shrink and is deactivated only in OnComplete, so a
    /// ShowBtn during the shrink returns early.
    /// </summary>
    private void HideBtn(RectTransform btn) {
        if (!btn.gameObject.activeSelf) {
            return;
        }

        btn.DOKill();
        btn.localScale = Vector3.one;
        btn.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
            btn.gameObject.SetActive(false);
        });
    }


    //--------------------------------------------------------------
    public void OnClickToHelmet() {
        _uiController.ShowBlockView();
        Sequence sequence = DOTween.Sequence();

        sequence.AppendCallback(() => {
            _btnBarClose.SetActive(false);
            FocusHelmet();
            _toolHelmet.OnAnimDone.Invoke();
        });
        sequence.AppendInterval(1.0f);
        sequence.AppendCallback(() => {
            _toolHelmet.GetComponent<HairDesignStyle>().ShowStyleHair(true);
        });
        sequence.AppendInterval(1.5f);

        sequence.AppendCallback(() => {
            HideBtn(_btnToHelmet.GetComponent<RectTransform>());
        });
        sequence.AppendInterval(1.0f);
        sequence.AppendCallback(() => {
            ShowBtn(_btnToHair.GetComponent<RectTransform>());
            _uiController.HideBlockView();
        });
    }

    /// <summary>
    /// Timeline: at 1 s the model reframes, the close button returns, the helmet rises, the bench
    /// shows with its checks and the style hair hides. At 2.5 s the to-hair button shrinks, and at
    /// 3.5 s the to-helmet button returns and input is unblocked.
    /// </summary>
    public void OnClickToHair() {
        _uiController.ShowBlockView();
        Sequence sequence = DOTween.Sequence();

        sequence.AppendInterval(1.0f);
        sequence.AppendCallback(() => {
            FocusModel();
            _btnBarClose.SetActive(true);
            SetHelmetShow(false);
            ShowToolBenchAndCheckDone();
        });
        sequence.AppendCallback(() => {
            _toolHelmet.GetComponent<HairDesignStyle>().ShowStyleHair(false);
        });
        sequence.AppendInterval(1.5f);
        
        sequence.AppendCallback(() => {
            HideBtn(_btnToHair.GetComponent<RectTransform>());
        });
        sequence.AppendInterval(1.0f);
        sequence.AppendCallback(() => {
            ShowBtn(_btnToHelmet.GetComponent<RectTransform>());
            _uiController.HideBlockView();
        });
    }


    public void OnClickNext() {
        _uiController.ShowBlockView();

        // When no style is showing, style 0 is stored before the save.
        if (!_toolHelmet.GetComponent<HairDesignStyle>().IsStyleShowing()) {
            SingletonKit<HairDesignData>.Instance.SetStyle(0);
        }

        SingletonKit<HairDesignData>.Instance.Save();
        OnAllDone.Invoke();
    }
    //------------------------------------

    private void HideBarShowBench(CallbackType.CallbackV callback) {
        _sidebarController.SetShowBarSimpleWithCallback(false, (bool bArgu) => {
            _benchController.SetShowBenchWithCallback(true, (bool isShow) => {
                callback.Invoke();
            });
        });
    }


    /// <summary>
    /// With the conditioner-clean flag set, the flag clears, the next tool unlocks and tools 1 and
    /// 2 lose raycasts on the first such pass, and the method returns. Otherwise a pending tip
    /// request shows the finger tip and makes CheckToolDone run without unlocking.
    /// </summary>
    public void ShowToolBenchAndCheckDone() {
        HideBarShowBench(() => {
            if (_isConditionerCleanDone) {
                _isConditionerCleanDone = false;

                UnlockBenchTool(++_bencToolUnlockIndex);
                CheckMissionAllDone();

                if (!_hasDisableConditioner) {
                    _hasDisableConditioner = true;
                    //disable tool
                    _arrayMissionObj[1].GetComponent<Image>().raycastTarget = false;
                    _arrayMissionObj[2].GetComponent<Image>().raycastTarget = false;
                }
                return;
            }

            bool unlockNext = true;
            if (_toShowTipShower) {
                _toShowTipShower = false;
                TipShower();
                unlockNext = false;
            }

            CheckToolDone(unlockNext);
        });
    }

    /// <summary>
    /// The Image's enabled state is the guard, so repeat calls while the tip shows do nothing.
    /// Otherwise the tip is placed at a fixed spot and pulses between scale 1 and 1.2 every 0.3 s
    /// with no loop limit.
    /// </summary>
    private void TipShower() {
        if (_fingerTip.enabled) {
            return;
        }

        _fingerTip.enabled = true;
        RectTransform tip = _fingerTip.GetComponent<RectTransform>();
        tip.DOKill();
        tip.anchoredPosition = new Vector2(-26.0f, -382.0f);
        tip.localScale = Vector3.one;
        tip.DOScale(1.2f, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    public void UpdateHairTool() {
        for (int i = 0; i < _arrayToolUpdateHair.Length; i++) {
            CollisionTriggerTool tool = _arrayToolUpdateHair[i];
            tool.RefreshCollidersList();
        }
    }

    public void SetToShowTipShower() {
        _toShowTipShower = true;
    }

    public void SetConditionerCleanDone() {
        _isConditionerCleanDone = true;
    }

    public void HideFingerTip() {
        _uiController.HideTargetTipRT(_fingerTip);
    }

    //------------
    public void ShowToolBench(CallbackType.CallbackV callback = null) {
        _benchController.SetShowBenchWithCallback(true, (bool isShow) => {
            if (callback != null) {
                callback();
            }
        }, 4);
    }

    public void ShowDyeSidebar() {
        // The bench is hidden first, and the dye bar opens from its callback.
        _benchController.SetShowBenchWithCallback(false, (bool isShow) => {
            _sidebarController.SetShowBar(true, _barItemDye);
        });
    }


    /// <summary>
    /// Showing hides the bench, plays the start voice once, lowers the helmet over 1 s and then
    /// opens the style bar. Hiding only raises the helmet and leaves the bench and bar as they are.
    /// </summary>
    public void SetHelmetShow(bool isShow) {
        if (isShow) {
            _benchController.SetShowBenchWithCallback(false, (bool bArgu) => {

                if (!_hasPlayHelmetStartVO) {
                    _hasPlayHelmetStartVO = true;
                    AudioManager.Instance.PlaySoundEffect(_helmetStartVO);
                }

                // 8.12f => 2.36f
                _helmet.DOLocalMoveY(2.36f, 1.0f, false).OnComplete(() => {
                    _sidebarController.SetShowBar(true, _barItemStyle);
                });
            });
        }
        else {
            _helmet.DOLocalMoveY(8.12f, 1.0f, false);
        }
    }

    //-----------------------
    public void SetPaintProgressShow(bool isShow) {
        _paintProgress.SetActive(isShow);
    }

    public void SetPaintProgressBar(float percentage) {
        // Image clamps fillAmount to 0–1, so percentage is used as a fraction.
        _paintProgressBar.fillAmount = percentage;
    }

    //-----------------------

    private void FocusModel() {
        // Returns early when the x scale already equals 1. The move to (0, -0.85) and the scale
        // run together over 1 s, and z scale stays 1.
        Vector3 posModel = new Vector3(0.0f, -0.85f, 0.0f);
        float fScale = 1.0f;
        if (_model.localScale.x == fScale) {
            return;
        }


        Sequence sequence = DOTween.Sequence();
        sequence.Append(_model.DOLocalMove(posModel, 1.0f, false));
        sequence.Join(_model.DOScale(new Vector3(fScale, fScale, 1.0f), 1.0f));
    }

    private void FocusHelmet() {
        // Same as FocusModel but targets (0.1, -1.49) at scale 0.85, skipping when x scale is
        // already 0.85.
        Vector3 posModel = new Vector3(0.1f, -1.49f, 0.0f);
        float fScale = 0.85f;
        if (_model.localScale.x == fScale) {
            return;
        }


        Sequence sequence = DOTween.Sequence();
        sequence.Append(_model.DOLocalMove(posModel, 1.0f, false));
        sequence.Join(_model.DOScale(new Vector3(fScale, fScale, 1.0f), 1.0f));
    }
}
