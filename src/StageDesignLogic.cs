/*
 * Runs a room-decoration stage by coordinating the tool bench, a sidebar of item choices, a view
 * that pans between three fixed x offsets, and progress tracking. Init locks every mission object,
 * then unlocks the first one. Each Show*Sidebar method hides the bench, pans the view, then shows
 * the sidebar holding the matching item. When the bench comes back, done marks unlock further
 * tools, and the first time all missions are done the next button appears. Mark*Index stores
 * chosen indexes in StageDesignData, and OnClickNext saves them.
 */
using UnityEngine;
using UnityEngine.Events;
using Unity.Linq;
using RTLTMPro;
using DG.Tweening;
using Spine.Unity;

public class StageDesignLogic : MonoBehaviour
{
	public StageDesignUI _uiController;
	public AudioClip _doneVO;

	[Space]
	public MissionController _missionController;
	public GameObject[] _arrayMissionObj;
	/// <summary>
	/// This holds the index of the most recently unlocked mission object; it starts at 0.
	/// </summary>
	int _bencToolUnlockIndex = 0;

	[Space]
	public BenchController _benchController;
	public SidebarController _sidebarController;

	[Space]
	public RectTransform _barItemBalloon;
	public RectTransform _barItemTableItem;
	public RectTransform _barItemLongTableWall;
	public RectTransform _barItemLongTable;
	public RectTransform _barItemSofa;
	public RectTransform _barItemCarpet;

	bool _isDone = false;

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
		InitTool();

		LockBenchTool();
		UnlockBenchTool(_bencToolUnlockIndex);
	}

	void InitTool()
	{
	}

	void LockBenchTool()
	{
		for (int i = 0; i < _arrayMissionObj.Length; i++)
		{
			RectTransform missionObj = _arrayMissionObj[i].GetComponent<RectTransform>();
			_missionController.LockBenchTool(missionObj);
		}
	}
	void UnlockBenchTool(int index)
	{
		int maxCount = _arrayMissionObj.Length;
		// An index past the end is ignored, so advancing beyond the array is harmless.
		if (index >= maxCount)
		{
			return;
		}
		RectTransform missionObj = _arrayMissionObj[index].GetComponent<RectTransform>();
		_missionController.UnlockBenchTool(missionObj);
	}

	public void OnClickNext()
	{
		// The block view is raised before saving and before firing OnAllDone.
		_uiController.ShowBlockView();

		SingletonKit<StageDesignData>.Instance.Save();

		OnAllDone.Invoke();
	}

	public void ShowToolBenchAndCheckDone()
	{
		_benchController.SetShowBenchWithCallback(true, (bool bArgu) => {
			for (int i = 0; i < _arrayMissionObj.Length ; i++)
			{
				// Each done mark found on a pass advances the index by one and unlocks the object
				// there. For example, from index 0 with two marks, objects 1 and 2 are unlocked.
				bool isShowDoneMark = _missionController.CheckShowDoneMark(_arrayMissionObj[i]);
				if (isShowDoneMark)
				{
					UnlockBenchTool(++_bencToolUnlockIndex);
				}
			}
			bool isAllDone = _missionController.IsAllMissionDone();
			if (isAllDone)
			{
				// _isDone makes the voice-over and the next button happen only once, even though
				// this check runs on every bench show.
				if (_isDone)
				{
					return;
				}
				_isDone = true;
				AudioManager.Instance.PlaySoundEffect(_doneVO, 1f, 0f);
				Sequence DoneTail = DOTween.Sequence();
				// The next button appears 0.5 s after the voice-over starts.
				DoneTail.AppendInterval(0.5f);
				DoneTail.AppendCallback(() => {
					this._uiController.ShowBtnNext();
				});
			}
		} );
	}

	public void CloseBarShowBenchCheckDone()
	{
		_sidebarController.SetShowBarSimpleWithCallback(false, (bool bArgu) => {
			ShowToolBenchAndCheckDone();
		} );
	}

	public void ShowToolBench(CallbackType.CallbackV callback = null)
	{
		_benchController.SetShowBenchWithCallback(true, (bool isShow) => {
			if (callback != null)
			{
				callback();
			}
		}, 6);
	}

	public void ShowBalloonSidebar()
	{
		_benchController.SetShowBenchWithCallback(false, (bool isShow) => {
			MoveToStage1( () => {
				_sidebarController.SetShowBar(true, _barItemBalloon);
			});
		} );
	}

	public void ShowTableItemSidebar()
	{
		_benchController.SetShowBenchWithCallback(false, (bool isShow) => {
			MoveToStage1( () => {
				_sidebarController.SetShowBar(true, _barItemTableItem);
			});
		} );
	}

	public void ShowLongTableWallSidebar()
	{
		_benchController.SetShowBenchWithCallback(false, (bool isShow) => {
			MoveToStage2( () => {
				_sidebarController.SetShowBar(true, _barItemLongTableWall);
			});
		} );
	}
	public void ShowLongTableSidebar()
	{
		_benchController.SetShowBenchWithCallback(false, (bool isShow) => {
			MoveToStage2( () => {
				_sidebarController.SetShowBar(true, _barItemLongTable);
			});
		} );
	}

	public void ShowSofaSidebar()
	{
		_benchController.SetShowBenchWithCallback(false, (bool isShow) => {
			MoveToStage3( () => {
				_sidebarController.SetShowBar(true, _barItemSofa);
			});
		} );
	}
	public void ShowCarpetSidebar()
	{
		_benchController.SetShowBenchWithCallback(false, (bool isShow) => {
			MoveToStage3( () => {
				_sidebarController.SetShowBar(true, _barItemCarpet);
			});
		} );
	}

	public RectTransform _view;

	void MoveToStage1(CallbackType.CallbackV callback)
	{
		MoveView(0f, callback);
	}

	void MoveToStage2(CallbackType.CallbackV callback)
	{
		MoveView(-794f, callback);
	}

	void MoveToStage3(CallbackType.CallbackV callback)
	{
		MoveView(-1536f, callback);
	}

	void MoveView(float toX, CallbackType.CallbackV callback)
	{
		// An exact match calls the callback at once with no tween. After a finished pan the
		// position equals its target, so a repeat request for the same area is immediate.
		if (_view.anchoredPosition.x == toX)
		{
			callback();
			return;
		}
		Sequence MoveSeq = DOTween.Sequence();
		// The pan always takes one second at constant speed, whatever the distance.
		MoveSeq.Append(_view.DOAnchorPosX(toX, 1f).SetEase(Ease.Linear));
		MoveSeq.AppendCallback(() => {
			callback();
		});
	}

	public void MarkBalloonIndex(int index)
	{
		// The index is stored per target type but is written to storage only when OnClickNext
		// calls Save.
		SingletonKit<StageDesignData>.Instance.SetTargetIndex(StageDesignData.TARGET_TYPE.BALLOON, index);
	}
	public void MarkTableItemIndex(int index)
	{
		SingletonKit<StageDesignData>.Instance.SetTargetIndex(StageDesignData.TARGET_TYPE.TABLE_ITEM, index);
	}
	public void MarkLongTableWallIndex(int index)
	{
		SingletonKit<StageDesignData>.Instance.SetTargetIndex(StageDesignData.TARGET_TYPE.LONG_TABLE_WALL, index);
	}
	public void MarkLongTableIndex(int index)
	{
		SingletonKit<StageDesignData>.Instance.SetTargetIndex(StageDesignData.TARGET_TYPE.LONG_TABLE, index);
	}
	public void MarkSofaIndex(int index)
	{
		SingletonKit<StageDesignData>.Instance.SetTargetIndex(StageDesignData.TARGET_TYPE.SOFA, index);
	}
	public void MarkCarpetIndex(int index)
	{
		SingletonKit<StageDesignData>.Instance.SetTargetIndex(StageDesignData.TARGET_TYPE.CARPET, index);
	}

}
