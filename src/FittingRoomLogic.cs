/*
 * Runs the fitting-room interaction. The player picks an outfit from a sidebar, and a timed
 * DOTween sequence carries a bag from that item to the salesperson and then to the girl. It walks
 * her behind a cover, where the ModelHandler swaps her clothes, walks her back, and offers like
 * and dislike buttons. The _isCanClickCloth flag gates input so one outfit sequence runs at a
 * time; it reopens when the sidebar finishes showing, after ShowBarAnim or either choice button.
 * Init must run first, because it records the girl's position and scale and the cover's width that
 * the sequence restores.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class FittingRoomLogic : MonoBehaviour
{
    public FittingRoomUI _uiController;
    public AudioClip _doneVO;

    [Space]
    public Transform _view;

    public SidebarController _sidebarController;
    public RectTransform _itemClothContainer;

    public SkeletonAnimation _spineGirl;
    /// <summary>
    /// Captured in Init; the walk back in ChangeCloth returns the girl to this spot and ends by
    /// restoring this scale.
    /// </summary>
    private Vector3 _markGirlPos;
    private Vector3 _markGirlScale;

    public SkeletonAnimation _spineSales;
    public AudioClip _walkSoundEffect;
    private string _walkSoundID;

    public Transform _cover;
    /// <summary>
    /// The cover's starting X scale, captured in Init so the cover can shrink back after closing to
    /// scale 1.
    /// </summary>
    private float _coverScaleX;

    public Transform _bag;

    /// <summary>
    /// True only while the sidebar is up and no outfit sequence is running; OnClickCloth ignores
    /// clicks while it is false.
    /// </summary>
    private bool _isCanClickCloth = false;

    private RectTransform _targetItem;

    public RectTransform _tip;

    public ParticleSystem _changeParticle;
    public AudioClip _changeSoundEffect;
    public AudioClip _coverSound;

    public RectTransform[] _arrayBtnChoose;   
    public ParticleSystem _likeParticle;
    public AudioClip _likeSound;

    public AudioClip _likeVO;
    public AudioClip _dislikeVO;

    /// <summary>
    /// Set on the first like, so the Next button is shown once and not on every later like.
    /// </summary>
    private bool _isDone = false;
    /// <summary>
    /// Call counter and remaining-clip pool for PlayRandomVO, which uses them to alternate plays
    /// and to refill the pool.
    /// </summary>
    private int _playSidebarSoundEffectCount = 0;
    private List<int> _listSidebarSoundEffect = new List<int>();

    [Space]
    [SerializeField]
    protected UnityEvent _onAllDone = new UnityEvent();

    public UnityEvent OnAllDone
    {
        get
        {
            return _onAllDone;
        }
    }

    public void Init()
    {
        // Recorded before any tween moves the girl, so ChangeCloth can bring her back to this spot
        // and scale.
        _markGirlPos = _spineGirl.transform.localPosition;
        _markGirlScale = _spineGirl.transform.localScale;

        _coverScaleX = _cover.localScale.x;

        // Applies the saved hair and cloth before the idle loops start.
        _spineGirl.GetComponent<ModelHandler>().InitModelSkin();

        _spineGirl.AnimationState.SetAnimation(0, "lv1_huxi", true);
        _spineSales.AnimationState.SetAnimation(0, "huxi", true);

        // Both characters start without a bag, and the choice buttons stay hidden until an outfit
        // has been tried.
        SetShowSalesBag(false);
        SetBtnsChooseShow(false);
    }

    public void UnlockDecorations()
    {
        // An empty container has nothing to unlock, so the SidebarItemKit lookup is skipped.
        if(_itemClothContainer.childCount == 0)
        {
            return;
        }
        SidebarItemKit sidebarItemKit = _itemClothContainer.GetComponent<SidebarItemKit>();
        sidebarItemKit.UnlockAll();
    }

    public void OnClickNext()
    {
        // Blocks input and persists the current cloth index to PlayerPrefs before notifying
        // OnAllDone listeners.
        _uiController.ShowBlockView();
        _spineGirl.GetComponent<ModelHandler>().SaveDress();
        OnAllDone.Invoke();
    }

    private void SetBtnsChooseShow(bool isShow)
    {
        // Hiding only deactivates. Showing kills any running tween and resets the scale to 1
        // before starting an endless yoyo between 1 and 1.2 (0.4 s each way), so repeated shows
        // never stack pulses.
        for(int i = 0; i < _arrayBtnChoose.Length; i++)
        {
            RectTransform rectTransform = _arrayBtnChoose[i];
            if(!isShow)
            {
                rectTransform.gameObject.SetActive(false);
            }
            else
            {
                rectTransform.gameObject.SetActive(true);
                rectTransform.DOKill();
                rectTransform.localScale = Vector3.one;
                rectTransform.DOScale(new Vector3(1.2f, 1.2f, 1), 0.4f).SetLoops(-1, LoopType.Yoyo);
            }
        }
    }

    /// <summary>
    /// Stops the pulse but leaves the buttons visible at whatever scale they had reached.
    /// </summary>
    public void StopBtnsChooseAnim()
    {
        for (int i = 0; i < _arrayBtnChoose.Length; i++)
        {
            RectTransform rectTransform = _arrayBtnChoose[i];
            rectTransform.DOKill();
        }
    }

    public void ShowBarAnim()
    {
        // The completion callback enables cloth clicks and starts the tip pulse; its bool argument
        // is ignored.
        _sidebarController.SetShowBar(true, _itemClothContainer, delegate(bool isShow)
        {
            _isCanClickCloth = true;
            ShowTip();
        });
    }

    public void SetShowBar(bool isShow)
    {
        _sidebarController.SetShowBarSimple(isShow);
    }

    private void ShowTip()
    {
        _tip.GetComponent<Image>().enabled = true;

        // Position and scale are reset before the pulse restarts, so an earlier tween cannot leave
        // the tip offset or enlarged.
        _tip.DOKill();
        _tip.anchoredPosition = new Vector2(-141, -373);
        _tip.localScale = Vector3.one;
        _tip.DOScale(1.1f, 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    private void HideTip()
    {
        _tip.GetComponent<Image>().enabled = false;

        _tip.DOKill();
    }

    /// <summary>
    /// The Spine slot and attachment share the name; a null attachment clears the slot, which hides
    /// the bag.
    /// </summary>
    private void SetShowSalesBag(bool isShow)
    {
        string attachmentName = "shopping-bag";
        if (isShow)
        {
            _spineSales.Skeleton.SetAttachment(attachmentName, attachmentName);
        }
        else
        {
            _spineSales.Skeleton.SetAttachment(attachmentName, null);
        }
    }

    private void SetShowGirlBag(bool isShow)
    {
        string attachmentName = "shopping-bag";
        if (isShow)
        {
            _spineGirl.Skeleton.SetAttachment(attachmentName, attachmentName);
        }
        else
        {
            _spineGirl.Skeleton.SetAttachment(attachmentName, null);
        }
    }

    /// <summary>
    /// Plays the whole try-on as one DOTween sequence. Callbacks and intervals run in order, and
    /// Join makes the walk, scale and camera-pan tweens run together for 5 s each way. The timing
    /// is roughly: bag flight 1 s, sales hand-off 1 s, girl holds bag 2 s, walk 5 s, cover closes 2
    /// s, swap, then 1 s to the particle, 1 s to the voice, 1.5 s wait and a 5 s walk back.
    /// </summary>
    private void ChangeCloth(int clothIndex)
    {
        HideTip();

            Sequence sequence = DOTween.Sequence();
            sequence.AppendCallback(delegate
            {
                // Converts the clicked item's local position to world space and then into the
                // bag's parent space, so the bag sprite appears over the item; z is zeroed in that
                // space.
                Vector3 pos = _targetItem.parent.transform.TransformPoint(_targetItem.transform.localPosition);
                Vector3 newPos = _bag.parent.transform.InverseTransformPoint(pos);
                newPos.z = 0f;
                _bag.localPosition = newPos;
                _bag.GetComponent<SpriteRenderer>().enabled = true;
            });

            sequence.AppendInterval(0.1f);

            sequence.Append(_bag.DOLocalMove(new Vector3(1.31f, -0.41f), 1f));
            sequence.AppendCallback(delegate
            {
                // Once the bag arrives, the sidebar hides and the flying sprite is hidden and
                // parked, and the salesperson's own attachment takes over the bag.
                SetShowBar(false);

                _bag.GetComponent<SpriteRenderer>().enabled = false;
                _bag.localPosition = new Vector3(0f, -3.19f, 0);

                SetShowSalesBag(true);

                // The one-shot animation returns to the idle loop when it completes.
                _spineSales.AnimationState.SetAnimation(0, "animation", false).Complete += delegate (Spine.TrackEntry trackEntry)
                {
                    _spineSales.AnimationState.SetAnimation(0, "huxi", true);
                };
            });

            sequence.AppendInterval(1f);

            sequence.AppendCallback(delegate
            {
                SetShowSalesBag(false);
                SetShowGirlBag(true);

                _spineGirl.AnimationState.SetAnimation(0, "lv1_0", false).Complete += delegate (Spine.TrackEntry trackEntry)
                {
                    _spineGirl.AnimationState.SetAnimation(0, "lv1_huxi", true);
                };
            });

            sequence.AppendInterval(2f);

            sequence.AppendCallback(delegate
            {
                _spineGirl.AnimationState.SetAnimation(0, "walk", true);
                // The walk audio loops as music; its ID is kept so the callback after the walk can
                // stop it.
                _walkSoundID = AudioManager.Instance.PlayMusic(_walkSoundEffect, 1f, true);
            });
            sequence.Append(_spineGirl.transform.DOLocalMove(new Vector3(-8.56f, -2.72f, 0), 5f).SetEase(Ease.Linear));
            sequence.Join(_spineGirl.transform.DOScale(new Vector3(0.4f, 0.4f, 1f), 5.0f).SetEase(Ease.Linear));
            sequence.Join(_view.DOLocalMoveX(7.68f, 5f).SetEase(Ease.Linear));

            sequence.AppendCallback(delegate
            {
                // Stops the walk audio only when PlayMusic returned an ID.
                if(null != _walkSoundID)
                {
                    AudioManager.Instance.StopMusicByGUID(_walkSoundID);
                }
                _spineGirl.AnimationState.SetAnimation(0, "lv1_huxi", true);
                AudioManager.Instance.PlaySoundEffect(_coverSound);
            });
            // The cover's X scale grows to 1 over 2 s, hiding the girl while her clothes change.
            sequence.Append(_cover.DOScaleX(1f, 2f));

            sequence.AppendCallback(delegate
            {
                SetShowGirlBag(false);

                // Flips X so she faces the way back. The return tween then targets the mirrored
                // recorded scale, and the final callback restores the recorded scale.
                Vector3 localScale = _spineGirl.transform.localScale;
                _spineGirl.transform.localScale = new Vector3(-localScale.x, localScale.y, localScale.z);
                _spineGirl.GetComponent<ModelHandler>().SetClothByIndex(clothIndex);
            });

            sequence.AppendCallback(delegate
            {
                AudioManager.Instance.PlaySoundEffect(_coverSound);
                // Not appended as a tween, so the cover opens over 2 s while the following
                // intervals already run.
                _cover.DOScaleX(_coverScaleX, 2f);
            });
            sequence.AppendInterval(1f);
            sequence.AppendCallback(delegate
            {
                _changeParticle.Play();
                AudioManager.Instance.PlaySoundEffect(_changeSoundEffect);
            });

            sequence.AppendInterval(1f);
            sequence.AppendCallback(delegate
            {
                // With -1, PlayRandomVO picks a clip at random and speaks only on every other
                // call.
                PlayRandomVO(-1);
            });

            sequence.AppendInterval(1.5f);

            sequence.AppendCallback(delegate
            {
                _spineGirl.AnimationState.SetAnimation(0, "walk", true);
                _walkSoundID = AudioManager.Instance.PlayMusic(_walkSoundEffect, 1f, true);
            });
            sequence.Append(_spineGirl.transform.DOLocalMove(_markGirlPos, 5f).SetEase(Ease.Linear));
            sequence.Join(_spineGirl.transform.DOScale(new Vector3(-_markGirlScale.x, _markGirlScale.y, _markGirlScale.z), 5.0f).SetEase(Ease.Linear));
            sequence.Join(_view.DOLocalMoveX(0, 5f).SetEase(Ease.Linear));

            sequence.AppendCallback(delegate
            {
                if (null != _walkSoundID)
                {
                    AudioManager.Instance.StopMusicByGUID(_walkSoundID);
                }
                _spineGirl.AnimationState.SetAnimation(0, "lv1_huxi", true);
                _spineGirl.transform.localScale = _markGirlScale;

                // The like and dislike buttons replace cloth clicks; _isCanClickCloth stays false
                // until one of them is pressed.
                SetBtnsChooseShow(true);
            });

    }

    /// <summary>
    /// Plays the like voice, then 1 s later a particle and sound, and another 1 s later shows the
    /// Next button (first time only) and the sidebar. Cloth clicks resume once the bar has shown.
    /// </summary>
    public void OnClickLike()
    {
        SetBtnsChooseShow(false);

        Sequence sequence = DOTween.Sequence();
        sequence.AppendCallback(delegate
        {
            AudioManager.Instance.PlaySoundEffect(_likeVO);
        });
        sequence.AppendInterval(1f);
        sequence.AppendCallback(delegate
        {
            _likeParticle.Play();
            AudioManager.Instance.PlaySoundEffect(_likeSound);
        });

        sequence.AppendInterval(1f);

        sequence.AppendCallback(delegate
        {
            if(!_isDone)
            {
                _isDone = true;
                _uiController.ShowBtnNext();
            }
            _sidebarController.SetShowBarSimpleWithCallback(true, delegate (bool isShow)
            {
                _isCanClickCloth = true;
            });
        });
    }

    /// <summary>
    /// Follows OnClickLike's flow, without the particle or the Next button.
    /// </summary>
    public void OnClickDisLike()
    {
        SetBtnsChooseShow(false);

        Sequence sequence = DOTween.Sequence();
        sequence.AppendCallback(delegate
        {
            AudioManager.Instance.PlaySoundEffect(_dislikeVO);
        });

        sequence.AppendInterval(1f);
        sequence.AppendCallback(delegate
        {
            _sidebarController.SetShowBarSimpleWithCallback(true, delegate (bool isShow)
            {
                _isCanClickCloth = true;
            });
        });
    }

    /// <summary>
    /// Stores the item the bag flight starts from; OnClickCloth overwrites it with the clicked
    /// container child.
    /// </summary>
    public void MarkBagFromPos(RectTransform item)
    {
        _targetItem = item;
    }

    /// <summary>
    /// index is 1-based: index 1 takes container child 0, and the same index goes to ChangeCloth as
    /// the cloth to wear. The flag is cleared before the sequence starts, so further clicks are
    /// ignored.
    /// </summary>
    public void OnClickCloth(int index)
    {
        if(!_isCanClickCloth)
        {
            return;
        }

        _targetItem = _itemClothContainer.GetChild(index - 1).GetComponent<RectTransform>();    

        _isCanClickCloth = false;
        ChangeCloth(index);
    }

    /// <summary>
    /// Plays a voice clip from FittingRoom/SidebarVO only on odd calls: the counter goes 1 (play),
    /// 2 (reset to 0, skip), 1 (play) and so on. Clips 0 to 5 are drawn without repeat from a pool
    /// that refills once empty, so six plays cover all six clips before any repeats.
    /// </summary>
    private void PlayRandomVO(int specifiedIndex = -1)
    {
        if(specifiedIndex != -1)
        {
            _listSidebarSoundEffect.Clear();
            _playSidebarSoundEffectCount = 0;
        }

        _playSidebarSoundEffectCount += 1;
        if (_playSidebarSoundEffectCount > 1)
        {
            int maxCount = 2;
            if (_playSidebarSoundEffectCount >= maxCount)
            {
                _playSidebarSoundEffectCount = 0;
            }
            return;
        }

        if (_listSidebarSoundEffect.Count == 0)
        {
            int maxCount = 6;
            for (int i = 0; i < maxCount; i++)
            {
                _listSidebarSoundEffect.Add(i);
            }
        }

        // randomIndex is a position in the pool, not a clip number; Remove then drops that clip so
        // it is not drawn again until the pool refills.
        int randomIndex = specifiedIndex != -1 ? specifiedIndex : Random.Range(0, _listSidebarSoundEffect.Count);
        int soundEffectIndex = _listSidebarSoundEffect[randomIndex];

        _listSidebarSoundEffect.Remove(soundEffectIndex);

        AudioManager.Instance.PlaySoundEffect(string.Format("FittingRoom/SidebarVO/{0}", soundEffectIndex), 1f, 0f, true);
    }
}
