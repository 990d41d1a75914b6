using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game like a user: a new run in an empty folder, then the start's commands.
static class Play {
	public const string Defaults = "lang=0\nmvol=10\nsfx=10\nmodb=0\nir=10\nt=5\nplanets=10\nftp_122=0";

	public static void Start(string prefs = Defaults, int seed = 1) {
		// A new GUID folder for each run, so one test's PlayerPrefs.txt never reaches another.
		string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid());
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		File.WriteAllText("PlayerPrefs.txt", prefs);
		// Seeding before Register and Start makes each seed build the same star system.
		UnityEngine.Random.seed = seed;
		Levels.Register();
		Player.Out = new StringWriter();
		Player.Start();
	}

	// runs the commands and returns what they printed
	public static string Do(string commands) {
		StringWriter output = new StringWriter();
		// A fresh writer on every call, so only these commands' output is returned.
		Player.Out = output;
		foreach (string line in commands.Split('\n'))
			Player.Execute(line);
		return output.ToString();
	}

	// where the screen shows the object, as "X Y"
	public static string At(string name) {
		foreach (string line in Do("screen").Split('\n'))
			if (line.StartsWith("object " + name + " at "))
				return line.Substring(line.LastIndexOf(' ') + 1).Replace(',', ' ');
		return null;
	}

	// a running game, Start clicked on the title
	public static void Game(string prefs = Defaults, int seed = 1) {
		Start(prefs, seed);
		// 3 s covers the splash, 512,230 is Start, and 2 s lets the game level load.
		Do("wait 3\nclick 512 230\nwait 2");
	}
}
