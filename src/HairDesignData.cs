/*
 * Keeps one integer per hair part in a singleton, loads each one from PlayerPrefs when the
 * component wakes, and writes them back only when Save is called. Each non-style part packs
 * length, curl and color into a decimal code, length*1000 + curl*100 + color. SetHair builds that
 * code, and GetLength, GetCurly and GetColor unpack it. The style slot holds a plain index
 * instead. The string helpers translate between scene object names and the enums, and SaveCurly,
 * SaveLength and SaveColor use them to replace one field of a part's code while keeping the other
 * two.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HairDesignData : SingletonKit<HairDesignData>
{
    /// <summary>
    /// STYLE holds a style index rather than a packed code, and GetTypeByString returns it for any
    /// name it does not recognize.
    /// </summary>
    public enum HAIR_TYPE{
        BACK = 1,
        LEFT_BACK,
        LEFT_FRONT,
        RIGHT_BACK,
        RIGHT_FRONT,
        STYLE
    }
    /// <summary>
    /// The numeric value becomes the thousands digit of a code: LONG=1, MIDDLE=2, SHORT=3.
    /// </summary>
    public enum HAIR_LENGTH
    {
        LONG = 1,
        MIDDLE,
        SHORT
    }
    /// <summary>
    /// The numeric value becomes the hundreds digit of a code.
    /// </summary>
    public enum HAIR_CURLY
    {
        STRAIGHT = 1,
        MIDDLE,
        CURL
    }

    /// <summary>
    /// {0} is filled with the enum member name, giving one PlayerPrefs key per HAIR_TYPE; the BACK
    /// key ends in _BACK.
    /// </summary>
    private const string KEY_FORMAT_HAIR_INDEX = "KEY_HAIR_DESIGN_DATA_INDEX_{0}";

    /// <summary>
    /// Holds an entry for every HAIR_TYPE once Init has run. GetValue indexes it directly, so a
    /// missing entry would throw KeyNotFoundException.
    /// </summary>
    private Dictionary<HAIR_TYPE, int> _dicHair = new Dictionary<HAIR_TYPE, int>();
    /// <summary>
    /// Indexed by color code minus one. UpdateSpriteRendererHSBC reads x, y and z as hue,
    /// saturation and brightness.
    /// </summary>
    private Vector3[] _arrayColor = {new Vector3(289f, 0.51f, 1f),
                                     new Vector3(324f, 1f, 1f),
                                     new Vector3(89.57f, 1f, 1f),
                                     new Vector3(287f, 0.7f, 1f),
                                     new Vector3(179.5f, 0f, 1f),
                                     new Vector3(226f, 0.9f, 1f),
                                     new Vector3(144.5f, 1f, 1f),
                                     new Vector3(0f, 1.5f, 1f),
                                     new Vector3(249.3f, 0.85f, 1f),
                                     new Vector3(170f, 1f, 1f),
                                     new Vector3(18f, 1.6f, 1f),
                                     new Vector3(199.4f, 1f, 1f),
                                     };
    /// <summary>
    /// Returns the array itself, so a caller that writes into it changes the table for every later
    /// lookup.
    /// </summary>
    public Vector3[] ArrayColor {
        get { return _arrayColor;}
    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "HairDesignData";
        Init();
    }

    /// <summary>
    /// Clears first because the loop uses Add, which throws on a key that is already present. A
    /// stored PlayerPrefs value wins over the default; with nothing stored, BACK starts at 1100 and
    /// STYLE at 0.
    /// </summary>
    private void Init()
    {
        _dicHair.Clear();
        foreach (HAIR_TYPE t in Enum.GetValues(typeof(HAIR_TYPE))) {
            int defaultHair = GetDefaultIndex(t);
            string key_hair_design = string.Format(KEY_FORMAT_HAIR_INDEX, t.ToString());
            defaultHair = PlayerPrefs.GetInt(key_hair_design, defaultHair);
            _dicHair.Add(t, defaultHair);
        }
    }
    /// <summary>
    /// 1100 decodes as LONG, STRAIGHT, color 0, and color 0 takes the untinted branch of the color
    /// step. A STYLE value of 0 means no style, because InitPreloadItem only applies a style above
    /// 0.
    /// </summary>
    private int GetDefaultIndex(HAIR_TYPE hairType)
    {
        if (hairType == HAIR_TYPE.STYLE) {
            return 0;
        } else{
            return 1100;
        }
    }

    private int GetValue(HAIR_TYPE hairType)
    {
        int result = _dicHair[hairType];
        return result;
    }

    private void SetValue(HAIR_TYPE hairType, int value)
    {
        _dicHair[hairType] = value;
    }

    /// <summary>
    /// Restores the defaults in memory only; PlayerPrefs keeps the old values until Save runs.
    /// </summary>
    public void Reset()
    {
        // Iterates a copy of the keys: assigning to the dictionary while enumerating its own Keys
        // throws on runtimes that count every write as a change.
        foreach (HAIR_TYPE t in new List<HAIR_TYPE>(_dicHair.Keys)) {
            int key_hair_index = GetDefaultIndex(t);
            _dicHair[t] = key_hair_index;
        }
    }
    /// <summary>
    /// Writes every entry, STYLE included, then flushes PlayerPrefs.
    /// </summary>
    public void Save()
    {
        foreach (HAIR_TYPE t in _dicHair.Keys) {
            int key_hair_index = _dicHair[t];
            string key_hair_design = string.Format(KEY_FORMAT_HAIR_INDEX, t.ToString());
            PlayerPrefs.SetInt(key_hair_design, key_hair_index);
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Reads the thousands digit: 2307 / 1000 = 2 gives MIDDLE. Any digit other than 2 or 3,
    /// including 0 from the STYLE slot, gives LONG.
    /// </summary>
    public HAIR_LENGTH GetLength(HAIR_TYPE hairType)
    {
        int hair = GetValue(hairType);
        hair /= 1000;
        if (hair == 3) {
			return HAIR_LENGTH.SHORT;
		}else if(hair == 2){
			return HAIR_LENGTH.MIDDLE;
		}else{
			return HAIR_LENGTH.LONG;
		}
    }
    /// <summary>
    /// Reads the hundreds digit: (2307 % 1000) / 100 = 3 gives CURL. Digits other than 1 or 2 also
    /// give CURL.
    /// </summary>
    public HAIR_CURLY GetCurly(HAIR_TYPE hairType)
    {
        int hair = GetValue(hairType);
        hair = (hair % 1000) / 100;
        if (hair == 1) {
            return HAIR_CURLY.STRAIGHT;
        }else if(hair == 2){
            return HAIR_CURLY.MIDDLE;
        }else{
            return HAIR_CURLY.CURL;
        }
    }
    /// <summary>
    /// Returns the last two digits: 2307 % 100 = 7. Only colors from 0 to 99 come back unchanged,
    /// because larger values carry into the curl digit once SetHair packs them.
    /// </summary>
    public int GetColor(HAIR_TYPE hairType)
    {
        int hair = GetValue(hairType);
        hair %= 100;
        return hair;
    }
    /// <summary>
    /// SHORT, CURL and color 7 pack as 3*1000 + 3*100 + 7 = 3307. The result replaces the whole
    /// stored code and stays in memory only until Save.
    /// </summary>
    public void SetHair(HAIR_TYPE hairType, HAIR_LENGTH hairLength, HAIR_CURLY hairCurly, int color)
    {
        int final = ((int)hairLength)*1000 + ((int)hairCurly)*100 + color;
        SetValue(hairType, final);
    }
    public int GetHair(HAIR_TYPE hairType)
    {
        return GetValue(hairType);
    }
    public void SetStyle(int index)
    {
        SetValue(HAIR_TYPE.STYLE, index);
    }

    public int GetStyle()
    {
        return GetValue(HAIR_TYPE.STYLE);
    }

    /// <summary>
    /// Matches the scene object names exactly and case-sensitively; any other string, null
    /// included, yields STYLE.
    /// </summary>
    public HAIR_TYPE GetTypeByString(string hairTypeName)
    {
        if (hairTypeName == "Back") {
            return HAIR_TYPE.BACK;
        }else if(hairTypeName == "LeftBack"){
            return HAIR_TYPE.LEFT_BACK;
        }else if(hairTypeName == "LeftFront"){
            return HAIR_TYPE.LEFT_FRONT;
        }else if(hairTypeName == "RightBack"){
            return HAIR_TYPE.RIGHT_BACK;
        }else if(hairTypeName == "RightFront"){
            return HAIR_TYPE.RIGHT_FRONT;
        }else{
            return HAIR_TYPE.STYLE;
        }
    }
    /// <summary>
    /// Unknown names yield LONG.
    /// </summary>
    public HAIR_LENGTH GetLengthByString(string hairLengthName)
    {
        if (hairLengthName == "Short") {
            return HAIR_LENGTH.SHORT;
        }else if(hairLengthName == "Middle"){
            return HAIR_LENGTH.MIDDLE;
        }else{
            return HAIR_LENGTH.LONG;
        }
    }

    /// <summary>
    /// Unknown names yield CURL. "Middle" is also a length name, so the caller's choice of method
    /// decides which enum it means.
    /// </summary>
    public HAIR_CURLY GetCurlyByString(string hairCurlyName)
    {
        if (hairCurlyName == "Straight") {
            return HAIR_CURLY.STRAIGHT;
        }else if(hairCurlyName == "Middle"){
            return HAIR_CURLY.MIDDLE;
        }else{
            return HAIR_CURLY.CURL;
        }
    }

    public string GetCurlyString(HAIR_CURLY hairCurly)
    {
        if (hairCurly == HAIR_CURLY.STRAIGHT) {
            return "Straight";
        }else if(hairCurly == HAIR_CURLY.MIDDLE){
            return "Middle";
        }else{
            return "Curl";
        }
    }
    public string GetLengthString(HAIR_LENGTH hairLength)
    {
        if (hairLength == HAIR_LENGTH.SHORT) {
            return "Short";
        }else if(hairLength == HAIR_LENGTH.MIDDLE){
            return "Middle";
        }else{
            return "Long";
        }
    }

    /// <summary>
    /// Decodes the current length and color, swaps in the new curl and repacks the code, changing
    /// memory only. UpdateHairCurly calls it with the part's object name.
    /// </summary>
    public void SaveCurly(string hairTypeName, string hairCurlyName)
    {
        HAIR_TYPE hairType = GetTypeByString(hairTypeName);
        HAIR_LENGTH hairLength = SingletonKit<HairDesignData>.Instance.GetLength(hairType);
        HAIR_CURLY hairCurly = GetCurlyByString(hairCurlyName);
        int hairColor = GetColor(hairType);

        SingletonKit<HairDesignData>.Instance.SetHair(
            hairType,
            hairLength,
            hairCurly,
            hairColor
        );
    }
    
    /// <summary>
    /// Repacks the code the same way as SaveCurly, but with the length replaced.
    /// </summary>
    public void SaveLength(string hairTypeName, string hairLengthName)
    {
        HAIR_TYPE hairType = GetTypeByString(hairTypeName);
        HAIR_LENGTH hairLength = GetLengthByString(hairLengthName);
        HAIR_CURLY hairCurly = GetCurly(hairType);
        int hairColor = GetColor(hairType);

        SingletonKit<HairDesignData>.Instance.SetHair(
            hairType,
            hairLength,
            hairCurly,
            hairColor
        );
    }
    /// <summary>
    /// Repacks the code with the color replaced; the color is not range-checked here.
    /// </summary>
    public void SaveColor(string hairTypeName, int color)
    {
        HAIR_TYPE hairType = GetTypeByString(hairTypeName);
        HAIR_LENGTH hairLength = SingletonKit<HairDesignData>.Instance.GetLength(hairType);
        HAIR_CURLY hairCurly = GetCurly(hairType);

        SingletonKit<HairDesignData>.Instance.SetHair(
            hairType,
            hairLength,
            hairCurly,
            color
        );
    }
}
