using UnityEngine;
using System;
using System.Collections.Generic;

// Starts the game at its title level, then reads `<frames> [KeyCode ...]` lines: holds those keys for that many frames and prints a status line.
public static class Program {
	public static void Main() {
		Levels.Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames;
			if (words.Length == 0 || !int.TryParse(words[0], out frames)) {
				Console.WriteLine("a line is: <frames> [KeyCode ...]");
				continue;
			}
			List<KeyCode> keys = new List<KeyCode>();
			for (int i = 1; i < words.Length; i++) {
				KeyCode key;
				if (Enum.TryParse(words[i], out key) && Enum.IsDefined(key) && key != KeyCode.None) {
					keys.Add(key);
				} else {
					Console.WriteLine(words[i] + " is no key");
				}
			}
			Levels.Step(frames, keys.ToArray());
			Console.WriteLine(Levels.Status());
		}
	}
}
