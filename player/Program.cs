// The player: does the host's part for the game's scripts on the stand-in engine, and no more.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length > 1 || (args.Length == 1 && args[0] != "RainDemo"))
		{
			Console.Error.WriteLine("usage: dotnet run --project player [-- RainDemo]");
			return 1;
		}
		Start(args.Length == 1 ? args[0] : "Title");
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Commands.Run(line, Console.Out)) break;
		return 0;
	}

	/// <summary>Registers the scene builders, loads the first scene (one frame) and runs its Starts (the next).</summary>
	public static void Start(string scene)
	{
		Scenes.Register();
		Application.LoadLevel(scene);
		Host.Frame(0);
		Host.Frame(0);
	}
}
