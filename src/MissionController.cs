/*
 * Tracks how many missions are done in a UI scene and reacts to each one. MissionDone records each
 * object once by its name, raises the count and animates a fill-image progress bar. It also raises
 * the milestone event when the count matches an entry in the milestone array, and raises the
 * all-done event two seconds after the count reaches the total. CheckShowDoneMark adds an animated
 * done mark beside an object that is already recorded. The bench tool methods dim or restore a
 * tool's images to show whether it is locked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using static CallbackType;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class MissionController : MonoBehaviour {

    public Image _progress;

    public int _totalMissionCount;
    public int _currentMissionDone;
    public int[] _arrayMilestone;

    public ParticleSystem _missionDoneParticle;
    public AudioClip _missionDoneSound;

    [SerializeField]
    protected UnityEvent _onAllDone = new UnityEvent();

    [SerializeField]
    protected UnityEventI _onMilestone = new UnityEventI();

    /// <summary>
    /// Done objects are keyed by GameObject name, so two different objects with the same name count
    /// as one mission.
    /// </summary>
    private List<string> _listDoneObj = new List<string>();
    /// <summary>
    /// Objects in this list still get a done mark from CheckShowDoneMark, but without the particle
    /// and sound effect.
    /// </summary>
    public List<GameObject> _listNotAutoPlayDoneEffect = new List<GameObject>();

    public UnityEvent OnAllDone {
        get { return _onAllDone; }
    }

    public UnityEventI OnMilestone {
        get { return _onMilestone; }
    }

    private void Start() {

    }

    private void Update() {

    }

    public void PlayMissionDoneEffect() {
        if (null != _missionDoneParticle) {
            _missionDoneParticle.Play();
        }

        if (null != _missionDoneSound) {
            AudioManager.Instance.PlaySoundEffect(_missionDoneSound, 1f, 0f);
        }
    }

    private void UpdateProgress() {
        // A count outside 0 to the total leaves the bar as it is.
        if (_currentMissionDone < 0 || _currentMissionDone > _totalMissionCount) {
            return;
        }

        // For example, 3 of 4 missions gives a fill of 0.75, tweened over half a second. DOKill
        // first stops any running fill tween so quick completions don't overlap.
        float value = (_currentMissionDone * 1.0f) / _totalMissionCount;

        _progress.DOKill();
        _progress.DOFillAmount(value, 0.5f);
    }

    public void MissionDone(GameObject markObject) {
        if (_totalMissionCount < 1) {
            return;
        }

        string key = markObject.name;
        if (_listDoneObj.Contains(key)) {
            return;
        }

        _listDoneObj.Add(key);
        _currentMissionDone++;
        UpdateProgress();
       
        if (null != _arrayMilestone && _arrayMilestone.Length > 0) {
            for (int i = 0; i < _arrayMilestone.Length; i++) {
                // The loop stops at the first match, so a repeated milestone value still raises
                // the event only once for that count.
                if (_currentMissionDone == _arrayMilestone[i]) {
                    OnMilestone.Invoke(_currentMissionDone);
                    break;
                }
            }
        }

        // This is an equality test, so the delayed event fires when the count reaches the total
        // exactly. Extra names push the count past the total, and UpdateProgress then skips them.
        if (IsAllMissionDone()) {
            StartCoroutine(DelayTriggerDone());
        }
    }

    public bool IsTargetMissionDone(GameObject target) {
        string key = target.name;
        if (_listDoneObj.Contains(key)) {
            return true;
        }
        return false;
    }

    public bool IsAllMissionDone() {
        if (_currentMissionDone == _totalMissionCount) {
            return true;
        }
        return false;
    }

    public bool CheckShowDoneMark(GameObject markObject) {
        Transform parent = markObject.transform.parent;
        string key = markObject.name;
        string strDoneImage = "MissionDoneMark";
        string strDoneImageName = string.Format("{0}_{1}", strDoneImage, key);
        // Returns false if the object is not done yet, or if a mark named MissionDoneMark_<name>
        // already sits under its parent. Repeated calls therefore add at most one mark.
        if (!_listDoneObj.Contains(key) || null != parent.GetComponent<RectTransform>().Find(strDoneImageName)) {
            return false;
        }

        RectTransform originRect = markObject.GetComponent<RectTransform>();
        RectTransform obj = Instantiate(Resources.Load<RectTransform>(strDoneImage));
        obj.gameObject.name = strDoneImageName;
        // The prefab's own anchored position becomes an offset added to the target's position. Its
        // scale is the end value of a 0.3 second scale-up from zero.
        Vector2 originalPos = obj.anchoredPosition;
        Vector3 originalScale = obj.localScale;
        obj.SetParent(parent);
        obj.localPosition = Vector3.zero;
        obj.anchoredPosition = originalPos + originRect.anchoredPosition;
        obj.localScale = Vector3.zero;
        obj.DOScale(originalScale, 0.3f);

        if (!_listNotAutoPlayDoneEffect.Contains(markObject)) {
            PlayMissionDoneEffect();
        }

        return true;
    }

    IEnumerator DelayTriggerDone() {
        yield return new WaitForSeconds(2.0f);
        OnAllDone.Invoke();
    }

    public void SetBenchToolImageLock(Image target, bool isLock) {
        // Locking tints the image to half-brightness grey, while the original alpha is kept.
        float color = isLock ? 0.5f : 1.0f;
        float originalAlpha = target.GetComponent<Image>().color.a;
        target.GetComponent<Image>().color = new Color(color, color, color, originalAlpha);
    }

    private void SetBenchToolLock(RectTransform tool, bool isLock) {
        if (null == tool) {
            return;
        }


        if (null != tool.GetComponent<LockItemKit>()) {
            tool.GetComponent<LockItemKit>().SetToolLock(isLock);
        }

        // Only direct children are tinted, plus the children of a child named "Tool". Deeper
        // images and images without a sprite are left as they are.
        for (int i = 0; i < tool.childCount; i++) {
            RectTransform child = tool.GetChild(i).GetComponent<RectTransform>();
            if (child.GetComponent<Image>() && null != child.GetComponent<Image>().sprite) {
                SetBenchToolImageLock(child.GetComponent<Image>(), isLock);
            }

            if (child.gameObject.name == "Tool") {
                for (int j = 0; j < child.childCount; j++) {
                    Image subImage = child.GetChild(j).GetComponent<Image>();
                    if (null != subImage && null != subImage.sprite) {
                        SetBenchToolImageLock(subImage.GetComponent<Image>(), isLock);
                    }
                }
            }
        }
    }

    public void LockBenchTool(RectTransform tool) {
        SetBenchToolLock(tool, true);
    }

    public void UnlockBenchTool(RectTransform tool) {
        SetBenchToolLock(tool, false);
    }

}
