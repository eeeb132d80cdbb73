/*
 * A loading screen that persists across scenes at launch. It first preloads resources. Once
 * IsNetworkAvailable is set and the preload is done, it loads _nextSceneName asynchronously. The
 * screen stays up for at least _targetLoadTime seconds while the progress bar fills by elapsed
 * time. OnLoadStart fires when preloading ends, OnLoading when the scene load begins, OnLoadEnd
 * when loading ends and OnRemoved inside Remove. Remove has to be called from outside to tear the
 * screen down, clear Loading._current and release input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(ResPreloadManager))]
public class LaunchLogic : MonoBehaviour
{
	/// <summary>
	/// Holds the most recently woken instance.
	/// </summary>
	public static LaunchLogic _current = null;
	protected ResPreloadManager _preloadManager;

	public static string _prevSceneName;

	public Canvas _canvas;
	public Image _block;
	public GameObject _content;
	public RectTransform _anim;
	public Image _progress;

	public float _targetLoadTime;
	private float _timeStart;
	public string _nextSceneName;

	public event Action<LaunchLogic> OnLoadStart;
	public event Action<LaunchLogic> OnLoading;
	public event Action<LaunchLogic> OnLoadEnd;
	public event Action<LaunchLogic> OnRemoved;

	private AsyncOperation _asyncOperation;
	private Image _canvasBlock;
	private bool _isLoadingProgressEnded = false;
	public bool IsNetworkAvailable {
		set {
			_isNetworkAvailable = value;
		}
		get {
			return _isNetworkAvailable;
		}
	}
	private bool _isNetworkAvailable = false;
	private bool _isPreloadDone = false;
	private bool _isLoadStarted = false;

	private Vector2 _markAnimPos = Vector2.zero;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		_preloadManager = GetComponent<ResPreloadManager>();

		Vector3 loadingPos = transform.position;
		// Start replaces this z with one just past the near clip plane.
		loadingPos.z = Camera.main.transform.position.z + Camera.main.nearClipPlane - 100.0f;
		transform.position = loadingPos;

		_current = this;

		_markAnimPos = _anim.anchoredPosition;
		// The animation is parked far off-screen until preloading finishes, and then returns to
		// _markAnimPos.
		_anim.anchoredPosition = new Vector2(2000f, 2000f);

		// Input is treated as over UI until Remove clears this flag.
		InputUtil.isOnUI = true;
	}

	public bool IsLoadingProgressEnded {
		get {
			return _isLoadingProgressEnded;
		}
	}

	void Start()
	{
		_canvas.worldCamera = Camera.main;
		transform.position = new Vector3(0f, 0f, Camera.main.nearClipPlane + 1f + Camera.main.transform.position.z);

		if (!string.IsNullOrEmpty(_nextSceneName) && _progress) {
			_progress.fillAmount = 0.0f;
		}

		_block.color = new Color(1f, 1f, 1f, 0f);

		ResManager.Instance.DisposeAll(true);
		_timeStart = Time.realtimeSinceStartup;

		_preloadManager.StartPreload(() => {
			_anim.anchoredPosition = _markAnimPos;
			_isPreloadDone = true;
			if (null != OnLoadStart) {
				OnLoadStart(this);
			}
		});
	}

	void Update()
	{
		// Nothing happens until the network flag and the preload are both set. The first frame
		// that passes both starts the load and returns, so the progress bar moves from the next
		// frame on.
		if (!IsNetworkAvailable) {
			return;
		}

		if (!_isPreloadDone) {
			return;
		}

		if (!_isLoadStarted && IsNetworkAvailable) {
			_isLoadStarted = true;
			if (!string.IsNullOrEmpty(_nextSceneName)) {
				StartCoroutine(LoadNextScene());
			}
			return;
		}

		if (_progress && _progress.fillAmount < 1.0f) {
			// The bar fills linearly by time, not by load progress. With _targetLoadTime 3 and 1.5
			// s elapsed, est is 0.5. A _targetLoadTime of 0 after any elapsed time gives infinity,
			// which is clamped to 1.
			float est = (Time.realtimeSinceStartup - _timeStart) / _targetLoadTime;
			est = Mathf.Clamp01(est);

			_progress.fillAmount = est;
		}
	}

	private void Finish()
	{
		_asyncOperation = null;
		_isLoadingProgressEnded = true;
		if (null != OnLoadEnd) {
			OnLoadEnd(this);
		}
	}

	public void Remove()
	{
		_content.SetActive(false);
		Loading._current = null;
		if (null != OnRemoved) {
			OnRemoved(this);
		}
		_preloadManager.RemovePreloadCached();
		Destroy(gameObject);
		InputUtil.isOnUI = false;
		if (_canvasBlock) {
			Destroy(_canvasBlock.gameObject);
		}
	}

	IEnumerator LoadNextScene()
	{
		// The timer restarts here, so the minimum display time counts from the start of the scene
		// load rather than from Start.
		_timeStart = Time.realtimeSinceStartup;
		_prevSceneName = SceneManager.GetActiveScene().name;
		if (null != OnLoading) {
			OnLoading(this);
		}
		_asyncOperation = SceneManager.LoadSceneAsync(_nextSceneName);
		while (!_asyncOperation.isDone) {
			yield return 0;
		}

		// The screen is held until _targetLoadTime has passed, even if the scene loaded sooner.
		while (Time.realtimeSinceStartup - _timeStart < _targetLoadTime) {
			yield return 0;
		}
		// The canvas and position are bound to the loaded scene's Camera.main again, the same way
		// Start does it.
		_canvas.worldCamera = Camera.main;
		transform.position = new Vector3(0f, 0f, Camera.main.nearClipPlane + 1f + Camera.main.transform.position.z);
		Resources.UnloadUnusedAssets();
		// Finish runs after the end of the current frame.
		yield return new WaitForEndOfFrame();
		Finish();
	}
}
