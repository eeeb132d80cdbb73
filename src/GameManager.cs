using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide settings and the random voice line played after a sidebar item is applied.
/// </summary>
public class GameManager : SingletonKit<GameManager>
{
	#region Settings

	/// <summary>
	/// Whether a full or no-ads unlock also removes the ads (banner included).
	/// </summary>
	public static bool NoAds = true;

	/// <summary>
	/// The screen name a module is entered under; it is the module key itself ("home", "map",
	/// "core_makeup", ...).
	/// </summary>
	public static string ScreenName(string key)
	{
		return key;
	}

	#endregion

	#region Sidebar Sound Effect

	private const string SIDEBAR_VO_FORMAT = "CommonAudio/SidebarVO/{0}";
	private const int SIDEBAR_VO_COUNT = 4;

	private List<int> _listSidebarSoundEffect = new List<int>();

	/// <summary>
	/// Plays a voice line drawn from a shuffled pool without repeats until the pool is empty; a
	/// specified index refills the pool and plays that line.
	/// </summary>
	public void PlayRandomSidebarSoundEffect(int specifiedIndex = -1)
	{
		if (specifiedIndex != -1) {
			_listSidebarSoundEffect.Clear();
		}
		if (_listSidebarSoundEffect.Count == 0) {
			for (int i = 0; i < SIDEBAR_VO_COUNT; i++) {
				_listSidebarSoundEffect.Add(i);
			}
		}

		int poolIndex = specifiedIndex != -1 ? Mathf.Clamp(specifiedIndex, 0, SIDEBAR_VO_COUNT - 1) : Random.Range(0, _listSidebarSoundEffect.Count);
		int soundEffectIndex = _listSidebarSoundEffect[poolIndex];
		_listSidebarSoundEffect.RemoveAt(poolIndex);

		AudioManager.Instance.PlaySoundEffect(string.Format(SIDEBAR_VO_FORMAT, soundEffectIndex), 1f, 0f, true);
	}

	#endregion
}
