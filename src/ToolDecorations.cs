/*
 * Spawns draggable sticker sprites from sidebar choices and keeps only those dropped on a chosen
 * collision area. OnClickSidebarItem loads an image named from _formatImage and the index, then
 * instantiates _itemPrefab under _itemParent at _baseStickerPos plus a random offset. It wires the
 * item's SpriteDrag events: starting a drag switches to a plain sprite material, and dragging
 * outside the area wobbles the scale. On release, the item either takes the mask's material or is
 * removed with a particle, sound and shrink. Index 0 clears every spawned item instead.
 * SetItemMovable toggles dragging and colliders on all spawned children.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// FileName:ToolDecorations.cs
/// Time:2017/12/15
/// 化妆工具 -> 贴纸 -> 树
/// </summary>
public class ToolDecorations : MonoBehaviour
{
    #region Inspector Settings

    #pragma warning disable 0414

	[SerializeField]
	public SpriteMask _mask;
	[SerializeField]
	public Transform _itemParent;
	[SerializeField]
	public GameObject _itemPrefab;
	[SerializeField]
	public GameObject _maskCollisionArea;
	[SerializeField]
	public GameObject _particleChange;

    #endregion

    /// <summary>
    /// The index replaces {0}; with the default format, index 3 loads "3.png".
    /// </summary>
    [SerializeField]
    public string _formatImage = "{0}.png";

	private Vector3 _baseStickerPos = Vector3.zero;

	/// <summary>
	/// _offsetX and _offsetY are (min, max) pairs fed to Random.Range around the base sticker
	/// position.
	/// </summary>
	[SerializeField]
	public Vector2 _offsetX = Vector2.zero;
	[SerializeField]
	public Vector2 _offsetY = Vector2.zero;

	[SerializeField]
	public bool _isAutoPlayRandomVO = true;

    #region Public Properties

    public Vector3 BaseStickerPos
	{
		get
		{
			return _baseStickerPos;
		}

		set
		{
			_baseStickerPos = value;
		}
	}

	#endregion

	#region Private Func.

	// 播放指定游戏对象下第一个找到的粒子系统
	private void PlayParticle(GameObject obj)
	{
		if (null == obj)
		{
			return;
		}

		// A ParticleSystem takes priority; a Particle2DSystem is played only when no
		// ParticleSystem is found.
		if (obj.GetComponent<ParticleSystem> ())
		{
			obj.GetComponent<ParticleSystem> ().Play ();
		}
		else if (obj.GetComponent<Particle2DSystem> ())
		{
			obj.GetComponent<Particle2DSystem> ().Play ();
		}
	}

	// 重置道具容器
	private void Reset()
	{
        // Child 0 is removed repeatedly. DestroyImmediate detaches it at once, so childCount drops
        // each pass; a deferred Destroy would leave the count unchanged inside this loop.
        while (_itemParent.childCount > 0)
        {
            DestroyImmediate(_itemParent.GetChild(0).gameObject, true);
        }
	}

	// 控制物件是否可以移动
	public void SetItemMovable(bool isCanMove)
	{
		for(int i = 0; i < _itemParent.childCount; i++)
		{
			Transform child = _itemParent.GetChild (i);
			// Every child must carry both a SpriteDrag and a BoxCollider2D, because both are set
			// without a check.
			SpriteDrag spriteDrag = child.GetComponent<SpriteDrag> ();
			BoxCollider2D collider = child.GetComponent<BoxCollider2D> ();
			spriteDrag.enabled = isCanMove;
			collider.enabled = isCanMove;
		}
	}

	#endregion

	#region Public Func.

	// 选取侧边栏道具
	public void OnClickSidebarItem(int index)
	{
		// 重置
		if (index == 0)
		{
			Reset ();
			return;
		}

        string imgName = string.Format(_formatImage, index);
        ResManager.Instance.LoadAsset(new ResManager.Asset(imgName), obj => {
            // Flags the loaded asset to stay cached while stickers use its sprite.
            obj.cached = true;

            // 产生可操作物件
            var item = Instantiate<GameObject>(_itemPrefab);
            var itemSR = item.GetComponent<SpriteRenderer>();

            var itemTF = item.transform;
            // The scale is read before SetParent and written back after it, because SetParent
            // keeps the world scale by default and would change localScale.
            var baseScale = itemTF.localScale;
            itemTF.SetParent(_itemParent);

            item.GetComponent<SpriteRenderer>().sprite = obj.sprite;

            // 支持Mask的材质
            var defaultMaterial = new Material(Shader.Find("Sprites/Default"));

            // For example, an _offsetX of (-50, 50) places x anywhere from 50 left to 50 right of
            // the base position.
            itemTF.localPosition = _baseStickerPos +
                new Vector3(Random.Range(_offsetX.x, _offsetX.y), Random.Range(_offsetY.x, _offsetY.y), 0.0f);
            itemTF.localScale = baseScale;
            var spriteD = item.GetComponent<SpriteDrag>();
            // 开始操作该贴纸
            spriteD.OnBeginDragAction += (SpriteDrag target) =>
            {
                itemSR.material = defaultMaterial;
            };
            // 松手检查是否已经超出范围
            spriteD.OnEndDragAction += (SpriteDrag target) =>
            {
                var tTF = target.transform;
                // Releasing always resets the scale to one, undoing any wobble from dragging
                // outside the area.
                tTF.localScale = Vector3.one;

                // Only colliders on the "UI" layer under the item's pivot point count; the mask is
                // the bit for that layer index.
                Collider2D[] arrayCollider = Physics2D.OverlapPointAll(tTF.position, 1 << LayerMask.NameToLayer("UI"));

                if (CheckIsItemInsideArea(arrayCollider))
                {
                    // 允许待点亮区域旁边实现贴纸效果
                    itemSR.material = _mask.GetComponent<SpriteMask>().maskMaterials[0];
                }
                else
                {
                    // 否则销毁
                    DestroyItem(target);
                }
            };
            // 拖拉中
            spriteD.OnDragAction += (SpriteDrag target) =>
            {
                var tTF = target.transform;
                // 检查是否已经超出范围
                Collider2D[] arrayCollider = Physics2D.OverlapPointAll(tTF.position, 1 << LayerMask.NameToLayer("UI"));

                if (CheckIsItemInsideArea(arrayCollider))
                {
                    // 在范围内保持原始大小
                    tTF.localScale = Vector3.one;
                }
                else
                {
                    // 超出范围时晃动提示
                    float val = Mathf.Sin(Time.frameCount) * 0.1f;
                    tTF.localScale += new Vector3(val, val, 0.0f);
                }
            };

            // 放置后是否自动播放随机侧边栏音效
            if (_isAutoPlayRandomVO)
            {
                // The argument -1 is passed unchanged to the game manager.
                SingletonKit<GameManager>.Instance.PlayRandomSidebarSoundEffect(-1);
            }

        }, null);
	}

	#endregion

	// 检查当前物件是否已经超出
	private bool CheckIsItemInsideArea(Collider2D[] arrayCollider)
	{
		// A null or empty collider array counts as outside, so the item is destroyed on release.
		bool isInideArea = false;

		// 检查是否已经超出范围
		if (arrayCollider != null)
		{
			foreach (var collider in arrayCollider)
			{
				if (collider.gameObject == _maskCollisionArea)
				{
					isInideArea = true;
					break;
				}
			}
		}

		return isInideArea;
	}

	// 销毁物件
	private void DestroyItem(SpriteDrag target)
	{
		// The SpriteDrag is disabled at once, so the item ignores further drags while it animates
		// away.
		Particle2DSystem particle = Instantiate (Resources.Load<Particle2DSystem> ("UnlockParticle"));

		target.enabled = false;

		Transform targetTF = target.transform;

		// Timeline: the particle and sound start at 0 s, the item shrinks from 0.2 to 0.7 s, then
		// its material and object are destroyed; the particle is removed at about 1.5 s.
		Sequence seq = DOTween.Sequence ();
		seq.AppendCallback (delegate() {

            particle.transform.SetParent(targetTF.parent);
            particle.transform.localPosition = targetTF.localPosition;
			// The particle is placed at the item's local position under the same parent.
			particle.transform.localScale = new Vector3 (0.01f, 0.01f, 1.0f);

			AudioManager.Instance.PlaySoundEffect (
				Resources.Load<AudioClip> ("UnlockSoundEffect"), 
				1.0f);
		})
		.AppendInterval (0.2f)
		.Append(targetTF.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => {

            DestroyImmediate(target.GetComponent<SpriteRenderer>().material, true);
			DestroyImmediate(target.gameObject, true);
		}))
		.AppendInterval (0.8f)
		.AppendCallback (delegate() {

			DestroyImmediate(particle.gameObject, true);
		});
	}
}
