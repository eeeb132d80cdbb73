using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Base of the scenes' UI controllers: the UI buttons, the block view, the Next button, the finger
/// tip, the scene-lock check, the simulated banner and the shared popups.
/// </summary>
public class GameUIKit : MonoBehaviour
{
	#region Inspector Settings

	/// <summary> Root of the scene's UI buttons. </summary>
	public GameObject _uiButtons;

	/// <summary> Full-screen object that swallows input while shown. </summary>
	public GameObject _blockView;

	/// <summary> The Next button; the scene wires its click to the logic's OnClickNext. </summary>
	public GameObject _btnNext;

	/// <summary> Placeholder for the banner-ad area. </summary>
	public GameObject _simulateBanner;

	/// <summary> The shop button and the other corner buttons (home only). </summary>
	[SerializeField]
	protected UIButtonManager _buttonManager = new UIButtonManager();

	#endregion

	#region Private Fields

	// One loop of the finger tip between its two positions.
	private const float TIP_MOVE_TIME = 0.8f;
	// Seven levels on the map, numbered 1..7.
	private const int LEVEL_COUNT = 7;

	private bool _isShowingTipToMap = false;
	// Kept so the handler can be detached without creating a plugin manager on teardown.
	private PluginManager _pluginManager;

	#endregion

	#region Unity

	/// <summary>
	/// Purchases arrive as plugin events, so the handler is attached only while enabled.
	/// </summary>
	void OnEnable()
	{
		_pluginManager = PluginManager.Instance;
		_pluginManager.OnPurchaseSuccessed += OnPurchaseSuccessed;
	}

	void OnDisable()
	{
		if (_pluginManager) {
			_pluginManager.OnPurchaseSuccessed -= OnPurchaseSuccessed;
		}
	}

	#endregion

	#region Public Func.

	/// <summary>
	/// Input is free, Next and the banner are hidden; purchases already made apply at once.
	/// </summary>
	public virtual void Init()
	{
		HideBlockView();
		HideBtnNext();
		SetShow(_simulateBanner, false);
		CheckHideShop(null);
	}

	public void SetUIBtnShow(bool isShow)
	{
		SetShow(_uiButtons, isShow);
	}

	public void ShowBlockView()
	{
		SetShow(_blockView, true);
	}

	public void HideBlockView()
	{
		SetShow(_blockView, false);
	}

	public void ShowBtnNext()
	{
		SetShow(_btnNext, true);
	}

	public void HideBtnNext()
	{
		SetShow(_btnNext, false);
	}

	/// <summary>
	/// Shows the tip and moves it from one anchored position to the other, looping until hidden.
	/// </summary>
	public void ShowTargetTipRT(Image tip, Vector2 from, Vector2 to, LoopType loopType)
	{
		tip.enabled = true;
		RectTransform tipRT = tip.GetComponent<RectTransform>();
		tipRT.DOKill();
		tipRT.anchoredPosition = from;
		// -1 loops: it runs until HideTargetTipRT kills it.
		tipRT.DOAnchorPos(to, TIP_MOVE_TIME).SetEase(Ease.Linear).SetLoops(-1, loopType);
	}

	public void HideTargetTipRT(Image tip)
	{
		tip.enabled = false;
		tip.GetComponent<RectTransform>().DOKill();
	}

	/// <summary>
	/// Calls back only when the scene may be played: home, story and map always; a level when
	/// the one before it is passed (the map's rule) or the full unlock is bought.
	/// </summary>
	public void CheckSceneLock(GameSceneType sceneType, CallbackType.CallbackV onUnlocked)
	{
		int levelIndex = (int)sceneType;
		if (levelIndex >= 1 && levelIndex <= LEVEL_COUNT
			&& levelIndex > SingletonKit<MapData>.Instance.PassedLevelIndex + 1
			&& !SingletonKit<LockManager>.Instance.IsFullUnlocked()) {
			return;
		}
		if (null != onUnlocked) {
			onUnlocked();
		}
	}

	/// <summary>
	/// The banner placeholder shows only while ads are on.
	/// </summary>
	public void ShowSimulateBanner()
	{
		SetShow(_simulateBanner, IsAdsOn());
	}

	public void HideSimulateBanner()
	{
		SetShow(_simulateBanner, false);
	}

	public void ShowRateUs()
	{
		Instantiate(Resources.Load<RateUsController>("RateUsCanvas"));
	}

	/// <summary>
	/// Handler for the map button: asks whether to go back to the map, one prompt at a time.
	/// </summary>
	public void OnClickMap()
	{
		if (_isShowingTipToMap) {
			return;
		}
		_isShowingTipToMap = true;
		TipToMapController tipToMap = Instantiate(Resources.Load<TipToMapController>("TipToMapCanvas"));
		tipToMap.CloseCallback = (bArgu) => {
			_isShowingTipToMap = false;
		};
	}

	/// <summary>
	/// After a full unlock nothing is left to buy: the shop button and the given lock items are
	/// hidden. The array may be null.
	/// </summary>
	public virtual void CheckHideShop(GameObject[] arrayLockItem)
	{
		if (!SingletonKit<LockManager>.Instance.IsFullUnlocked()
			&& !SingletonKit<LockManager>.Instance.IsAllUnlock()) {
			return;
		}

		if (_buttonManager._btnShop) {
			_buttonManager._btnShop.gameObject.SetActive(false);
		}
		if (null != arrayLockItem) {
			foreach (GameObject lockItem in arrayLockItem) {
				SetShow(lockItem, false);
			}
		}
	}

	#endregion

	#region Private Func.

	private bool IsAdsOn()
	{
		return !SingletonKit<LockManager>.Instance.IsNoAdsUnlocked()
			&& !SingletonKit<LockManager>.Instance.IsFullUnlocked();
	}

	private void OnPurchaseSuccessed(string productId)
	{
		CheckHideShop(null);
	}

	/// <summary>
	/// Not every scene has every view, so a missing one is skipped.
	/// </summary>
	private void SetShow(GameObject target, bool isShow)
	{
		if (target) {
			target.SetActive(isShow);
		}
	}

	#endregion
}
