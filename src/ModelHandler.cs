/*
 * Dresses the girl's Spine model by swapping slot images, loaded from paths built from hair design
 * data and a cloth index. The cloth index is persisted in PlayerPrefs through a static property,
 * so every ModelHandler shares it and it survives restarts. InitModelSkin applies the hair first
 * and then the saved cloth. SetClothByIndex skips a repeated index and saves each new one at once.
 */
using UnityEngine;

public class ModelHandler : MonoBehaviour
{
    private const string KEY_MODEL_CLOTH_INDEX = "KEY_MODEL_HANDLER_CLOTH_INDEX";

    /// <summary>
    /// -1 means not yet read: the first get loads the value from PlayerPrefs with default 0 and
    /// caches it. Setting writes and saves at once, so storing -1 would send the next read back to
    /// PlayerPrefs.
    /// </summary>
    private static int _clothIndex = -1;
    public static int ClothIndex
    {
        get
        {
            if(-1 == _clothIndex)
            {
                _clothIndex = PlayerPrefs.GetInt(KEY_MODEL_CLOTH_INDEX, 0);
            }
            return _clothIndex;
        }
        set
        {
            _clothIndex = value;
            PlayerPrefs.SetInt(KEY_MODEL_CLOTH_INDEX, _clothIndex);
            PlayerPrefs.Save();
        }
    }

    public SpineSkinHandler _spineSkinHandler;
    /// <summary>
    /// The last index applied to this instance; it starts at -1, so the first SetClothByIndex call
    /// always loads images.
    /// </summary>
    private int _lastClothIndex = -1;
 
    public void InitModelSkin()
    {
        SetHair();

        SetClothByIndex(ModelHandler.ClothIndex);
    }

    /// <summary>
    /// A style index above 0 uses the styled hair images; 0 or less falls back to the per-part
    /// default hair with colours.
    /// </summary>
    private void SetHair()
    {
        HairDesignData hairData = SingletonKit<HairDesignData>.Instance;
        int hairStyleIndex = hairData.GetStyle();
        if(hairStyleIndex > 0)
        {
            SetStyleHair(hairStyleIndex);
        }
        else
        {
            SetDefaultHair();
        }
    }

    /// <summary>
    /// Both slots load the same index from different folders; for example, index 3 loads
    /// gd_hair/3.png and gd_hair_0/3.png under Common/Model/Fragment.
    /// </summary>
    private void SetStyleHair(int index)
    {
        string ret = "Common/Model/Fragment/{0}/{1}.png";

        string slotName = "ok/gd_hair/ok";
        string attachmentName = "ok/gd_hair/ok";
        string path = string.Format(ret, "gd_hair", index);
        _spineSkinHandler.UpdateSlotImage(slotName, attachmentName, path);

        slotName = "ok/gd_hair_0/1";
        attachmentName = "ok/gd_hair_0/ok";
        path = string.Format(ret, "gd_hair_0", index);
        _spineSkinHandler.UpdateSlotImage(slotName, attachmentName, path);
    }

    private void SetDefaultHair()
    {
        UpdateHairPart("hair_1_l", "ok/hair/1_l/ok", HairDesignData.HAIR_TYPE.LEFT_FRONT);
        UpdateHairPart("hair_2_l", "ok/hair/2_l/ok", HairDesignData.HAIR_TYPE.LEFT_BACK);
        UpdateHairPart("hair_1_r", "ok/hair/1_r/ok", HairDesignData.HAIR_TYPE.RIGHT_FRONT);
        UpdateHairPart("hair_2_r", "ok/hair/2_r/ok", HairDesignData.HAIR_TYPE.RIGHT_BACK);
        UpdateHairPart("hair_3", "ok/hair/3/ok", HairDesignData.HAIR_TYPE.BACK);
    }

    /// <summary>
    /// Builds the image path from the part, curl and lowercased length; for example, LEFT_FRONT
    /// loads hair/1_l/{curl}/{length}.png. colorIndex is 1-based into ArrayColor. A value of 0 or
    /// one out of range leaves the material as loaded; otherwise the HSV shader is applied with hue
    /// clamped to 0–359 and saturation and brightness clamped to 0–3.
    /// </summary>
    private void UpdateHairPart(string slotName, string attachmentName, HairDesignData.HAIR_TYPE hairType)
    {
        HairDesignData hairData = SingletonKit<HairDesignData>.Instance;

        string hairTypeString = GetHairTypeString(hairType);
        HairDesignData.HAIR_CURLY hairCurly = hairData.GetCurly(hairType);
        string curlyString = hairData.GetCurlyString(hairCurly);
        HairDesignData.HAIR_LENGTH hairLength = hairData.GetLength(hairType);
        string lengthString = hairData.GetLengthString(hairLength);
        int colorIndex = hairData.GetColor(hairType);
        Vector3[] arrayColor = SingletonKit<HairDesignData>.Instance.ArrayColor;

        string ret = "Common/Model/Fragment/hair/{0}/{1}/{2}.png";
        string path = string.Format(ret, hairTypeString, curlyString, lengthString.ToLower());
        _spineSkinHandler.UpdateSlotImage(slotName, attachmentName, path, (Material material) =>
        {
            // A null material is skipped.
            if(null != material && colorIndex >= 1 && colorIndex <= arrayColor.Length)
            {
                material.shader = Shader.Find("_Game/Filter2D/Sprite Color HSV");

                // colorIndex 1 reads ArrayColor[0]; x, y and z feed hue, saturation and
                // brightness.
                Vector3 temp = SingletonKit<HairDesignData>.Instance.ArrayColor[colorIndex - 1];
                float h = Mathf.Clamp(temp.x, 0f, 359f);
                float s = Mathf.Clamp(temp.y, 0f, 3f);
                float v = Mathf.Clamp(temp.z, 0f, 3f);
                material.SetFloat("_Hue", h);
                material.SetFloat("_Saturation", s);
                material.SetFloat("_Brightness", v);
            }
        });
    }

    /// <summary>
    /// Any type other than the four side parts, BACK included, maps to 3.
    /// </summary>
    private string GetHairTypeString(HairDesignData.HAIR_TYPE hairType)
    {
        if (HairDesignData.HAIR_TYPE.LEFT_FRONT == hairType)
        {
            return "1_l";
        }
        else if (HairDesignData.HAIR_TYPE.LEFT_BACK == hairType)
        {
            return "2_l";
        }
        else if (HairDesignData.HAIR_TYPE.RIGHT_FRONT == hairType)
        {
            return "1_r";
        }
        else if (HairDesignData.HAIR_TYPE.RIGHT_BACK == hairType)
        {
            return "2_r";
        }
        else
        {
            return "3";
        }
    }

    /// <summary>
    /// Returns early when the index equals the last applied one, which avoids reloading all
    /// thirteen slot images. Each slot loads Common/Model/Fragment/{part}/{index}.png; for example,
    /// index 2 loads dress/2.png. The new index is saved straight away.
    /// </summary>
    public void SetClothByIndex(int index)
    {
        if (_lastClothIndex == index)
        {
            return;
        }
        _lastClothIndex = index;

        string ret = "Common/Model/Fragment/{0}/{1}.png";
        _spineSkinHandler.UpdateSlotImage("ok/bottoms", "ok/bottoms/ok", string.Format(ret, "bottoms", index));
        _spineSkinHandler.UpdateSlotImage("ok/bottoms_l_1", "ok/bottoms_l_1/ok", string.Format(ret, "bottoms_l_1", index));
        _spineSkinHandler.UpdateSlotImage("ok/bottoms_l_2", "ok/bottoms_l_2/ok", string.Format(ret, "bottoms_l_2", index));
        _spineSkinHandler.UpdateSlotImage("ok/bottoms_r_1", "ok/bottoms_r_1/ok", string.Format(ret, "bottoms_r_1", index));
        _spineSkinHandler.UpdateSlotImage("ok/bottoms_r_2", "ok/bottoms_r_2/ok", string.Format(ret, "bottoms_r_2", index));
        _spineSkinHandler.UpdateSlotImage("ok/dress", "ok/dress/ok", string.Format(ret, "dress", index));
        _spineSkinHandler.UpdateSlotImage("ok/dress_arml_1/ok", "ok/dress_arml_1/ok", string.Format(ret, "dress_arml_1", index));
        _spineSkinHandler.UpdateSlotImage("ok/dress_arml_2/ok", "ok/dress_arml_2/ok", string.Format(ret, "dress_arml_2", index));
        _spineSkinHandler.UpdateSlotImage("ok/dress_armr_1/ok", "ok/dress_armr_1/ok", string.Format(ret, "dress_armr_1", index));
        _spineSkinHandler.UpdateSlotImage("ok/dress_armr_2/ok", "ok/dress_armr_2/ok", string.Format(ret, "dress_armr_2", index));
        _spineSkinHandler.UpdateSlotImage("ok/earrings", "ok/earrings/ok", string.Format(ret, "earrings", index));
        _spineSkinHandler.UpdateSlotImage("ok/shoe_l", "ok/shoe_l/ok", string.Format(ret, "shoe_l", index));
        _spineSkinHandler.UpdateSlotImage("ok/shoe_r", "ok/shoe_r/ok", string.Format(ret, "shoe_r", index));
        
        SaveDress();
    }

    /// <summary>
    /// Copies this model's last applied index into the persisted ClothIndex; SetClothByIndex also
    /// calls it after each change.
    /// </summary>
    public void SaveDress()
    {
        ModelHandler.ClothIndex = _lastClothIndex;
    }
}
