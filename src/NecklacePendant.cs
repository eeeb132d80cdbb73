/*
 * Extends the sprite selection tool with a second sprite renderer for extension items, which are
 * images loaded from the Modify asset path. Item indices above 100 show an extension image and
 * hide the normal target. Lower indices hide the extension and use the base behaviour. SaveDesign
 * writes two camera captures, an icon and an image, under the names for extension index 1, which
 * is the item that 101 selects.
 */
using UnityEngine;
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

public class NecklacePendant : BaseSpriteUpdateTool
{

	public SpriteRenderer _extensionTarget;
	private ResManager.Asset _lastExtensionAsset = null;

	public string _extensionIconFormat = "{0}";	
	public string _extensionImageFormat = "{0}";	

    /// <summary>
    /// Hides the extension image in addition to the base reset.
    /// </summary>
    protected override void SelectReset()
    {
    	this._extensionTarget.enabled = false;

        base.SelectReset();
    }
    /// <summary>
    /// Values over 100 choose an extension by their remainder, so 103 loads extension 3. The
    /// remainder drops the hundreds, so 200 would load extension 0.
    /// </summary>
    protected override void SelectItem(int index)
    {
        if(index>100)
		{
			this.UpdateExtensionItem(index%100);
			return;
		}
		this._extensionTarget.enabled = false;
        base.SelectItem(index);
    }

	private void UpdateExtensionItem(int index)
	{
		this._extensionTarget.enabled = true;
		this._target.enabled = false;

		// OnTriggerChangeDone receives the extension index, not the original value above 100. A
		// random sidebar sound plays first when auto play is set.
		this.UpdateExtension(index,(int doneIndex)=>{
            if(this._isAutoPlayRandomVO)
            {
                GameManager.Instance.PlayRandomSidebarSoundEffect(-1);
            }
            this.OnTriggerChangeDone.Invoke(doneIndex);
		});
	}
	/// <summary>
	/// The callback receives the requested index whether the load succeeds or fails; a failed load
	/// hides the extension renderer.
	/// </summary>
	private void UpdateExtension(int index,CallbackType.CallbackI callback = null)
	{
		string imgName = string.Format(this._extensionImageFormat,index);
		ResManager.Instance.LoadAsset(new ResManager.Asset(imgName,ResManager.AssetType.Sprite,ResManager.AssetPath.Modify),(ResManager.Asset obj)=>{
			if(null!=obj.sprite)
			{
				if(null != this._lastExtensionAsset && this._lastExtensionAsset!=obj)
				{
                    this.RemoveCacheExtension();
				}
				obj.cached = true;
				this._lastExtensionAsset = obj;
				this._extensionTarget.enabled = true;
				this._extensionTarget.sprite = obj.sprite;
			}
			if(null != callback)
			{
				callback(index);
			}
		},(ResManager.Asset obj)=>{
			this._extensionTarget.enabled = false;
			if(null != callback)
			{
				callback(index);
			}
		});
	}
    /// <summary>
    /// Does nothing when no extension asset is held. Otherwise it uncaches, disposes and forgets
    /// that asset, so a later call does nothing.
    /// </summary>
    private void RemoveCacheExtension()
    {
        if(null == this._lastExtensionAsset)
        {
            return;
        }
        this._lastExtensionAsset.cached = false;
        ResManager.Instance.DisposeAsset(this._lastExtensionAsset);
        this._lastExtensionAsset = null;
    }

    /// <summary>
    /// Releases the held extension asset first. It then captures the same area twice: the icon at
    /// scale 0.17 and the image at scale 0.5, both from a 128 by 384 area centred on (512, 512).
    /// </summary>
    public void SaveDesign(Camera captureCamera)
    {
        // Clean pendant capture cache
        this.RemoveCacheExtension();

        string saveName = string.Format(this._extensionIconFormat,1); 

        Vector2 screenPos = new Vector2(768f,1024f);      // Ipad screen ratio 
        Vector2 targetWorldSize = new Vector2(128f,384f);
        Vector2 targetWorldCenterPos = new Vector2(512f,512f);
        float scaleAdjust = 0.17f;

        CommonUtility.SaveCameraCapture(captureCamera,saveName,
                                        screenPos,targetWorldSize,
                                        targetWorldCenterPos,
                                        scaleAdjust);
        saveName = string.Format(this._extensionImageFormat,1);

        targetWorldSize = new Vector2(128f,384f);
        targetWorldCenterPos = new Vector2(512f,512f);
        scaleAdjust = 0.5f;

        CommonUtility.SaveCameraCapture(captureCamera,saveName,
                                        screenPos,targetWorldSize,
                                        targetWorldCenterPos,
                                        scaleAdjust);
    }
}
