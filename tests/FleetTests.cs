/*
 * Drives fleet orders through Play's text commands and checks how the game responds. Fighters are
 * located by reading the "object NAME at X,Y" lines of the screen dump. Select turns the named
 * fighters' pixels into one Ctrl-drag box, and Send Ctrl-clicks a planet's pixel. Each test starts
 * a fresh Play.Game run, then selects, sends and advances time with "wait" commands, polling
 * through WaitUntil where the arrival time varies.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FleetTests {
	static StarSystem Stars { get { return Camera.main.GetComponent<StarSystem>(); } }

	static GameObject[] Fighters { get { return GameObject.FindGameObjectsWithTag("Fighter"); } }

	/// <summary>
	/// Turns At's "X Y" into two ints, e.g. "300 412" gives {300, 412}; a name not on screen makes
	/// At return null and the Split throw.
	/// </summary>
	static int[] Pixel(string name) { return Play.At(name).Split(' ').Select(int.Parse).ToArray(); }

	// Ctrl-drag a rectangle around the named fighters
	internal static string Select(params string[] names) {
		// The box is the bounding rectangle of all named fighters, padded 5 pixels on each side:
		// fighters at 300,400 and 320,450 give press 295 395 and drag 325 455. Any other fighter
		// inside that box is selected as well.
		int[][] p = names.Select(Pixel).ToArray();
		return Play.Do("hold LeftControl\npress " + (p.Min(q => q[0]) - 5) + " " + (p.Min(q => q[1]) - 5)
			+ "\ndrag " + (p.Max(q => q[0]) + 5) + " " + (p.Max(q => q[1]) + 5) + "\nrelease\nfree LeftControl\nscreen");
	}

	// Ctrl-click a planet
	internal static string Send(Planet planet) {
		return Play.Do("hold LeftControl\nclick " + Play.At(planet.name) + "\nfree LeftControl\nscreen");
	}

	/// <summary>
	/// Gives up silently after 100 one-second waits, leaving the following asserts to fail.
	/// </summary>
	static void WaitUntil(System.Func<bool> done) {
		for (int i = 0; i < 100 && !done(); i++)
			Play.Do("wait 1");
	}

	[Fact]
	public void CtrlDragSelectsTheFightersInsideTheRectangle() {
		Play.Game();
		// Sorted by screen y, names[0] has the smallest y, so the box around names[1] and names[2]
		// leaves it out unless it lies within 5 pixels of them.
		string[] names = Fighters.OrderBy(f => Pixel(f.name)[1]).Select(f => f.name).ToArray();
		string screen = Select(names[1], names[2]);
		Assert.Matches("sound (AtYourCommand|ReadyForOrders)", screen);
		Assert.Equal(2, screen.Split('\n').Count(l => l.StartsWith("object SelectionMarker")));
		Assert.Equal(2, Camera.main.GetComponent<SelectionController>().Selected);
		foreach (GameObject f in Fighters) {
			bool inside = f.name != names[0];
			Assert.Equal(inside, f.GetComponent<PlayerShip>().Selected);
			StarshipIcon icon = f.GetComponent<StarshipIcon>();
			Assert.Same(inside ? icon.IconMaterialActive : icon.IconMaterialInactive, icon.IconRenderer.material);
		}
	}

	[Fact]
	public void CtrlClickSendsTheSelectedFightersFasterAlongAStarlaneIntoOrbit() {
		Play.Game();
		// The target needs a starlane from the homeworld, a distance of more than 3000 units, and
		// a position on screen, since Send clicks At's coordinates.
		Planet target = Stars.Planets.First(p => Stars.HasStarlane(Stars.Homeworld.Index, p.Index) && Vector3.Distance(p.transform.position, Stars.Homeworld.transform.position) > 3000f && Play.At(p.name) != null);
		Select(Fighters.Select(f => f.name).ToArray());
		string screen = Send(target);
		Assert.Matches("sound (OnMyWay|PositionAcknowledged)", screen);
		Assert.DoesNotContain("object SelectionMarker", screen);
		GameObject first = Fighters[0];
		Assert.Same(first.transform, Camera.main.GetComponent<UIController>().CloseUpCamera.transform.parent);
		foreach (GameObject f in Fighters) {
			Assert.True(f.GetComponent<Engine>().enabled);
			Assert.Same(target.transform, f.GetComponent<Engine>().Target);
			Assert.False(f.GetComponent<PlayerShip>().Selected);
		}
		// at full speed: 10 % over MaxVelocity
		Play.Do("wait 12");
		Vector3 from = first.transform.position;
		Play.Do("wait 0.5");
		// The distance covered in 0.5 s, doubled, gives units per second; the 430 to 450 band
		// centres on 440, which is 10 % over 400.
		Assert.InRange(Vector3.Distance(from, first.transform.position) * 2f, 430f, 450f);
		WaitUntil(() => Fighters.All(f => !f.GetComponent<Engine>().enabled));
		Play.Do("wait 2");
		foreach (GameObject f in Fighters.Take(3)) {
			Assert.Same(target, f.GetComponent<Engine>().InOrbit);
			Assert.InRange(Vector3.Distance(f.transform.position, target.transform.position), 0f, 500f);
			Assert.Equal(0f, f.GetComponent<AudioSource>().volume);
		}
	}

	[Fact]
	public void AStoppedFighterColonizesThePlanetOnceAndTheColoniesGrowAndBuildFighters() {
		Play.Game();
		Planet target = Stars.Planets.First(p => Stars.HasStarlane(Stars.Homeworld.Index, p.Index) && Play.At(p.name) != null);
		int discovered = GameData.StarlanesDiscovered;
		Select(Fighters.Select(f => f.name).ToArray());
		Send(target);
		WaitUntil(() => Fighters.Take(3).All(f => !f.GetComponent<Engine>().enabled));
		string screen = Play.Do("wait 1\nscreen");
		Assert.True(target.HasStarlanesRevealed);
		Assert.Equal(discovered + Stars.Planets.Count(p => Stars.HasStarlane(target.Index, p.Index)), GameData.StarlanesDiscovered);
		Assert.Equal(GameData.StarlanesDiscovered, screen.Split('\n').Count(l => l.StartsWith("line TravelLane")));
		// the three fighters in orbit colonize it only once: it keeps growing
		float colonized = target.Colonized;
		GUIText label = target.transform.Find("Label").guiText;
		string shown = label.text;
		Play.Do("wait 5");
		// Colonized must rise by Productivity per second: at 0.8 over 5 s that is 4, within 0.1.
		Assert.Equal(colonized + 5f * target.Productivity, target.Colonized, 0.1f);
		Assert.Matches(@"^\d+/\d+$", label.text);
		Assert.NotEqual(shown, label.text);
		// FighterBuilt above 3 means one more than the starting three, and the new fighter is
		// expected to be named "Starship 4".
		WaitUntil(() => GameData.FighterBuilt > 3);
		Assert.Contains(Fighters, f => f.name == "Starship 4");
	}

	[Fact]
	public void FightersFlyAroundAPlanetInTheWay() {
		Play.Game(Play.Defaults, 100);
		Planet target = Stars.Planets[4];
		Select(Fighters.Select(f => f.name).ToArray());
		Send(target);
		WaitUntil(() => Fighters.All(f => !f.GetComponent<Engine>().enabled));
		Assert.Equal(0, GameData.FighterDestroyed);
		Assert.True(Fighters.Take(3).All(f => f.GetComponent<Engine>().InOrbit == target));
	}
}
