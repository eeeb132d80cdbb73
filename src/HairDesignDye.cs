/*
 * Lets the player pick a dye colour from a sidebar and brush it onto one hair part. While the tool
 * overlaps a hair sprite, OnAreaTrigger makes that sprite pulse gray and remembers it. On release,
 * CheckDyeHair moves the tool under RightFront and plays a three-stroke brushing animation. It
 * then asks _hairDesignHairChange to recolour that part with the selected index, restores the tool
 * and fires the done events. Sidebar index 0 requests colour 0 for all five parts and parks the
 * tool aside; any other index enables the tool. UpdateTargetSpriteByUrl loads one sprite per part
 * and length and releases the sprite it replaces.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HairDesignDye : MonoBehaviour
{
	public CallbackType.UnityEventV _onActionDone;
	public CallbackType.UnityEventV _onDone;
	public HairDesignHairChange _hairDesignHairChange;
	public string _formatImage = "{0}.png";

	public Transform _hair;
	public RectTransform _hairCutToolView;
	public AudioClip _actionEffect;
	public ParticleSystem _actionDoneParticle;

	private CollisionTriggerTool _tool;

	/// <summary>
	/// For each part, the asset currently shown for each length, so the next load can dispose it.
	/// </summary>
	private Dictionary<string,ResManager.Asset > _lashtAssetBack = new Dictionary<string, ResManager.Asset> ();
	private Dictionary<string,ResManager.Asset > _lashtAssetLeft = new Dictionary<string, ResManager.Asset> ();
	private Dictionary<string,ResManager.Asset > _lashtAssetRight = new Dictionary<string, ResManager.Asset> ();

	void Start ()
	{
		_tool = transform.GetComponent<CollisionTriggerTool> ();
		// Every length key is seeded with null because UpdateTargetSpriteByUrl reads these entries
		// with the indexer, which throws on a missing key.
		_lashtAssetBack.Add ("Long", null);
		_lashtAssetBack.Add ("Middle", null);
		_lashtAssetBack.Add ("Short", null);
		_lashtAssetLeft.Add ("Long", null);
		_lashtAssetLeft.Add ("Middle", null);
		_lashtAssetLeft.Add ("Short", null);
		_lashtAssetRight.Add ("Long", null);
		_lashtAssetRight.Add ("Middle", null);
		_lashtAssetRight.Add ("Short", null);
	}

	private bool _isEnabled;

	public void OnAreaTrigger(CollisionTriggerTool tool)
	{
		if (!tool.CurrentCollider) {
			return;
		}
		SpriteRenderer hair = tool.CurrentCollider.GetComponent<SpriteRenderer> ();
		if (null == hair) {
			return;
		}
		// Returning on the same sprite keeps its pulse tween from restarting on every overlap.
		if (_currentHair == hair) {
			return;
		}
		if (null != _currentHair) {
			SetHairAnimShow (_currentHair, false);
		}
		_currentHair = hair;
		SetHairAnimShow (_currentHair, true);
	}

	private SpriteRenderer _currentHair;

	void SetHairAnimShow(SpriteRenderer hair,bool isShow ){
		if (null == hair) {
			return;
		}
		// Killing tweens and setting white first means the sprite leaves here either plain white
		// or pulsing, never mid-fade.
		hair.DOKill ();
		hair.color = Color.white;
		if (!isShow) {
			// Clears _currentHair only when hiding the sprite it points to, so OnAreaOutside also
			// drops the selection.
			if (hair == _currentHair) {
				_currentHair = null;
			}
		} else {
			hair.DOColor (Color.gray, 1.0f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
		}
	}

	public void OnAreaOutside()
	{
		if (null == _currentHair) {
			return;
		}
		SetHairAnimShow (_currentHair, false);
	}
	/// <summary>
	/// 放回工具
	/// </summary>
	/// <param name="drag">Drag.</param>
	void ReleaseTool(UGUIDrag drag){
		OnAreaOutside ();
		drag.BackPosition ();
		//移除遮罩显示
		_onDone.Invoke ();
	}
	private int _targetImageIndex;
	/// <summary>
	/// 松手 
	/// </summary>
	/// <param name="drag">Drag.</param>
	public void CheckDyeHair(UGUIDrag drag){
		if (null == _currentHair) {
			ReleaseTool (drag);
			return;
		}
		// Kept in locals because OnAreaOutside below clears _currentHair.
		SpriteRenderer hair = _currentHair;
		Transform hairParent = hair.transform.parent;
		string hairParentPartName = hairParent.gameObject.name;

		//关闭头发效果
		OnAreaOutside();

		RectTransform target = drag.dragTarget;
		//记录坐标
		Vector3 position = target.position;
		Vector3 scale = target.localScale;
		Quaternion rotation = target.localRotation;
		RectTransform targetParent = target.parent.GetComponent<RectTransform>();

		//工具设置父节点 其中可能会有改变position坐标 改变localposition
		target.SetParent (_hairCutToolView.Find ("RightFront"));

		//设置回原来的位置
		target.position = position;
		target.localScale = scale;

		//刷混动画
		Vector2 v1 = target.anchoredPosition;
		// The Back part is always brushed at a fixed anchored position; other parts are brushed
		// where the tool was dropped.
		if (hairParentPartName == "Back") {
			v1 = new Vector2 (-57, -144);
		}
		
		Vector2 targetPos = v1;
		int count = 3;
		Sequence seq = DOTween.Sequence ();
		// Timeline: a 0.3 s pause, then a 0.5 s tilt with a 20-unit shift, then three 1 s
		// up-and-down strokes, each with a sound. The colour change therefore starts after about
		// 3.8 s.
		seq.AppendInterval (0.3f);
		seq.Append (target.DOAnchorPos (targetPos + new Vector2 (20, 0), 0.5f));
		seq.Join (target.transform.DOLocalRotate (new Vector3 (0, 0, 30), 0.5f));

		for (int i = 0; i < count; i++) {
			seq.AppendCallback (() => {
				AudioManager.Instance.PlaySoundEffect (_actionEffect, 1, 0);
			});
			seq.Append (target.DOAnchorPos (targetPos + new Vector2 (0, 40), 0.5f));
			seq.Append (target.DOAnchorPos (targetPos, 0.5f));
		}

		seq.AppendCallback (()=>{
			// The completion callback restores the parent, position, scale and rotation saved
			// before the reparent. It then returns the tool and fires _onDone through ReleaseTool.
			_hairDesignHairChange.UpdateHairColor(hairParent,_targetImageIndex,()=>{
				Sequence s = DOTween.Sequence();
				s.AppendCallback(()=>{
					SingletonKit<GameManager>.Instance.PlayRandomSidebarSoundEffect();
				});
				s.AppendInterval(0.1f);
				s.AppendCallback(()=>{
					_onActionDone.Invoke();
					_actionDoneParticle.Play();
					AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY, 1, 0, true);
				});
				s.AppendInterval(0.1f);
				s.AppendCallback(()=>{
					//还原系统参数
					//恢复原来的父物体
					target.SetParent (targetParent);
					//设置回原来的位置
					target.position = position;
					target.localScale = scale;
					target.localRotation = rotation;
					ReleaseTool (drag);
				});
			});
		});
	}

	void UpdateHair(Transform hairParent,int index,CallbackType.CallbackV callback)
	{
		UpdateTargetSpriteByUrl (hairParent, "Short", index, (bool bArgu1) => {
			UpdateTargetSpriteByUrl (hairParent, "Middle", index, (bool bArgu2) => {
				UpdateTargetSpriteByUrl (hairParent, "Long", index, (bool bArgu3) => {
					callback();
				});
			});
		});
		SingletonKit<HairDesignData>.Instance.SaveColor(hairParent.gameObject.name,index);
	}

	/// <summary>
	/// 设置染色工具可否点击
	/// </summary>
	/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
	public void SetToolEnabled(bool isEnabled){
		// Skipped when the state is unchanged; since _isEnabled starts false, a first call with
		// false does nothing.
		if (isEnabled == _isEnabled) {
			return;
		}
		_isEnabled = isEnabled;
		Vector2 targetPos = new Vector2 (180f, -186f);
		if (!isEnabled) {
			// Disabled, the tool sits still at x 1180. Enabled, it sits at (180, -186) and bobs up
			// to y -176 and back every 0.6 s.
			targetPos.x += 1000;
		}
		RectTransform tf = _tool.GetComponent<RectTransform> ();
		tf.anchoredPosition = targetPos;
		tf.DOKill ();
		if (isEnabled) {
			tf.DOAnchorPosY (targetPos.y + 10, 0.6f).SetLoops (-1, LoopType.Yoyo);
		}
	}
	/// <summary>
	/// 播放停止提示动画
	/// </summary>
	public void StopToolTipAnim(){
		RectTransform tf = _tool.GetComponent<RectTransform> ();
		tf.DOKill ();
	}
	void SelectReset()
	{
		SetToolEnabled (false);
		_targetImageIndex = 0;
		string[] arrayHairPart = new string[]{ "Back", "LeftBack", "LeftFront", "RightBack", "RightFront" };
		for (int i = 0; i < arrayHairPart.Length; i++) {
			_hairDesignHairChange.UpdateHairColor (_hair.Find (arrayHairPart [i]), _targetImageIndex,()=>{
			});
		}
	}
	void SelectItem(int index)
	{
		SetToolEnabled (true);
		_targetImageIndex = index;
	}
	/// <summary>
	/// 选中颜色事件
	/// </summary>
	/// <param name="index">Index.</param>
	public void OnClickSidebarItem(int index)
	{
		
		if (index == 0) {
			SelectReset ();
		} else {
			SelectItem (index);
		}
	}

	string GetImagePath(string hairParentPartName,string hairPartName,int index)
	{
		// Formats _formatImage with the part name, length name and _targetImageIndex as arguments
		// 0, 1 and 2. With the default "{0}.png" only the part name appears, e.g. "Back.png".
		string path = string.Format(_formatImage,hairParentPartName,hairPartName,_targetImageIndex);
		return path;
	}

	Dictionary<string,ResManager.Asset > GetDicLastAssetByName(string name)
	{
		// Only the names Back, Left and Right map to a dictionary; any other name yields null.
		if (name == "Back") {
			return _lashtAssetBack;
		}
		else if (name == "Left") {
			return _lashtAssetLeft;
		}
		else if (name == "Right") {
			return _lashtAssetRight;
		}
		return null;
	}

	public void UpdateTargetSpriteByUrl(Transform hairParent,string lengthName,int index,CallbackType.CallbackB callback = null)
	{
		SpriteRenderer hair = hairParent.Find(lengthName).GetComponent<SpriteRenderer>();
		Dictionary<string,ResManager.Asset > _lashtAsset = GetDicLastAssetByName( hairParent.gameObject.name);
		ResManager.Asset lastAsset = _lashtAsset [lengthName];
		string path = GetImagePath (hairParent.gameObject.name, hair.gameObject.name, index);
		var asset = new ResManager.Asset (path, ResManager.AssetType.SPRITE, ResManager.AssetPath.STATIC_UI_HOME);

		// When a sprite loads, it is swapped in. The previously shown asset for this slot is
		// uncached and disposed unless it is the same object, and the new one is marked cached and
		// recorded. The callback gets true only in that case; it gets false when the sprite is
		// null or loading fails.
		ResManager.Instance.LoadAsset (asset,(ResManager.Asset obj)=>{
			bool b = false;
			if(null != obj.sprite)
			{
				hair.sprite = obj.sprite;
				if(null != lastAsset && lastAsset != obj){
					lastAsset.cached = false;
					ResManager.Instance.DisposeAsset(lastAsset);
				}
				obj.cached = true;
				//将发现设置为当前asset
				_lashtAsset [lengthName] = obj;
				b = true;
			}
			if(null != callback)
			{
				callback(b);
			}
		},(ResManager.Asset obj)=>{
			if(null != callback)
			{
				callback(false);
			}
		});
	}
}
