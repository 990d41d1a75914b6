/*
 * Checks pausing and the three ways a game ends, each on a fresh Play.Game run. A pause shows in
 * the screen text, in AudioListener.pause and in a frozen clock, and an ending shows in the
 * statistics text and the rating.
 */
using UnityEngine;
using Xunit;

public class PauseEndTests {
	static Planet[] Planets() { return Camera.main.GetComponent<StarSystem>().Planets; }

	[Fact]
	public void EscapeOrHelpPausesContinueResumesMainMenuReturnsToTitle() {
		Play.Game();
		string paused = Play.Do("key Escape\nscreen");
		Assert.Contains("Objectives:", paused);
		Assert.Contains("text \"Continue\"", paused);
		Assert.DoesNotContain("text \"?\"", paused);
		Assert.True(AudioListener.pause);
		GUIText time = Camera.main.GetComponent<UIController>().TimeLabel;
		string shown = time.text;
		Play.Do("wait 2");
		// An unchanged time label after 2 s shows that the clock stops while paused.
		Assert.Equal(shown, time.text);
		Assert.Contains("text \"?\"", Play.Do("key Escape\nscreen"));
		Assert.False(AudioListener.pause);
		Assert.Contains("Objectives:", Play.Do("wait 0.1\nclick 999 748\nscreen"));
		Assert.Contains("text \"?\"", Play.Do("click 512 384\nscreen"));
		Assert.Contains("screen level 1", Play.Do("click 999 748\nclick 512 307\nwait 1\nscreen"));
		string game = Play.Do("click 512 230\nwait 3\nscreen");
		Assert.Contains("screen level 2", game);
		Assert.Contains("text \"4:5", game);
	}

	[Fact]
	public void TimeUpShowsStatisticsThenMainMenuAfterTwoSeconds() {
		Play.Game();
		// Defaults set t=5, a 300 s game; after 298 s the test steps by 0.02 s until the state
		// leaves Running, so the screen is read at the moment the game ends.
		Play.Do("wait 298");
		while (GameData.State == GameData.GameState.Running)
			Play.Do("wait 0.02");
		string end = Play.Do("screen");
		Assert.Contains("text \"0:00\"", end);
		// The doubled backslashes match a literal backslash-n, so the statistics text is dumped
		// with its newlines escaped.
		Assert.Matches(@"Starlanes discovered: \d+/\d+\\nStar system defended: \d+%\\n\\nRating: [A-F]", end);
		// Still level 2 after 1.5 s: the end screen holds for two seconds before Escape leaves it.
		Assert.Contains("screen level 2", Play.Do("wait 1.5\nkey Escape\nscreen"));
		Play.Do("wait 0.5");
		Assert.Equal(0f, Camera.main.transform.Find("Music").audio.volume);
		Assert.Contains("screen level 1", Play.Do("click 512 307\nscreen"));
	}

	[Fact]
	public void NoFighterAndNoColonyLeftIsDefeatBeforeTimeUp() {
		Play.Game();
		foreach (GameObject f in GameObject.FindGameObjectsWithTag("Fighter"))
			f.GetComponent<Armor>().AddDamage(1e4f);
		foreach (Planet p in Planets())
			p.AddDamage(1e4f);
		string end = Play.Do("wait 0.1\nscreen");
		Assert.Contains("Star system defended: 0%\\n\\nRating: F", end);
		Assert.DoesNotContain("0:00", end);
	}

	[Fact]
	public void AllStarlanesAndFullColoniesRateA() {
		Play.Game();
		foreach (Planet p in Planets()) {
			p.Colonize();
			p.Colonized = 100f;
		}
		// Cutting the clock to 0.01 s makes the next 0.02 s wait end the game with every planet
		// full.
		Camera.main.GetComponent<UIController>().SecondsRemaining = 0.01f;
		string end = Play.Do("wait 0.02\nscreen");
		Assert.Contains("Starlanes discovered: " + GameData.Starlanes + "/" + GameData.Starlanes, end);
		Assert.Contains("Star system defended: 100%\\n\\nRating: A", end);
	}
}
