using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> A fresh game on the player's scene setup, in its own data folder, driven by the player's commands. </summary>
public abstract class PlayerTest : IDisposable
{
	protected readonly PlayerSession Game;
	readonly string _dir;

	protected PlayerTest()
	{
		_dir = Path.Combine(Path.GetTempPath(), "dressup-test-" + Guid.NewGuid().ToString("N"));
		Game = new PlayerSession(_dir, false);
		Game.Start();
	}

	/// <summary> Runs the commands; each must find its objects and arguments, and the game must report no error. </summary>
	protected void Run(params string[] commands)
	{
		Game.Run(commands);
		Assert.DoesNotContain(Game.Lines, l => l.StartsWith("[player]"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	protected bool Printed(string text) { return Game.Lines.Any(l => l.Contains(text)); }

	protected int Count(string text) { return Game.Lines.Count(l => l.Contains(text)); }

	protected static GameObject Find(string path) { return EngineHost.Find(path); }

	protected string DataPath { get { return _dir; } }

	public void Dispose()
	{
		try { Directory.Delete(_dir, true); }
		catch (IOException) { }
	}
}
