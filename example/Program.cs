// The host's part: registers the three levels and runs the player on the commands of standard input.
using System;
using UnityEngine;

public static class Program {
	public static void Main() {
		Levels.Register();
		Player.Run(Console.In);
	}
}
