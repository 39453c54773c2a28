using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the game's level. Sets the game mode from its one argument
/// (1 or 2), loads level 1 and runs frames from standard input, printing one status line per input line.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		StaticParameters.GameType = args.Length > 0 ? int.Parse(args[0]) : 1;
		Engine.Levels[1] = Level.Build;
		Engine.LoadLevel(1);
		string line;
		while ((line = Console.ReadLine()) != null) {
			bool playing = Level.Play(line);
			Console.WriteLine(Level.Status());
			if (!playing) {
				Console.WriteLine("Level 0, the game's menu, is not part of this project: the run ends here.");
				return;
			}
		}
	}
}
