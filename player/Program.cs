// The player: does Unity's part for Circuit Defenders (loads scenes, runs frames, reads typed commands).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		var player = new CommandProcessor(Console.WriteLine);
		player.Start(args);
		string line;
		while (!UnityEngine.Engine.QuitRequested && (line = Console.ReadLine()) != null)
			if (!player.Execute(line)) break;
		return 0;
	}
}
