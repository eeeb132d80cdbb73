/*
 * Drives the hair sprites. Each hair part is a child object named after a part (Back, LeftBack and
 * so on) and holds Long, Middle and Short children. InitPreloadItem sets preload URLs, offsets and
 * tints from the stored data, or switches to the single style sprite when a style index is set.
 * UpdateHairCurly reloads a part's three length sprites one after another and UpdateHairColor
 * re-tints them; each then records the choice through HairDesignData. The asset shown for each
 * part and length is remembered so the previous one can be released when a new one arrives, and
 * Init must run first to create those entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HairDesignHairChange : MonoBehaviour {
    /// <summary>
    /// Each of the five maps goes from a length name to the asset currently shown for that part;
    /// Init seeds the keys with null.
    /// </summary>
    private Dictionary<String, ResManager.Asset> _lashtAssetBack = new Dictionary<String, ResManager.Asset> ();

    private Dictionary<String, ResManager.Asset> _lashtAssetLeftBack = new Dictionary<String, ResManager.Asset> ();

    private Dictionary<String, ResManager.Asset> _lashtAssetLeftFront = new Dictionary<String, ResManager.Asset> ();

    private Dictionary<String, ResManager.Asset> _lashtAssetRightBack = new Dictionary<String, ResManager.Asset> ();

    private Dictionary<String, ResManager.Asset> _lashtAssetRightFront = new Dictionary<String, ResManager.Asset> ();

    /// <summary>
    /// The arguments are the part name, the curl name and the lower-cased length, so Back, Curl and
    /// Short give HairDesign/Hair/Back/Curl/short.png.
    /// </summary>
    private String _formatImage = "HairDesign/Hair/{0}/{1}/{2}.png";

    public ResPreloadKit[] _arrayHair;
    public ResPreloadKit _styleHair;
    public Transform _hair;

    /// <summary>
    /// A style index above 0 takes priority: the style sprite is shown and every part renderer is
    /// hidden. URLs are overwritten with their formatted text and positions are shifted by an
    /// offset, so a second call would format an already-formatted URL and add the offset again.
    /// </summary>
    public void InitPreloadItem()
    {
        HairDesignData data = SingletonKit<HairDesignData>.Instance;
        bool initStyle = false;
        int index = data.GetStyle();
        if (index > 0) {
            initStyle = true;
            _styleHair._asset.url = string.Format(_styleHair._asset.url, index);
            _styleHair.GetComponent<SpriteRenderer>().enabled = true;
        }
        for(int i = 0;i < _arrayHair.Length;i++){
            ResPreloadKit hairPreload = _arrayHair[i];
            if (initStyle) {
                hairPreload.GetComponent<SpriteRenderer>().enabled = false;
            }else{
                // The GameObject name doubles as the part key; an unrecognized name makes
                // GetTypeByString fall back to STYLE and decode that slot.
                string hairTypeName = hairPreload.gameObject.name;
                HairDesignData.HAIR_TYPE hairType =  data.GetTypeByString(hairTypeName);
                HairDesignData.HAIR_CURLY hairCurly = data.GetCurly(hairType);
                string hairCurlyName = data.GetCurlyString(hairCurly);
                HairDesignData.HAIR_LENGTH hairLength = data.GetLength(hairType);
                string hairLengthName = data.GetLengthString(hairLength);
                hairPreload.transform.localPosition += hairPreload.transform.Find(hairLengthName).transform.localPosition;
                int hairColor = data.GetColor(hairType);
                // Fills the URL placeholders with the curl name and the lower-cased length.
                hairPreload._asset.url = string.Format(hairPreload._asset.url, hairCurlyName, hairLengthName.ToLower());
                UpdateSpriteRendererHSBC(
                    hairPreload.GetComponent<SpriteRenderer>(),
                    hairColor
                    );
            }
        }
    }

    /// <summary>
    /// Uses Add, so a second call throws ArgumentException. UpdateTargetSpriteByUrl reads these
    /// keys through the indexer and throws KeyNotFoundException if this has not run.
    /// </summary>
    public void Init()
    {
        string[] length = {"Long", "Middle", "Short"};
        foreach (string l in length) {
            _lashtAssetBack.Add(l, null);
            _lashtAssetLeftBack.Add (l,null);
            _lashtAssetLeftFront.Add(l,null);
            _lashtAssetRightBack.Add(l,null);
            _lashtAssetRightFront.Add(l,null);
        }
    }
    
    /// <summary>
    /// Loads Short, then Middle, then Long, starting each load only after the previous one reports
    /// back, and calls callback after Long whether or not the loads succeeded. The data is updated
    /// right after the first load starts, not after the chain finishes.
    /// </summary>
    public void UpdateHairCurly(Transform hairParent, HairDesignData.HAIR_CURLY hairCulry, CallbackType.CallbackV callback)
    {
        string hairCurlyString = SingletonKit<HairDesignData>.Instance.GetCurlyString(hairCulry);
        UpdateTargetSpriteByUrl(
           hairParent, 
           hairCurlyString, 
           "Short", 
           (
               (bool bArgu1) => 
               {
                   UpdateTargetSpriteByUrl(
                       hairParent, 
                       hairCurlyString, 
                       "Middle", 
                       (
                           (bool bArgu2) => 
                           {
                                UpdateTargetSpriteByUrl(
                                    hairParent, 
                                    hairCurlyString, 
                                    "Long", 
                                    (
                                        (bool bArgu3) => 
                                        {
                                            callback();
                                        }
                                    )
                                );
                           }
                       )
                   );
               }
           )
        );
        SingletonKit<HairDesignData>.Instance.SaveCurly(hairParent.gameObject.name, hairCurlyString);
    }

    /// <summary>
    /// Lower-cases only the length, so the part and curl folders keep their capitals.
    /// </summary>
    private string GetImagePath(string hairType, string hairCurly, string hairLength)
    {
        return string.Format(_formatImage, hairType, hairCurly, hairLength.ToLower());
    }

    /// <summary>
    /// Returns null for any other name, which makes the dictionary lookup in
    /// UpdateTargetSpriteByUrl throw.
    /// </summary>
    private Dictionary<String, ResManager.Asset> GetDicLastAssetByName(string name)
    {
        if (name == "Back") {
            return _lashtAssetBack;
        }else if(name == "LeftBack"){
            return _lashtAssetLeftBack;
        }else if(name == "LeftFront"){
            return _lashtAssetLeftFront;
        }else if(name == "RightBack"){
            return _lashtAssetRightBack;
        }else if(name == "RightFront"){
            return _lashtAssetRightFront;
        }else{
            return null;
        }
    }

    /// <summary>
    /// On a loaded sprite, swaps it in, disposes the previous asset if it is a different object,
    /// and stores the new one as cached. callback gets true only when a sprite arrived. A load
    /// error or a missing sprite gives false and leaves the old sprite and its record in place.
    /// </summary>
    private void UpdateTargetSpriteByUrl(Transform hairParent, string hairCulry, string lengthName, CallbackType.CallbackB callback = null)
    {
        string hairTypeName = hairParent.gameObject.name;
        SpriteRenderer hair = hairParent.Find(lengthName).GetComponent<SpriteRenderer> ();

        // clear last asset
        ResManager.Asset lastAsset = GetDicLastAssetByName(hairParent.gameObject.name)[lengthName];

        // The length folder comes from the found child's name, which equals lengthName because
        // Find matched that name.
        string url = GetImagePath(hairParent.gameObject.name, hairCulry, hair.gameObject.name);
        ResManager.Asset asset = new ResManager.Asset(url);
        asset.textureReadonly = false;
        ResManager.Instance.LoadAsset(asset, obj => {
            bool bResult = false;
            if (null != obj.sprite) {
                hair.sprite = obj.sprite;

                // release the last one
                if (lastAsset != null && lastAsset != obj) {
                    lastAsset.cached = false;
                    ResManager.Instance.DisposeAsset(lastAsset);
                }

                obj.cached = true;

                // NOTICE : Save Cached Object To Dictionary
                GetDicLastAssetByName(hairTypeName)[lengthName] = obj;

                lastAsset = obj;
                bResult = true;
            }
            if (callback != null) {
                callback(bResult);
            }
        }, obj => {
            if (callback != null) {
                callback(false);
            }
        });
    }

    /// <summary>
    /// Uses the same Short, Middle, Long chain as UpdateHairCurly, but tinting runs synchronously,
    /// so callback has already fired before SaveColor records the color.
    /// </summary>
    public void UpdateHairColor(Transform hairParent, int hairColor, CallbackType.CallbackV callback)
    {
        UpdateHairSpriteHSBC(hairParent,"Short", hairColor, ((bool bArgu1) => {
            UpdateHairSpriteHSBC(hairParent,"Middle", hairColor, ((bool bArgu2) => {
                UpdateHairSpriteHSBC(hairParent, "Long",hairColor, ((bool bArgu3) => {
                    callback();
                }));
            }));
        }));
        SingletonKit<HairDesignData>.Instance.SaveColor(hairParent.gameObject.name, hairColor);
    }

    private void UpdateHairSpriteHSBC(Transform hairParent, string lengthName, int hairColor, CallbackType.CallbackB callback = null)
    {
        string hairTypeName = hairParent.gameObject.name;
        SpriteRenderer hair = hairParent.Find(lengthName).GetComponent<SpriteRenderer> ();
        UpdateSpriteRendererHSBC(hair, hairColor, callback);
    }

    /// <summary>
    /// Color codes index ArrayColor from 1. A code of 0, the default, or anything past the table's
    /// 12 entries resets the material to hue 0, saturation 1 and brightness 1. In both cases
    /// callback receives true.
    /// </summary>
    private void UpdateSpriteRendererHSBC(SpriteRenderer hair, int hairColor, CallbackType.CallbackB callback = null)
    {
        Vector3[] l_colorList = SingletonKit<HairDesignData>.Instance.ArrayColor;

        // Renderer.material gives this renderer its own material instance, so the tint does not
        // spread to other sprites that share the material.
        Material material = hair.material;
        if (hairColor < 1 || hairColor > l_colorList.Length) {
            material.SetFloat("_Hue", 0f);
            material.SetFloat("_Saturation", 1f);
            material.SetFloat("_Brightness", 1f);
            if (callback != null) {
                callback(true);
            }
            return;
        }

        // Color 8 reads entry 7, (0, 1.5, 1). The clamps leave it as it is, since hue lies within
        // 0–359 and the other two within 0–3.
        Vector3 currentColor = l_colorList[hairColor - 1];
        float hueColor = Mathf.Clamp(currentColor.x, 0, 359);
        float saturationColor = Mathf.Clamp(currentColor.y, 0, 3);
        float brightnessColor = Mathf.Clamp(currentColor.z, 0, 3);

        material.SetFloat("_Hue", hueColor);
        material.SetFloat("_Saturation", saturationColor);
        material.SetFloat("_Brightness", brightnessColor);

        if (callback != null) {
            callback(true);
        }
    }

    public void TestSetCurlyStraight()
    {
        TestSetHairCurly(HairDesignData.HAIR_CURLY.STRAIGHT);
    }
    public void TestSetCurlyMiddle()
    {
        TestSetHairCurly(HairDesignData.HAIR_CURLY.MIDDLE);
    }
    public void TestSetCurlyCurl()
    {
        TestSetHairCurly(HairDesignData.HAIR_CURLY.CURL);
    }

    /// <summary>
    /// Under each of the five parts, shows only the child matching targetLength and hides the other
    /// two; stored data is not touched.
    /// </summary>
    private void TestSetHairLength(string targetLength)
    {
        string[] types = {"Back", "LeftBack", "LeftFront", "RightBack", "RightFront"};
        string[] lengths = {"Long", "Middle", "Short"};
        for (int i = 0; i < types.Length; i++) {
            string t = types[i];
            Transform hairTransform = _hair.Find(t);
            for (int j = 0; j < lengths.Length; j++) {
                string l = lengths[j];
                GameObject gameObj = hairTransform.Find(l).gameObject;
                if (targetLength == l) {
                    gameObj.SetActive(true);
                }else{
                    gameObj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Starts an independent UpdateHairCurly chain for each part with an empty callback, so no part
    /// waits for another.
    /// </summary>
    private void TestSetHairCurly(HairDesignData.HAIR_CURLY targetCurly)
    {
        string[] types = {"Back", "LeftBack", "LeftFront", "RightBack", "RightFront"};
        foreach (var t in types) {
            Transform hairTransform = _hair.Find(t);
            UpdateHairCurly(hairTransform, targetCurly, ()=>{
            });
        }
    }

    public void TestSetLengthLong()
    {
        TestSetHairLength("Long");
    }
    public void TestSetLengthMiddle()
    {
        TestSetHairLength("Middle");
    }
    public void TestSetLengthShort()
    {
        TestSetHairLength("Short");
    }
}
