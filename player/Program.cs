using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the game on the stand-ins. Commands come one a line from the file given as argument, or
/// from standard input; `--data DIR` sets the device's persistent data folder (default ./player-data).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string script = null;
		string data = Path.Combine(Directory.GetCurrentDirectory(), "player-data");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else script = args[i];
		}
		PlayerSession session = new PlayerSession(data, true);
		session.Start();
		using (TextReader input = script != null ? File.OpenText(script) : Console.In)
		{
			string line;
			while (!session.Finished && (line = input.ReadLine()) != null) session.Execute(line);
		}
		return EngineHost.ErrorCount > 0 ? 1 : 0;
	}
}
