/*
 * Tests the title and options pages through Play's commands: the music fade-in, the saved
 * language, option values cycling and wrapping, the Credits and Language pages, Escape quitting,
 * and Start saving prefs and loading level 2. Click(row) clicks x 450 at a Row height; on the
 * title page row 0 opens the options, where the same row is Back.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The option rows' centres: Back, Credits, Language, SFX, Music, Planets, Duration, Difficulty.
public class TitleTests {
	static readonly int[] Row = { 653, 591, 530, 468, 407, 346, 284, 223 };

	static string Click(int row) { return Play.Do("click 450 " + Row[row]); }

	[Fact]
	public void TitleFadesInTheMusicShowsTheSavedLanguageAndEscapeQuits() {
		Play.Start(Play.Defaults.Replace("lang=0", "lang=10").Replace("mvol=10", "mvol=5"));
		Play.Do("wait 2.1");
		// At 2.1 s the music is still fading in; a second later it holds 0.5, matching mvol=5 as
		// later Music 1 gives 0.1.
		Assert.InRange(Camera.main.audio.volume, 0.01f, 0.4f);
		string title = Play.Do("wait 1\nscreen");
		Assert.Equal(0.5f, Camera.main.audio.volume, 3);
		Assert.Contains("text \"Start\"", title);
		Assert.Contains("text \"Optionen\"", title);
		Assert.Contains("text \"Zurück\"", Click(0) + Play.Do("screen"));
		Assert.Contains("texture Title", Play.Do("key Escape\nscreen"));
		Assert.Contains("quit", Play.Do("key Escape"));
		Assert.True(Player.Quitted);
	}

	[Fact]
	public void OptionsCycleTheirValuesWrappingAndCreditsAndBackMoveBetweenPages() {
		Play.Start(Play.Defaults.Replace("ir=10", "ir=7").Replace("t=5", "t=15").Replace("planets=10", "planets=15"));
		Play.Do("wait 3");
		Click(0);
		string page = Play.Do("screen");
		foreach (string s in new[] { "Back", "Credits", "Language", "English", "SFX Volume", "Music Volume", "Planets", "15", "Duration", "15 min", "Difficulty", "Hard" })
			Assert.Contains("text \"" + s + "\"", page);
		Assert.DoesNotContain("Control Button", page);
		// Each of rows 3 to 7 is clicked twice, so each value moves two steps and wraps at its
		// end, as the trailing comments trace.
		for (int i = 0; i < 2; i++)
			for (int row = 3; row < 8; row++)
				Click(row);
		page = Play.Do("screen");
		Assert.Contains("text \"1\" at 563,458", page);	// SFX 10, 0, 1
		Assert.Contains("text \"1\" at 563,397", page);	// Music
		// Music at 1 gives a volume of 0.1.
		Assert.Equal(0.1f, Camera.main.audio.volume, 3);
		Assert.Contains("text \"11\" at 563,336", page);	// Planets 15, 10, 11
		Assert.Contains("text \"10 min\"", page);	// 15, 5, 10
		Assert.Contains("text \"Normal\"", page);	// Hard, Easy, Normal
		Click(1);
		Assert.Contains("text \"Created by\\n", Play.Do("screen"));
		Click(0);
		Click(2);
		Assert.Contains("text \"Sprache\"", Play.Do("screen"));
		Click(0);
		Assert.Contains("text \"Optionen\"", Play.Do("screen"));

		// a saved Korean language: the Korean font goes with it
		Play.Start(Play.Defaults.Replace("lang=0", "lang=20"));
		Play.Do("wait 3");
		Click(0);
		TitleScreenController title = Camera.main.GetComponent<TitleScreenController>();
		// Options[2] is the language row; it uses KoreanFont while lang=20 is saved, and after one
		// click to English no option keeps that font.
		Assert.Same(title.KoreanFont, title.Options[2].font);
		Click(2);
		Assert.Contains("text \"English\"", Play.Do("screen"));
		Assert.All(title.Options, o => Assert.NotSame(title.KoreanFont, o.font));
	}

	[Fact]
	public void StartFadesOutSavesResetsCountersAndLoadsTheGameAndTheSettingsComeBack() {
		Play.Start();
		GameData.Bomber = GameData.BomberDestroyed = GameData.FighterDestroyed = 5;	// a previous game's counts
		Play.Do("wait 3");
		Click(0);
		Click(5);	// Planets 11
		Click(0);
		Play.Do("click 512 230\nwait 0.5");
		TitleScreenController title = Camera.main.GetComponent<TitleScreenController>();
		// Half a second after Start the button is grey, the music is fading and planets=11 is not
		// yet written; 0.6 s later level 2 is loaded and the file holds the new value.
		Assert.Equal(Color.grey, title.StartButton.material.color);
		Assert.InRange(Camera.main.audio.volume, 0.3f, 0.7f);
		Assert.DoesNotContain("planets=11", File.ReadAllText("PlayerPrefs.txt"));
		Play.Do("wait 0.6");
		Assert.Equal(2, Player.Level);
		string saved = File.ReadAllText("PlayerPrefs.txt");
		Assert.Contains("planets=11", saved);
		Assert.Equal(0, GameData.Bomber + GameData.BomberDestroyed + GameData.FighterDestroyed);

		Play.Start();	// the defaults, then a new run with the saved file
		Play.Start(saved);
		Play.Do("wait 3");
		Click(0);
		Assert.Contains("text \"11\" at 563,336", Play.Do("screen"));
	}
}
