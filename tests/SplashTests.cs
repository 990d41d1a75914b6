/*
 * Checks the scaled splash logo, that level 0 lasts past 1.9 s, and that the title shows in the
 * saved lang=10 language by 2.1 s.
 */
using Xunit;

public class SplashTests {
	[Fact]
	public void SplashScalesTheLogoRestoresTheLanguageAndShowsTheTitle() {
		Play.Start("lang=10");
		Assert.Contains("texture SOLLAREX Logo at -256,0 size 1536x768", Play.Do("screen"));
		Assert.Contains("screen level 0", Play.Do("wait 1.9\nscreen"));
		string title = Play.Do("wait 0.2\nscreen");
		Assert.Contains("screen level 1", title);
		Assert.Contains("text \"Start\"", title);
		Assert.Contains("text \"Optionen\"", title);
	}
}
