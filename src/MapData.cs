/*
 * Singleton holding map progress. The current and passed level indexes are read lazily from
 * PlayerPrefs and are written and saved on every set. The first-visit and rate-us flags live only
 * in memory. Reset restores all four to their starting values.
 */
using UnityEngine;

public class MapData : SingletonKit<MapData>
{
    bool _debugMode = false;

    public bool _showRateUsOnEnter = false;


    const string KEY_CURRENT_LEVEL_INDEX = "KEY_MAP_DATA_CURRENT_LEVEL_INDEX";
    public int CurrentLevelIndex
    {
        get {
            // -1 marks "not loaded yet"; with no stored key, the current level starts at 1.
            if (_currentLevelIndex == -1)
            {
                _currentLevelIndex = PlayerPrefs.GetInt(KEY_CURRENT_LEVEL_INDEX, 1);
            }
            return _currentLevelIndex; }
        set {
            _currentLevelIndex = value;
            PlayerPrefs.SetInt(KEY_CURRENT_LEVEL_INDEX, _currentLevelIndex);
            PlayerPrefs.Save();
        }
    }

    const string KEY_PASSED_LEVEL_INDEX = "KEY_MAP_DATA_PASSED_LEVEL_INDEX";
    public int PassedLevelIndex
    {
        get {
            // In debug mode the getter reports 100 regardless, while the setter still stores the
            // value it is given.
            if (_debugMode)
            {
                return 100;
            }
            if (_passedLevelIndex == -1)
            {
                _passedLevelIndex = PlayerPrefs.GetInt(KEY_PASSED_LEVEL_INDEX, 0);
            }
            return _passedLevelIndex; }
        set {
            _passedLevelIndex = value;
            PlayerPrefs.SetInt(KEY_PASSED_LEVEL_INDEX, _passedLevelIndex);
            PlayerPrefs.Save();
        }
    }



    public bool _firstInMap = true;
    /// <summary>
    /// Both start at -1 so the first getter call loads them from PlayerPrefs.
    /// </summary>
    int _currentLevelIndex = -1;
    int _passedLevelIndex = -1;



    protected override void Awake()
    {
        base.Awake();
        gameObject.name = "MapData";
    }


    public void Reset()
    {
        // Must reset when re-play

        _firstInMap = true;
        _showRateUsOnEnter = false;

        CurrentLevelIndex = 1;
        PassedLevelIndex = 0;
    }
}
