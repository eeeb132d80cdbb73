using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary> An empty world in its own data folder, for rule tests that build the few objects they need. </summary>
public abstract class RuleTest : IDisposable
{
	protected readonly List<string> Lines = new List<string>();
	readonly string _dir = Path.Combine(Path.GetTempPath(), "dressup-rule-" + Guid.NewGuid().ToString("N"));

	protected RuleTest()
	{
		EngineHost.Output = Lines.Add;
		EngineHost.Reset(_dir);
	}

	public void Dispose()
	{
		try { Directory.Delete(_dir, true); }
		catch (IOException) { }
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}

/// <summary> The rules of the resource cache, the sound player and the purchase lock. </summary>
public class FrameworkRuleTests : RuleTest
{
	ResManager.Asset Load(ResManager.Asset asset, bool expectFail = false)
	{
		ResManager.Asset got = null, failed = null;
		ResManager.Instance.LoadAsset(asset, a => got = a, a => failed = a);
		Assert.Null(got ?? failed); // answers on a later frame
		EngineHost.Step();
		Assert.Same(expectFail ? asset : null, failed);
		return got;
	}

	[Fact]
	public void ResManagerHoldsAssetsByUrlUntilDisposedAndFailsForAMissingSavedImage()
	{
		ResManager.Asset kept = Load(new ResManager.Asset("ui/kept.png") { cached = true });
		ResManager.Asset loose = Load(new ResManager.Asset("ui/loose.png"));
		Assert.NotNull(kept.sprite);
		Assert.Same(kept, Load(new ResManager.Asset("ui/kept.png")));
		Assert.Same(loose, Load(new ResManager.Asset("ui/loose.png")));

		ResManager.Instance.DisposeAll(false);
		Assert.Same(kept, Load(new ResManager.Asset("ui/kept.png")));
		Assert.NotSame(loose, Load(new ResManager.Asset("ui/loose.png")));

		ResManager.Instance.DisposeAll(true);
		Assert.NotSame(kept, Load(new ResManager.Asset("ui/kept.png")));

		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "saved.png"), new Texture2D(4, 3).EncodeToPNG());
		Assert.Equal(4, Load(new ResManager.Asset("saved.png", ResManager.AssetType.SPRITE, ResManager.AssetPath.Modify)).sprite.texture.width);
		Assert.Null(Load(new ResManager.Asset("missing.png", ResManager.AssetType.SPRITE, ResManager.AssetPath.Modify), true));
	}

	[Fact]
	public void AudioManagerStopsOnlyTheSoundOfTheGivenGuid()
	{
		AudioManager audio = AudioManager.Instance;
		string a = audio.PlayMusic("a", 1f, true, false, false);
		string b = audio.PlayMusic("b", 1f, true, false, false);
		string once = audio.PlayMusic("once", 1f, false, false, false);
		audio.StopMusicByGUID(a);
		EngineHost.Run(2f);
		// A new sound reuses a freed source; the stale ids of the stopped and the ended sound leave it alone.
		audio.PlayMusic("c", 1f, true, false, false);
		audio.StopMusicByGUID(a);
		audio.StopMusicByGUID(once);
		// The looping sound plays on past its length until its own id stops it.
		audio.StopMusicByGUID(b);
		EngineHost.Step();

		Assert.Equal(new[] { "[stop] a", "[stop] b" }, Lines.Where(l => l.StartsWith("[stop]")));
		Assert.Equal(new[] { "c" }, audio.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));
	}

	[Fact]
	public void LockManagerUnlocksOnlyThroughAPurchase()
	{
		LockManager locks = LockManager.Instance;
		Assert.False(locks.IsFullUnlocked() || locks.IsNoAdsUnlocked() || locks.IsAllUnlock());

		StorePlugin.SetPurchasedForTest(LockManager.PRODUCT_NO_ADS);
		Assert.True(locks.IsNoAdsUnlocked());
		Assert.False(locks.IsFullUnlocked() || locks.IsAllUnlock());

		StorePlugin.SetPurchasedForTest(LockManager.PRODUCT_FULL_UNLOCK);
		Assert.True(locks.IsFullUnlocked() && locks.IsAllUnlock());
	}
}
