/*
 * Keeps one chosen index per stage target in memory, loading each from PlayerPrefs on Awake and
 * writing all of them back on Save. SetTargetIndex and Reset change only the in-memory values
 * until Save is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageDesignData : SingletonKit<StageDesignData>
{
    /// <summary>
    /// Filled with the enum name, for example KEY_STAGE_DESIGN_DATA_INDEX_SOFA.
    /// </summary>
    const string KEY_FORMAT_STAGE_INDEX = "KEY_STAGE_DESIGN_DATA_INDEX_{0}";

    // each target
    public enum TARGET_TYPE
    {
        BALLOON = 1,
        TABLE_ITEM,
        LONG_TABLE_WALL,
        LONG_TABLE,
        SOFA,
        CARPET,
    };

    Dictionary<TARGET_TYPE, int> _dicStage = new Dictionary<TARGET_TYPE, int>();

    protected override void Awake()
    {
        base.Awake();

        gameObject.name = "StageDesignData";
        Init();
    }

    void Init()
    {
        _dicStage.Clear();
        // Every enum value gets an entry, so GetTargetIndex never misses a key after Awake. A
        // target with no stored PlayerPrefs key falls back to the default of 0.
        foreach (TARGET_TYPE type in System.Enum.GetValues(typeof(TARGET_TYPE)))
        {
            int defVal = GetDefaultIndex(type);
            string key = string.Format(KEY_FORMAT_STAGE_INDEX, type.ToString());
            defVal = PlayerPrefs.GetInt(key, defVal);

            _dicStage.Add(type, defVal);
        }
    }

    int GetDefaultIndex(TARGET_TYPE targetType)
    {
        return 0;
    }

    public void Reset()
    {
        // The keys are copied first so the loop does not enumerate the dictionary while assigning
        // its values.
        foreach (TARGET_TYPE key in new List<TARGET_TYPE>(_dicStage.Keys))
        {
            int defVal = GetDefaultIndex(key);
            _dicStage[key] = defVal;
        }
    }

    public void Save()
    {
        foreach (TARGET_TYPE type in _dicStage.Keys)
        {
            int val = _dicStage[type];
            string key = string.Format(KEY_FORMAT_STAGE_INDEX, type.ToString());
            PlayerPrefs.SetInt(key, val);
        }
        PlayerPrefs.Save();
    }

    public void SetTargetIndex(TARGET_TYPE targetType, int index)
    {
        _dicStage[targetType] = index;
    }

    public int GetTargetIndex(TARGET_TYPE targetType)
    {
        return _dicStage[targetType];
    }
}
