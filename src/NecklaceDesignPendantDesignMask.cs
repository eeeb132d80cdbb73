/*
 * Loads the mask and frame images for a chosen pendant through ResManager and applies them. The
 * mask sprite becomes the base and sticker sprite, and its texture becomes the mask of both the
 * shader material and the colour painter. UpdateByIndex moves the pendant out of view, loads the
 * mask, rebuilds the sticker collider, then loads the frame; only after that does it put the
 * pendant back and call back. Each loaded asset stays cached until a different one replaces it,
 * and the textures found at Start are restored on destroy.
 */
using UnityEngine;
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.


public class NecklaceDesignPendantDesignMask : MonoBehaviour 
{

	/// <summary>
	/// Position recorded at Start, used to bring the pendant back after each load.
	/// </summary>
	private Vector3 _markPendantPos;
	public Transform _pendant;

	public string _formatImageFrame = "{0}.png";
	public string _formatImageMask = "{0}.png";

	[Space]
	public SpriteRenderer _base;
	public SpriteRenderer _frame;
	private ResManager.Asset _lastAssetFrame = null;

	[Space]
	public RenderTexturePainter _colorPainter;
	private Texture _backupColorPainterTexture;

	public Material _maskMaterial;
	private ResManager.Asset _lastAssetMask = null;
    private Texture _backupMaskTexture;

    public SpriteRenderer _sticker;


    /// <summary>
    /// Records the pendant's position, then moves it to (2000, 2000), where it stays until the
    /// first UpdateByIndex finishes.
    /// </summary>
    private void Start()
    {
        _markPendantPos = this._pendant.localPosition;
        this._pendant.localPosition = new Vector3(2000,2000,0);
        this._backupColorPainterTexture = this._colorPainter.maskTexture;
        this._backupMaskTexture = this._maskMaterial.GetTexture("_MaskTex");
    }
    /// <summary>
    /// Puts the original mask textures back on the painter and the material, undoing every
    /// UpdateMask.
    /// </summary>
    private void OnDestroy()
    {
        this._colorPainter.maskTexture = this._backupColorPainterTexture;
        this._maskMaterial.SetTexture("_MaskTex",this._backupMaskTexture);
    }

	public void UpdateByIndex(int index,CallbackType.CallbackV callback)
	{
        this._pendant.localPosition = new Vector3(2000,2000,0);
		this.UpdateMask(index,()=>{
            // The PolygonCollider2D is replaced after the mask sprite changes, so a new collider
            // is created for the sticker's current sprite.
            if(null != this._sticker.gameObject.GetComponent<PolygonCollider2D>())
            {
                Destroy(this._sticker.gameObject.GetComponent<PolygonCollider2D>());
            }
            this._sticker.gameObject.AddComponent<PolygonCollider2D>();

			this.UpdateFrame(index,()=>{
				this._pendant.localPosition = this._markPendantPos;
				callback();
			});
		});
	}

	private void UpdateFrame(int index,CallbackType.CallbackV callback)
	{
		string imgName = string.Format(this._formatImageFrame,index);
		// On success with a sprite, a different previously held frame asset is uncached and
		// disposed before the new one is cached. Success with no sprite leaves the frame as it
		// was, and a failed load hides it. The callback runs on every path.
		ResManager.Instance.LoadAsset(new ResManager.Asset(imgName),(ResManager.Asset obj)=>{
			if(null!=obj.sprite)
			{
				if(null != this._lastAssetFrame && this._lastAssetFrame!=obj)
				{
					this._lastAssetFrame.cached = false;
					ResManager.Instance.DisposeAsset(this._lastAssetFrame);
				}
				obj.cached = true;
				this._lastAssetFrame = obj;
				this._frame.enabled = true;
				this._frame.sprite = obj.sprite;
			}
			if(null != callback)
			{
				callback();
			}
		},(ResManager.Asset obj)=>{
            this._frame.enabled = false;
			if(null != callback)
			{
				callback();
			}
		});
	}

	private void UpdateMask(int index,CallbackType.CallbackV callback)
	{
		string imgName = string.Format(this._formatImageMask,index);
		// Follows the same caching rule as UpdateFrame, but a failed load or a missing sprite
		// leaves the previous mask in place.
		ResManager.Instance.LoadAsset(new ResManager.Asset(imgName),(ResManager.Asset obj)=>{
			if(null!=obj.sprite)
			{
				if(null != this._lastAssetMask && this._lastAssetMask!=obj)
				{
					this._lastAssetMask.cached = false;
					ResManager.Instance.DisposeAsset(this._lastAssetMask);
				}
				obj.cached = true;
				this._lastAssetMask = obj;
				this._base.sprite = obj.sprite;
				this._maskMaterial.SetTexture("_MaskTex",obj.texture);
				this._colorPainter.maskTexture = obj.texture;
                this._sticker.sprite = obj.sprite;
			}
            if(null != callback)
            {
                callback();
            }
		},(ResManager.Asset obj)=>{
            if(null != callback)
            {
                callback();
            }
		});
	}
}
