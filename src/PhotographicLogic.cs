/*
 * Drives a three-stage photo shoot. DOTween sequences walk the Spine model between fixed x
 * positions while the stage handler scrolls in step; at each stop the model loops random poses and
 * a capture button appears. Capturing renders the capture camera into one sprite shared by the
 * frame and edit views. Tapping the frame swaps to the edit view, where the bench and sidebar
 * select one decoration tool at a time. Closing the bench re-captures the edited view so it can be
 * saved through the plugin manager. _currentStageIndex and the _hasShow flags are the shared state
 * that Next, Back, Capture and Done read to choose the next buttons and walks.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PhotographicLogic : MonoBehaviour
{
    public PhotographicUI _uiController;
    public AudioClip _doneVO;
    public PhotographicStageHandler _stageHandler;
    public RectTransform _btnBack;

    [Space]
    public BenchController _benchController;
    public SidebarController _sidebarController;

    [Space]
    public RectTransform _barItemGlasses;
    public RectTransform _barItemHeadwear;
    public RectTransform _barItemSticker;
    public RectTransform _barItemPen;

    public ToolDecorations _toolGlasses;
    public ToolDecorations _toolHeadwear;
    public ToolDecorations _toolSticker;
    public PhotographicPen _toolPen;
    public Image _fingerTip;
    public ParticleSystem _toolDoneParticle;

    [Space]
    public Camera _captureCamera;
    public RectTransform _btnCapture;
    public SkeletonAnimation _model;
    public SkeletonAnimation _npc1;
    public SkeletonAnimation _npc2;
    public SkeletonAnimation _npc3;
    public AudioClip _walkSoundEffect;
    /// <summary>
    /// GUID returned by the audio manager for the looping walk sound; SetModelWalk(false) uses it
    /// to stop that loop.
    /// </summary>
    private string _walkSoundID;

    [Space]
    public Camera _editCamera;
    public Transform _editView;
    public SpriteRenderer _editImage;
    public RectTransform _btnSave;
    public RectTransform _btnDone;

    [Space]
    public Transform _frameView;
    public SpriteRenderer _frameImage;
    public Image _tapFrameArea;

    [Space]
    [SerializeField] protected UnityEvent _onAllDone = new UnityEvent();
    public UnityEvent OnAllDone => _onAllDone;

    /// <summary>
    /// Walk speed in local units per second; each walk lasts its distance divided by this value.
    /// </summary>
    private float _speed = 3f;
    /// <summary>
    /// Pool of pose numbers not yet played; GetPoseAnimName draws from it and refills it when
    /// empty.
    /// </summary>
    private List<int> _listPose = new List<int>();
    private int[] _arrayPose = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
    /// <summary>
    /// Set to 1, 2 or 3 only at the end of a walk sequence, so it stays -1 until the first walk
    /// finishes and keeps the previous stage during a walk.
    /// </summary>
    private int _currentStageIndex = -1;
    private bool _isDone;
    private bool _isGlassesSelected;
    private bool _isHeadwearSelected;
    private bool _isStickerSelected;
    private bool _isPenSelected;
    private bool _hasShowBtnBack;
    private bool _hasShowBtnCapture;
    private bool _hasShowBtnSave;

    /// <summary>
    /// Subscribes to the plugin's save results while enabled; OnDisable removes the same handlers,
    /// so a disabled object gets no save callbacks.
    /// </summary>
    void OnEnable()
    {
        PluginManager.Instance.OnImageSaveSuccessed += OnImageSaveSuccessed;
        PluginManager.Instance.OnImageSaveFailed += OnImageSaveFailed;
    }

    void OnDisable()
    {
        PluginManager.Instance.OnImageSaveSuccessed -= OnImageSaveSuccessed;
        PluginManager.Instance.OnImageSaveFailed -= OnImageSaveFailed;
    }

    /// <summary>
    /// Both save handlers show a dialog and hide the block view that OnClickSave shows before
    /// saving.
    /// </summary>
    private void OnImageSaveFailed()
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Fail to save. This app does not have the access to your photos or videos.");
        _uiController.HideBlockView();
    }

    private void OnImageSaveSuccessed()
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Photo saved in album.");
        _uiController.HideBlockView();
    }

    public void InitBeforePreload()
    {
        _stageHandler.InitPreloadItem();
    }

    /// <summary>
    /// Sets up the tools and the model skin, then moves the edit view off screen before play
    /// starts.
    /// </summary>
    public void Init()
    {
        InitTool();
        _model.GetComponent<ModelHandler>().InitModelSkin();
        SetEditViewVisible(false);
    }

    private void InitTool()
    {
    }

    /// <summary>
    /// Stopping only stops the looping sound and leaves the animation in place; each walk sequence
    /// sets the idle animation itself right after.
    /// </summary>
    private void SetModelWalk(bool isWalk)
    {
        if (!isWalk)
        {
            if (!string.IsNullOrEmpty(_walkSoundID))
            {
                AudioManager.Instance.StopMusicByGUID(_walkSoundID);
            }
            return;
        }

        _model.AnimationState.SetAnimation(0, "walk", true);
        _walkSoundID = AudioManager.Instance.PlayMusic(_walkSoundEffect, 1, true);
    }

    /// <summary>
    /// Keeps the scale magnitude and flips only its sign: negative x when facing right, positive
    /// otherwise.
    /// </summary>
    private void SetModelOrientation(bool isToRight)
    {
        float scaleX = Mathf.Abs(_model.transform.localScale.x) * (isToRight ? -1 : 1);
        _model.transform.SetLocalScaleX(scaleX);
    }

    /// <summary>
    /// Walks the model to x 1.01. Coming back from stage 2 it walks leftwards while the stage
    /// handler scrolls back over the same duration; from the start it walks in from the left with
    /// no scroll. Example from stage 2 at x 7.4: distance 6.39, time 6.39 / 3 = 2.13 seconds.
    /// </summary>
    public void ModelWalkToStage1(CallbackType.CallbackV callback = null)
    {
        bool isFromLeft = true;
        if (_currentStageIndex == 2)
        {
            isFromLeft = false;
        }
        float posX = 1.01f;
        float dis = Mathf.Abs(posX - _model.transform.localPosition.x);
        float time = dis / _speed;

        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(delegate ()
        {
            SetModelOrientation(isFromLeft);
            SetModelWalk(true);
            _npc1.AnimationState.SetAnimation(0, "huxi", true);
            if (!isFromLeft)
            {
                _stageHandler.MoveToStage1(time);
            }
        });
        // A linear ease keeps the speed constant, so the model stays in step with the stage scroll
        // that uses the same duration.
        seq.Append(_model.transform.DOLocalMoveX(posX, time).SetEase(Ease.Linear));
        seq.AppendCallback(delegate ()
        {
            SetModelWalk(false);
            _model.AnimationState.SetAnimation(0, "lv1_huxi", true);
            _npc1.AnimationState.SetAnimation(0, "zipai", true);
        });
        // After arrival the sequence waits one second, starts the NPC pose and the model's pose
        // loop, waits another second, then records the stage and shows the buttons.
        seq.AppendInterval(1f);
        seq.AppendCallback(delegate ()
        {
            _npc1.AnimationState.SetAnimation(0, "poes", true);
            if (!isFromLeft)
            {
                // Clears the stage 2 NPC's track when that stage is left.
                _npc2.AnimationState.SetEmptyAnimation(0, 0);
            }
            SetModelOrientation(false);
            ShowPose();
        });
        seq.AppendInterval(1f);
        seq.AppendCallback(delegate ()
        {
            _currentStageIndex = 1;
            ShowBtnCapture();
            if (!isFromLeft)
            {
                // Next is shown here only when returning from stage 2.
                _uiController.ShowBtnNext();
            }
        });
    }

    /// <summary>
    /// Walks to x 7.4. The model faces right when coming from stage 1 and left when returning from
    /// stage 3, and the stage always scrolls alongside. On arrival the NPC of the stage just left
    /// is cleared, and Back is shown because stage 2 has an earlier stage.
    /// </summary>
    public void ModelWalkToStage2(CallbackType.CallbackV callback = null)
    {
        bool isFromLeft = true;
        if (_currentStageIndex == 3)
        {
            isFromLeft = false;
        }
        float posX = 7.4f;
        float dis = Mathf.Abs(posX - _model.transform.localPosition.x);
        float time = dis / _speed;

        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(delegate ()
        {
            SetModelOrientation(isFromLeft);
            SetModelWalk(true);
            _npc2.AnimationState.SetAnimation(0, "huxi", true);
            _stageHandler.MoveToStage2(time);
        });
        seq.Append(_model.transform.DOLocalMoveX(posX, time).SetEase(Ease.Linear));
        seq.AppendCallback(delegate ()
        {
            SetModelWalk(false);
            _model.AnimationState.SetAnimation(0, "lv1_huxi", true);
        });
        seq.AppendInterval(1f);
        seq.AppendCallback(delegate ()
        {
            _npc2.AnimationState.SetAnimation(0, "poes", true);
            if (isFromLeft)
            {
                _npc1.AnimationState.SetEmptyAnimation(0, 0);
            }
            else
            {
                _npc3.AnimationState.SetEmptyAnimation(0, 0);
            }
            SetModelOrientation(true);
            ShowPose();
        });
        seq.AppendInterval(1f);
        seq.AppendCallback(delegate ()
        {
            _currentStageIndex = 2;
            ShowBtnCapture();
            ShowBtnBack();
            if (!isFromLeft)
            {
                _uiController.ShowBtnNext();
            }
        });
    }

    /// <summary>
    /// Stage 3 is reached only from stage 2 through Next, so the direction is fixed to the right.
    /// Example from x 7.4: distance 7.09, time about 2.36 seconds.
    /// </summary>
    public void ModelWalkToStage3(CallbackType.CallbackV callback = null)
    {
        float posX = 14.49f;
        float dis = Mathf.Abs(posX - _model.transform.localPosition.x);
        float time = dis / _speed;

        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(delegate ()
        {
            SetModelOrientation(true);
            SetModelWalk(true);
            _npc3.AnimationState.SetAnimation(0, "huxi", true);
            _stageHandler.MoveToStage3(time);
        });
        seq.Append(_model.transform.DOLocalMoveX(posX, time).SetEase(Ease.Linear));
        seq.AppendCallback(delegate ()
        {
            SetModelWalk(false);
            _model.AnimationState.SetAnimation(0, "lv1_huxi", true);
        });
        seq.AppendInterval(1f);
        seq.AppendCallback(delegate ()
        {
            _npc3.AnimationState.SetAnimation(0, "poes", true);
            _npc2.AnimationState.SetEmptyAnimation(0, 0);
            SetModelOrientation(true);
            ShowPose();
        });
        seq.AppendInterval(1f);
        seq.AppendCallback(delegate ()
        {
            _currentStageIndex = 3;
            ShowBtnCapture();
            ShowBtnBack();
        });
    }

    /// <summary>
    /// Hides Back and Capture, then advances by stage. Any index other than 1 or 2, including 3 and
    /// the initial -1, shows the block view, saves the stage design data and raises OnAllDone.
    /// </summary>
    public void OnClickNext()
    {
        HideBtnBack();
        HideBtnCapture();
        if (_currentStageIndex == 1)
        {
            _uiController.HideBtnNext();
            ModelWalkToStage2();
        }
        else if (_currentStageIndex == 2)
        {
            _uiController.HideBtnNext();
            ModelWalkToStage3();
        }
        else 
        {
            _uiController.ShowBlockView();
            SingletonKit<StageDesignData>.Instance.Save();
            OnAllDone.Invoke();
        }
    }

    /// <summary>
    /// Stops every tool and the finger tip. After the sidebar finishes hiding, it plays the done
    /// particle and sound and reopens the bench.
    /// </summary>
    public void CloseBarShowBench()
    {
        HideTipFinger();
        StopGlasses();
        StopHeadwear();
        StopSticker();
        StopPen();
        _sidebarController.SetShowBarSimpleWithCallback(false, delegate (bool bArgu1)
            {
                _toolDoneParticle.Play();
                AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY);
                _benchController.SetShowBenchWithCallback(true, delegate (bool bArgu2)
                {

                }, -1);
            });
    }

    /// <summary>
    /// Hides the bench, then captures the decorated edit view into the frame before CleanEditView
    /// resets the tools, so the saved picture keeps the decorations. The frame starts at scale 2
    /// and y 0, where OnClickFrame left it, and animates back to scale 1 and y 1 before Save and
    /// Done appear.
    /// </summary>
    public void CloseBenchShowSave()
    {
        _benchController.SetShowBenchWithCallback(false, delegate (bool bArgu2)
        {
            Sequence seq = DOTween.Sequence();
            seq.AppendCallback(delegate ()
            {
                DoCaptureEditView();
                // CleanEditView clears only the edit sprite; the frame still holds the sprite
                // captured just before.
                CleanEditView();
                SetFrameViewVisible(true);
                SetEditViewVisible(false);
                _frameView.localPosition = new Vector3(0, 0, 0);
                _frameView.localScale = new Vector3(2, 2, 1);
            });
            seq.AppendInterval(0.4f);
            seq.Append(_frameView.DOScale(1f, 1f));
            seq.Join(_frameView.DOLocalMoveY(1f, 1f));
            seq.AppendInterval(0.5f);
            seq.AppendCallback(delegate ()
            {
                ShowBtnSave();
            });
        }, -1);
    }

    /// <summary>
    /// Opens the bench with the argument 4 and runs the optional callback once the bench reports
    /// back.
    /// </summary>
    private void ShowToolBench(CallbackType.CallbackV callback = null)
    {
        _benchController.SetShowBenchWithCallback(true, delegate (bool isShow)
        {
            if (callback != null)
            {
                callback();
            }
        }, 4);
    }

    /// <summary>
    /// Each Show...Sidebar method first stops the other three tools so that only one tool is
    /// selected. It then makes its own tool movable, hides the bench and opens the sidebar on its
    /// bar item.
    /// </summary>
    public void ShowGlassesSidebar()
    {
        HideTipFinger();
        StopHeadwear();
        StopSticker();
        StopPen();
        _toolGlasses.SetItemMovable(true);
        _isGlassesSelected = true;
        _benchController.SetShowBenchWithCallback(false, delegate (bool isShow)
        {
            _sidebarController.SetShowBar(true, _barItemGlasses);
        }, -1);
    }

    /// <summary>
    /// Only a selected tool is made immovable, and the flag is cleared either way, so repeated
    /// calls change nothing further.
    /// </summary>
    private void StopGlasses()
    {
        if (_isGlassesSelected)
        {
            _toolGlasses.SetItemMovable(false);
        }
        _isGlassesSelected = false;
    }

    public void ShowHeadwearSidebar()
    {
        HideTipFinger();
        StopGlasses();
        StopSticker();
        StopPen();
        _toolHeadwear.SetItemMovable(true);
        _isHeadwearSelected = true;
        _benchController.SetShowBenchWithCallback(false, delegate (bool isShow)
        {
            _sidebarController.SetShowBar(true, _barItemHeadwear);
        }, -1);
    }

    private void StopHeadwear()
    {
        if (_isHeadwearSelected)
        {
            _toolHeadwear.SetItemMovable(false);
        }
        _isHeadwearSelected = false;
    }

    public void ShowStickerSidebar()
    {
        HideTipFinger();
        StopGlasses();
        StopHeadwear();
        StopPen();
        _toolSticker.SetItemMovable(true);
        _isStickerSelected = true;
        _benchController.SetShowBenchWithCallback(false, delegate (bool isShow)
        {
            _sidebarController.SetShowBar(true, _barItemSticker);
        }, -1);
    }

    private void StopSticker()
    {
        if (_isStickerSelected)
        {
            _toolSticker.SetItemMovable(false);
        }
        _isStickerSelected = false;
    }

    /// <summary>
    /// Returns early when the pen is already selected, so its colour and tip are not reset.
    /// Raycasts on the pen image stay off while it is selected; StopPen turns them back on.
    /// </summary>
    public void ShowPenSidebar()
    {
        if (_isPenSelected)
        {
            return;
        }
        HideTipFinger();
        StopGlasses();
        StopHeadwear();
        StopSticker();
        _toolPen.OnChangeColor(1);
        _toolPen.GetComponent<Image>().raycastTarget = false;
        _isPenSelected = true;
        _benchController.SetShowBenchWithCallback(false, delegate (bool isShow)
        {
            ShowTipPenDraw();
            _sidebarController.SetShowBar(true, _barItemPen);
        }, -1);
    }

    private void StopPen()
    {
        // TriggerClickTool is called only for a selected pen, so stopping an unselected pen just
        // re-enables its raycasts.
        if (_isPenSelected)
        {
            _toolPen.GetComponent<ScribbleTool>().TriggerClickTool();
        }
        _isPenSelected = false;
        _toolPen.GetComponent<Image>().raycastTarget = true;
    }

    /// <summary>
    /// The finger tip bounces between (-20,-30) and (20,30) as a drawing hint; ShowTipFrame uses a
    /// smaller (0,0) to (10,10) bounce as a tap hint on the frame.
    /// </summary>
    public void ShowTipPenDraw()
    {
        Vector2 startPos = new Vector2(-20, -30);
        Vector2 endPos = new Vector2(20, 30);
        _uiController.ShowTargetTipRT(_fingerTip, startPos, endPos, LoopType.Yoyo);
    }

    private void ShowTipFrame()
    {
        Vector2 startPos = new Vector2(0, 0);
        Vector2 endPos = new Vector2(10, 10);
        _uiController.ShowTargetTipRT(_fingerTip, startPos, endPos, LoopType.Yoyo);
    }

    public void HideTipFinger()
    {
        _uiController.HideTargetTipRT(_fingerTip);
    }

    /// <summary>
    /// Draws a pose number without repeats. An empty pool is refilled from index 1 of _arrayPose,
    /// so it holds the seven values 2 to 8, and each is drawn once at random before the next
    /// refill.
    /// </summary>
    private int GetPoseAnimName()
    {
        if (_listPose.Count == 0)
        {
            for (int i = 1; i < _arrayPose.Length; i++)
            {
                _listPose.Add(_arrayPose[i]);
            }
        }
        int index = UnityEngine.Random.Range(0, _listPose.Count);
        int poseAnimName = _listPose[index];
        // Remove deletes the first matching value; the pool's values are distinct, so exactly the
        // drawn one goes.
        _listPose.Remove(poseAnimName);
        return poseAnimName;
    }

    /// <summary>
    /// Plays lv2_pose followed by the drawn number once, and its Complete handler calls ShowPose
    /// again, so poses follow one another.
    /// </summary>
    private void ShowPose()
    {
        int animIndex = GetPoseAnimName();
        string animName = string.Format("lv2_pose{0}", animIndex);
        _model.AnimationState.SetAnimation(0, animName, false).Complete += delegate (Spine.TrackEntry trackEntry1)
        {
            ShowPose();
        };
    }

    /// <summary>
    /// The _hasShow flags make each show and hide run once per state change. DOKill stops any
    /// running scale tween on the button before the new pop-in from zero to one over 0.5 seconds.
    /// </summary>
    private void ShowBtnBack()
    {
        if (_hasShowBtnBack)
        {
            return;
        }
        _hasShowBtnBack = true;
        _btnBack.DOKill();
        _btnBack.gameObject.SetActive(true);
        _btnBack.localScale = Vector3.zero;
        _btnBack.DOScale(Vector3.one, 0.5f);
    }

    /// <summary>
    /// Shrinks the button to zero, then restores scale one and deactivates it, so it is inactive
    /// but not left at zero scale.
    /// </summary>
    private void HideBtnBack()
    {
        if (!_hasShowBtnBack)
        {
            return;
        }
        _hasShowBtnBack = false;
        _btnBack.DOKill();
        Sequence seq = DOTween.Sequence();
        seq.Append(_btnBack.DOScale(Vector3.zero, 0.5f));
        seq.AppendCallback(delegate ()
        {
            _btnBack.localScale = Vector3.one;
            _btnBack.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Back walks one stage back from stage 2 or 3; at any other index it only hides the buttons.
    /// </summary>
    public void OnClickBtnBack()
    {
        HideBtnBack();
        HideBtnCapture();
        _uiController.HideBtnNext();
        if (_currentStageIndex == 2)
        {
            ModelWalkToStage1();
        }
        else if (_currentStageIndex == 3)
        {
            ModelWalkToStage2();
        }
    }

    private void ShowBtnCapture()
    {
        if (_hasShowBtnCapture)
        {
            return;
        }
        _hasShowBtnCapture = true;
        _btnCapture.DOKill();
        _btnCapture.gameObject.SetActive(true);
        _btnCapture.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(_btnCapture.DOScale(Vector3.one, 0.5f));
        seq.AppendCallback(delegate ()
        {
            // After popping in, the button pulses to 1.2 and back without end; DOKill in
            // HideBtnCapture ends that loop.
            _btnCapture.DOScale(new Vector3(1.2f, 1.2f, 0f), 0.4f).SetLoops(-1, LoopType.Yoyo);
        });
    }

    private void HideBtnCapture()
    {
        if (!_hasShowBtnCapture)
        {
            return;
        }
        _hasShowBtnCapture = false;
        _btnCapture.DOKill();
        Sequence seq = DOTween.Sequence();
        seq.Append(_btnCapture.DOScale(Vector3.zero, 0.5f));
        seq.AppendCallback(delegate ()
        {
            _btnCapture.localScale = Vector3.one;
            _btnCapture.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Save and Done pop in together over the same 0.5 seconds, and one flag guards both.
    /// </summary>
    private void ShowBtnSave()
    {
        if (_hasShowBtnSave)
        {
            return;
        }
        _hasShowBtnSave = true;
        _btnSave.DOKill();
        _btnSave.gameObject.SetActive(true);
        _btnSave.localScale = Vector3.zero;
        _btnDone.DOKill();
        _btnDone.gameObject.SetActive(true);
        _btnDone.localScale = Vector3.zero;
        Sequence seq = DOTween.Sequence();
        seq.Append(_btnSave.DOScale(Vector3.one, 0.5f));
        seq.Join(_btnDone.DOScale(Vector3.one, 0.5f));
    }

    private void HideBtnSave()
    {
        if (!_hasShowBtnSave)
        {
            return;
        }
        _hasShowBtnSave = false;
        _btnSave.DOKill();
        _btnDone.DOKill();
        Sequence seq = DOTween.Sequence();
        seq.Append(_btnSave.DOScale(Vector3.zero, 0.5f));
        seq.Join(_btnDone.DOScale(Vector3.zero, 0.5f));
        seq.AppendCallback(delegate ()
        {
            _btnSave.localScale = Vector3.one;
            _btnSave.gameObject.SetActive(false);
            _btnDone.localScale = Vector3.one;
            _btnDone.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Hiding moves the view to (200,200) instead of deactivating it; the frame view uses the same
    /// off-screen spot but shows at y 1.
    /// </summary>
    private void SetEditViewVisible(bool isVisible)
    {
        _editView.localPosition = isVisible ? new Vector3(0, 0, 0) : new Vector3(200, 200, 0);
    }

    private void SetFrameViewVisible(bool isVisible)
    {
        _frameView.localPosition = isVisible ? new Vector3(0, 1f, 0) : new Vector3(200, 200, 0);
    }

    /// <summary>
    /// Grabs a 768 by 1024 texture from the capture camera and wraps it in a centred sprite at 100
    /// pixels per unit. The same sprite goes to both the edit and frame images. Enabling raycasts
    /// on the tap area lets the player tap the frame, which leads to OnClickFrame.
    /// </summary>
    public void OnClickCapture()
    {
        HideBtnBack();
        _uiController.HideBtnNext();
        HideBtnCapture();
        SetFrameViewVisible(true);
        Texture2D texture = CommonUtility.GetCameraCaptureTexture(_captureCamera, new Vector2(768, 1024),
            new Vector2(0, 0), new Vector2(768, 1024));
        _editImage.sprite = Sprite.Create(texture,
           new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f, 100, 1);
        _editImage.sprite.name = texture.name;

        _frameImage.sprite = _editImage.sprite;
        _frameImage.sprite.name = texture.name;
        _tapFrameArea.raycastTarget = true;
        ShowTipFrame();
    }

    /// <summary>
    /// Same capture as OnClickCapture but from the edit camera, so the result includes the
    /// decorations placed in the edit view.
    /// </summary>
    private void DoCaptureEditView()
    {
        Texture2D texture = CommonUtility.GetCameraCaptureTexture(_editCamera, new Vector2(768, 1024),
            new Vector2(0, 0), new Vector2(768, 1024));
        _editImage.sprite = Sprite.Create(texture,
           new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f, 100, 1);
        _editImage.sprite.name = texture.name;

        _frameImage.sprite = _editImage.sprite;
        _frameImage.sprite.name = texture.name;
    }

    /// <summary>
    /// Zooms the frame to scale 2 and y 0, turns off the tap area so it cannot be tapped again, and
    /// swaps the frame view for the edit view. Half a second later it opens the tool bench.
    /// </summary>
    public void OnClickFrame()
    {
        HideTipFinger();
        Sequence seq = DOTween.Sequence();
        seq.Append(_frameView.DOScale(2f, 0.5f));
        seq.Join(_frameView.DOLocalMoveY(0, 0.5f));
        seq.AppendCallback(delegate ()
        {
            _tapFrameArea.raycastTarget = false;
            SetFrameViewVisible(false);
            SetEditViewVisible(true);
        });
        seq.AppendInterval(0.5f);
        seq.AppendCallback(delegate ()
        {
            ShowToolBench(delegate ()
            {
            });
        });
    }

    /// <summary>
    /// In the editor it reports success at once without saving. Otherwise it encodes the frame
    /// sprite's texture as JPG at quality 90 and sets the permission callback before requesting
    /// permission, so the answer reaches that callback.
    /// </summary>
    public void OnClickSave()
    {
        _uiController.ShowBlockView();
        if (Application.isEditor)
        {
            OnImageSaveSuccessed();
            return;
        }
        Texture2D t = _frameImage.sprite.texture; //截图源
        byte[] byteData = t.EncodeToJPG(90);
        PluginManager.Instance.OnPermissionAction = (bool value, string str) =>
        {
            if (value)
            {
                PluginManager.Instance.sharePlugin.SaveImage("ScreenShot", byteData, byteData.Length);
            }
            else
            {
                // A denial is reported only on Android; on other platforms this callback does
                // nothing on denial.
                if (Application.platform == RuntimePlatform.Android)
                {
                    OnImageSaveFailed();
                }
            }
        };
        PluginManager.Instance.RequestPermission();
    }

    /// <summary>
    /// Returns from the framed photo to shooting at the same stage. Back appears only above stage
    /// 1, since stage 1 has no earlier stage.
    /// </summary>
    public void OnClickDone()
    {
        HideBtnSave();
        SetFrameViewVisible(false);
        ShowBtnCapture();
        _uiController.ShowBtnNext();
        if (_currentStageIndex > 1)
        {
            ShowBtnBack();
        }
    }

    /// <summary>
    /// Resets every decoration tool to item 0 and the pen to colour 0 for the next photo.
    /// </summary>
    private void CleanEditView()
    {
        _editImage.sprite = null;
        _toolGlasses.OnClickSidebarItem(0);
        _toolHeadwear.OnClickSidebarItem(0);
        _toolSticker.OnClickSidebarItem(0);
        _toolPen.OnChangeColor(0);
    }
}
