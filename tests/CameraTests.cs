/*
 * Plays the game through Play's text commands and measures Camera.main against the planets. A
 * click on a planet centres it at the homeworld's surface gap, a drag turns the view, and
 * scrolling zooms only within fixed limits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests {
	static Transform Cam { get { return Camera.main.transform; } }

	static float Distance(Transform t) { return Vector3.Distance(Cam.position, t.position); }

	static string Repeat(string command, int n) { return string.Join("\n", Enumerable.Repeat(command, n)); }

	[Fact]
	public void ClickRecentresWithTheCloseUpDragRotatesScrollZooms() {
		Play.Game();
		Transform home = Cam.Find("/Planet 5"), planet = Cam.Find("/Planet 6"), closeUp = Cam.Find("/CloseUp Camera");
		// This is the camera's gap to the homeworld's surface, taking localScale.x as its radius.
		// After the click, the gap to Planet 6 must match it within 0.1.
		float surface = Distance(home) - home.localScale.x;
		Assert.Contains("object Planet 6 at 512,384", Play.Do("click " + Play.At("Planet 6") + "\nwait 3\nscreen"));
		Assert.Equal(surface, Distance(planet) - planet.localScale.x, 0.1f);
		Assert.Equal(1f, Vector3.Dot(closeUp.forward, (planet.position - closeUp.position).normalized), 0.001f);
		string before = Play.At("Planet 9");
		string dragged = Play.Do("press 300 300\ndrag 400 300\nrelease\nscreen");
		Assert.Contains("object Planet 6 at 512,384", dragged);
		// Planet 9 must leave its pixel from before the drag while Planet 6 stays at 512,384, so
		// the view has turned about the centred planet.
		Assert.DoesNotContain("object Planet 9 at " + before.Replace(' ', ','), dragged);
		float far = Distance(planet);
		Play.Do("scroll 1");
		Assert.True(Distance(planet) < far);
	}

	[Fact]
	public void ZoomStaysWithinItsBounds() {
		Play.Game();
		StarSystem system = Cam.GetComponent<StarSystem>();
		Transform home = system.Homeworld.transform;
		Play.Do(Repeat("scroll 1", 20));
		// Twenty scrolls in must stop at 250 beyond the homeworld's radius, and thirty out at
		// twice the system's radius.
		Assert.Equal(250f + system.Homeworld.Radius, Distance(home), 0.1f);
		Play.Do(Repeat("scroll -1", 30));
		Assert.Equal(2f * system.Radius, Distance(home), 0.1f);
	}
}
