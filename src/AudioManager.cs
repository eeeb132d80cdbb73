using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and music on a pool of AudioSources kept on its own object. Music gets a
/// GUID string by which it is stopped; a looping sound runs until it is stopped.
/// </summary>
public class AudioManager : SingletonKit<AudioManager>
{
	#region Fields

	private List<AudioSource> _listFreeSource = new List<AudioSource>();
	private Dictionary<string, AudioSource> _dicMusic = new Dictionary<string, AudioSource>();
	private Dictionary<string, AudioClip> _dicCachedClip = new Dictionary<string, AudioClip>();

	#endregion

	#region Sound Effect

	/// <summary>
	/// Plays the clip once after delay seconds; a null clip is ignored.
	/// </summary>
	public void PlaySoundEffect(AudioClip clip, float volume = 1f, float delay = 0f)
	{
		if (null == clip) {
			return;
		}
		if (delay > 0f) {
			StartCoroutine(PlaySoundEffectByDelay(clip, volume, delay));
			return;
		}
		AudioSource source = PlayClip(clip, volume, false);
		StartCoroutine(ReleaseWhenDone(source, clip, null));
	}

	/// <summary>
	/// Plays the Resources clip at resPath once. isCached keeps the loaded clip for later calls.
	/// </summary>
	public void PlaySoundEffect(string resPath, float volume = 1f, float delay = 0f, bool isCached = false)
	{
		PlaySoundEffect(LoadClip(resPath, isCached), volume, delay);
	}

	private IEnumerator PlaySoundEffectByDelay(AudioClip clip, float volume, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlaySoundEffect(clip, volume, 0f);
	}

	#endregion

	#region Music

	/// <summary>
	/// Plays the clip and returns the GUID that StopMusicByGUID takes, or null for a null clip.
	/// A sound that does not loop frees its GUID when it ends.
	/// </summary>
	public string PlayMusic(AudioClip clip, float volume = 1f, bool loop = false)
	{
		if (null == clip) {
			return null;
		}
		string guid = Guid.NewGuid().ToString();
		AudioSource source = PlayClip(clip, volume, loop);
		_dicMusic.Add(guid, source);
		if (!loop) {
			StartCoroutine(ReleaseWhenDone(source, clip, guid));
		}
		return guid;
	}

	/// <summary>
	/// Plays the Resources clip at resPath. isExclusive first stops every other music; isCached
	/// keeps the loaded clip for later calls.
	/// </summary>
	public string PlayMusic(string resPath, float volume, bool loop, bool isExclusive, bool isCached)
	{
		AudioClip clip = LoadClip(resPath, isCached);
		if (null == clip) {
			return null;
		}
		if (isExclusive) {
			foreach (string guid in new List<string>(_dicMusic.Keys)) {
				StopMusicByGUID(guid);
			}
		}
		return PlayMusic(clip, volume, loop);
	}

	/// <summary>
	/// Stops the music with that GUID; an unknown, ended or null GUID is ignored.
	/// </summary>
	public void StopMusicByGUID(string guid)
	{
		AudioSource source;
		if (string.IsNullOrEmpty(guid) || !_dicMusic.TryGetValue(guid, out source)) {
			return;
		}
		_dicMusic.Remove(guid);
		if (source) {
			source.Stop();
			_listFreeSource.Add(source);
		}
	}

	#endregion

	#region Sources

	private AudioClip LoadClip(string resPath, bool isCached)
	{
		if (string.IsNullOrEmpty(resPath)) {
			return null;
		}
		AudioClip clip;
		if (_dicCachedClip.TryGetValue(resPath, out clip) && clip) {
			return clip;
		}
		clip = Resources.Load<AudioClip>(resPath);
		if (isCached && clip) {
			_dicCachedClip[resPath] = clip;
		}
		return clip;
	}

	private AudioSource PlayClip(AudioClip clip, float volume, bool loop)
	{
		AudioSource source = null;
		while (null == source && _listFreeSource.Count > 0) {
			source = _listFreeSource[_listFreeSource.Count - 1];
			_listFreeSource.RemoveAt(_listFreeSource.Count - 1);
		}
		if (null == source) {
			source = gameObject.AddComponent<AudioSource>();
		}
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		source.Play();
		return source;
	}

	/// <summary>
	/// Gives the source back to the pool once the clip has played through; music stopped earlier
	/// by its GUID has already been given back.
	/// </summary>
	private IEnumerator ReleaseWhenDone(AudioSource source, AudioClip clip, string guid)
	{
		yield return new WaitForSeconds(clip.length);
		if (null != guid) {
			if (!_dicMusic.ContainsKey(guid)) {
				yield break;
			}
			_dicMusic.Remove(guid);
		}
		if (source) {
			_listFreeSource.Add(source);
		}
	}

	#endregion
}
