/*
 * Replaces the shoe's four layers (two bases, a sticker and a shadow) for a chosen style index by
 * loading sprites through ResManager. UpdateByIndex hides the shoe far away, fires _prevClickItem
 * and loads the layers one after another through nested callbacks. Only then does it put the shoe
 * back and fire _afterClickItem. Each layer keeps its last loaded asset marked cached and disposes
 * of it when a different one replaces it. Start and OnDestroy save and restore the textures that
 * loading writes into the painter and the mask material.
 */
using UnityEngine;

public class ShoeDesignStyle : MonoBehaviour 
{
    public CallbackType.UnityEventV _prevClickItem;
    public CallbackType.UnityEventV _afterClickItem;

    public Transform _shoe;
    /// <summary>
    /// Recorded by Init and restored by UpdateByIndex, so Init must run first or the shoe returns
    /// to the zero vector.
    /// </summary>
    Vector3 _markShoePosition;

    [Header("Base 1")]
    public SpriteRenderer _base1;
    ResManager.Asset _lastAssetBase1;
    public RenderTexturePainter _colorBase1;
    Texture _backupColorBase1Texture;

    [Header("Base 2")]
    public SpriteRenderer _base2;
    ResManager.Asset _lastAssetBase2;
    public RenderTexturePainter _colorBase2;

    [Header("Sticker & Mask")]
    public SpriteRenderer _sticker;
    ResManager.Asset _lastAssetSticker;
    public Material _maskMaterial;
    Texture _backupMaskTexture;

    [Header("Shadow")]
    public SpriteRenderer _shadow;
    ResManager.Asset _lastAssetShadow;

    public string _formatBase1 = "{0}.png";
    public string _formatBase2 = "{0}.png";
    public string _formatSticker = "{0}.png";
    public string _formatShadow = "{0}.png";

    /// <summary>
    /// Takes copies before any load replaces these textures, so OnDestroy can put them back.
    /// </summary>
    void Start()
    {
        _backupColorBase1Texture = _colorBase1.maskTexture;
        _backupMaskTexture = _maskMaterial.GetTexture("_MaskTex");
    }

    void OnDestroy()
    {
        _colorBase1.maskTexture = _backupColorBase1Texture;
        _maskMaterial.SetTexture("_MaskTex", _backupMaskTexture);
    }

    public void Init()
    {
		_markShoePosition = _shoe.localPosition;
        // Parks the shoe far from its place so it stays out of view until UpdateByIndex returns
        // it.
        _shoe.localPosition = new Vector3(2000f, 2000f);
    }

    public void UpdateByIndex(int index)
    {
        _shoe.localPosition = new Vector3(2000f, 2000f);

        _prevClickItem.Invoke();

        // Each step continues after a failed load too, so a missing layer never stops the chain.
        // With the default format strings, index 3 loads "3.png" for all four layers.
        UpdateBase1(index, ()=>
        {
            UpdateBase2(index, ()=>
            {
                UpdateSticker(index, ()=>
                {
                    UpdateShadow(index, ()=> 
                    {
                        _shoe.localPosition = _markShoePosition;

                        _afterClickItem.Invoke();
                    });
                });
            });
        });
    }
    void UpdateShadow(int index, CallbackType.CallbackV callback)
    {
        string url = string.Format(_formatShadow, index);
        ResManager.Instance.LoadAsset(new ResManager.Asset(url), (ResManager.Asset obj) =>
        {
            // A load that returns no sprite changes nothing but still continues the chain.
            if (null != obj.sprite)
            {
                // The previous asset is uncached and disposed of only when the returned object is
                // a different one; getting the same object back keeps it.
                if (_lastAssetShadow != null && _lastAssetShadow != obj)
                {
                    _lastAssetShadow.cached = false;
                    ResManager.Instance.DisposeAsset(_lastAssetShadow);
                }
                obj.cached = true;
                _lastAssetShadow = obj;

                _shadow.enabled = true;
                _shadow.sprite = obj.sprite;
            }

            if (callback != null)
                callback.Invoke();
        },
        (ResManager.Asset obj) =>
        { 
            // Only the shadow reacts to a failed load, by hiding its renderer; the other layers
            // keep their previous sprites.
            _shadow.enabled = false;

            if (callback != null)
                callback.Invoke();
        });
    }
    void UpdateBase1(int index, CallbackType.CallbackV callback)
    {
        string url = string.Format(_formatBase1, index);
        ResManager.Instance.LoadAsset(new ResManager.Asset(url), (ResManager.Asset obj) =>
        {
            if (null != obj.sprite)
            {
                if (_lastAssetBase1 != null && _lastAssetBase1 != obj)
                {
                    _lastAssetBase1.cached = false;
                    ResManager.Instance.DisposeAsset(_lastAssetBase1);
                }
                obj.cached = true;
                _lastAssetBase1 = obj;

                _base1.sprite = obj.sprite;
                // Sprite and mask texture come from the same asset, so the painter's mask matches
                // the displayed base.
                _colorBase1.maskTexture = obj.texture;
            }

            if (callback != null)
                callback.Invoke();
        },
        (ResManager.Asset obj) =>
        {
            if (callback != null)
                callback.Invoke();
        });
    }

    void UpdateBase2(int index, CallbackType.CallbackV callback)
    {
        string url = string.Format(_formatBase2, index);
        ResManager.Instance.LoadAsset(new ResManager.Asset(url), (ResManager.Asset obj) =>
        {
            if (null != obj.sprite)
            {
                if (_lastAssetBase2 != null && _lastAssetBase2 != obj)
                {
                    _lastAssetBase2.cached = false;
                    ResManager.Instance.DisposeAsset(_lastAssetBase2);
                }
                obj.cached = true;
                _lastAssetBase2 = obj;

                _base2.sprite = obj.sprite;
                _colorBase2.maskTexture = obj.texture;
            }

            if (callback != null)
                callback.Invoke();
        },
        (ResManager.Asset obj) =>
        { 
            if (callback != null)
                callback.Invoke();
        });
    }
    void UpdateSticker(int index, CallbackType.CallbackV callback)
    {
        string url = string.Format(_formatSticker, index);
        ResManager.Instance.LoadAsset(new ResManager.Asset(url), (ResManager.Asset obj) =>
        {
            if (null != obj.sprite)
            {
                if (_lastAssetSticker != null && _lastAssetSticker != obj)
                {
                    _lastAssetSticker.cached = false;
                    ResManager.Instance.DisposeAsset(_lastAssetSticker);
                }
                obj.cached = true;
                _lastAssetSticker = obj;

                _sticker.sprite = obj.sprite;

                // The old collider is removed and a new one added, so its outline is rebuilt from
                // the new sprite.
                if (null != _sticker.gameObject.GetComponent<PolygonCollider2D>())
                    Destroy(_sticker.gameObject.GetComponent<PolygonCollider2D>());
                _sticker.gameObject.AddComponent<PolygonCollider2D>();

                // The sticker texture also becomes the material's _MaskTex, which OnDestroy resets
                // to the saved copy.
                _maskMaterial.SetTexture("_MaskTex", obj.texture);
            }

            if (callback != null)
                callback.Invoke();
        },
        (ResManager.Asset obj) =>
        { 
            if (callback != null)
                callback.Invoke();
        });
    }
}
