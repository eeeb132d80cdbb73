using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A sidebar item panel: InitItem builds its item buttons (children named by their index, icons
/// loaded by url) and sizes the panel to hold them; a click raises OnClickItem with the item's
/// index. Items from _lockedFromIndex on carry a lock until UnlockAll or the full unlock.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class SidebarItemKit : MonoBehaviour
{
	#region Inspector Settings

	public int _itemCount = 0;
	/// <summary> Index of the first item: 0 when the panel starts with the reset item. </summary>
	public int _firstIndex = 1;
	/// <summary> Icon url; "{0}" is the item's index. </summary>
	public string _formatIcon = "{0}.png";
	public Vector2 _itemSize = new Vector2(150f, 150f);
	public float _spacing = 20f;
	public bool _isHorizontal = false;

	/// <summary> Items with this index or higher are locked; -1: none. </summary>
	public int _lockedFromIndex = -1;
	public Sprite _lockSprite;

	/// <summary> Raised with the index of the item clicked. </summary>
	public CallbackType.UnityEventI OnClickItem = new CallbackType.UnityEventI();

	#endregion

	#region Private Fields

	private const string LOCK_NAME = "Lock";

	private bool _isAllUnlocked = false;

	#endregion

	#region Public Func.

	/// <summary>
	/// Builds the items and runs onReady once every icon has loaded or failed (on a later frame).
	/// Items still present from an earlier call are kept.
	/// </summary>
	public void InitItem(CallbackType.CallbackV onReady)
	{
		RectTransform panel = GetComponent<RectTransform>();
		float length = _itemCount * (_isHorizontal ? _itemSize.x : _itemSize.y)
			+ Mathf.Max(0, _itemCount - 1) * _spacing;
		panel.sizeDelta = _isHorizontal ? new Vector2(length, _itemSize.y) : new Vector2(_itemSize.x, length);

		if (transform.childCount > 0 || _itemCount <= 0) {
			if (null != onReady) {
				onReady();
			}
			return;
		}

		int pending = _itemCount;
		CallbackType.CallbackV onIconDone = () => {
			pending--;
			if (0 == pending && null != onReady) {
				onReady();
			}
		};

		for (int i = 0; i < _itemCount; i++) {
			Image icon = CreateItem(i, length);
			string url = string.Format(_formatIcon, _firstIndex + i);
			ResManager.Instance.LoadAsset(new ResManager.Asset(url), (ResManager.Asset obj) => {
				// The item may have been cleared before its icon arrived.
				if (icon) {
					icon.sprite = obj.sprite;
				}
				onIconDone();
			}, (ResManager.Asset obj) => {
				onIconDone();
			});
		}
	}

	/// <summary>
	/// Takes the lock off every item, now and when the items are built again.
	/// </summary>
	public void UnlockAll()
	{
		_isAllUnlocked = true;
		for (int i = 0; i < transform.childCount; i++) {
			Transform lockMark = transform.GetChild(i).Find(LOCK_NAME);
			if (lockMark) {
				lockMark.gameObject.SetActive(false);
			}
		}
	}

	#endregion

	#region Private Func.

	/// <summary>
	/// Item i sits at its place along the panel, the first at the left or top end.
	/// </summary>
	private Image CreateItem(int i, float length)
	{
		int index = _firstIndex + i;
		GameObject item = new GameObject(index.ToString(), typeof(RectTransform), typeof(Image), typeof(Button));
		RectTransform itemRT = item.GetComponent<RectTransform>();
		itemRT.SetParent(transform, false);
		itemRT.sizeDelta = _itemSize;
		if (_isHorizontal) {
			itemRT.anchoredPosition = new Vector2(-length / 2f + _itemSize.x / 2f + i * (_itemSize.x + _spacing), 0f);
		} else {
			itemRT.anchoredPosition = new Vector2(0f, length / 2f - _itemSize.y / 2f - i * (_itemSize.y + _spacing));
		}

		GameObject lockMark = null;
		if (IsLocked(index)) {
			lockMark = new GameObject(LOCK_NAME, typeof(RectTransform), typeof(Image));
			RectTransform lockRT = lockMark.GetComponent<RectTransform>();
			lockRT.SetParent(itemRT, false);
			lockRT.sizeDelta = _itemSize;
			Image lockImage = lockMark.GetComponent<Image>();
			lockImage.sprite = _lockSprite;
			lockImage.raycastTarget = false;
		}

		item.GetComponent<Button>().onClick.AddListener(() => {
			// A locked item does nothing.
			if (lockMark && lockMark.activeSelf) {
				return;
			}
			OnClickItem.Invoke(index);
		});
		return item.GetComponent<Image>();
	}

	private bool IsLocked(int index)
	{
		if (_lockedFromIndex < 0 || index < _lockedFromIndex || _isAllUnlocked) {
			return false;
		}
		return !SingletonKit<LockManager>.Instance.IsFullUnlocked();
	}

	#endregion
}
