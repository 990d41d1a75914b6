/*
 * Checks the generated star system after Play.Game with altered prefs: planet count, sizes, colour
 * thirds and outward order, the homeworld's index, starlane counts and blocking, and a first
 * game's help screen and opening state. Preferences are changed by string Replace on
 * Play.Defaults, and the seed argument fixes the layout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StarSystemTests {
	static StarSystem Stars { get { return Camera.main.GetComponent<StarSystem>(); } }

	[Fact]
	public void TheSystemHasTheChosenPlanetsInColouredThirdsWithStarlanes() {
		Play.Game(Play.Defaults.Replace("planets=10", "planets=12"));
		Assert.Equal(GameData.GameState.Running, GameData.State);
		Planet[] planets = Stars.Planets;
		Assert.Equal(12, planets.Length);
		Assert.Single(GameObject.FindGameObjectsWithTag("Star"));
		for (int i = 0; i < 12; i++) {
			Assert.InRange(planets[i].Radius, 40f, 100f);
			// Thirds by index: with 12 planets, 0 to 3 are red at 0.8, 4 to 7 blue at 1 and 8 to
			// 11 grey at 0.9.
			Assert.Equal(i < 4 ? 0.8f : i < 8 ? 1f : 0.9f, planets[i].Productivity);
			Assert.StartsWith(i < 4 ? "Red" : i < 8 ? "Blue" : "Grey", planets[i].renderer.material.name);
			if (i > 0)
				Assert.True(planets[i].transform.position.magnitude > planets[i - 1].transform.position.magnitude);
		}
		Assert.Same(planets[7], Stars.Homeworld);
		// Sums HasStarlane over every ordered pair (p, q), so a lane that is true in both
		// directions counts twice.
		Assert.Equal(GameData.Starlanes, planets.Sum(p => planets.Count(q => Stars.HasStarlane(p.Index, q.Index))));
		bool yellow = Stars.Star.renderer.material == Stars.YellowSunMaterial;
		Assert.Equal(yellow, Camera.main.transform.Find("/Halo Far").light.color.Equals(new Color(1f, 0.9f, 0.6f, 1f)));
	}

	[Fact]
	public void OnHardTheHomeworldIsTheFirstGreyPlanet() {
		Play.Game(Play.Defaults.Replace("ir=10", "ir=7"));
		Assert.Same(Stars.Planets[6], Stars.Homeworld);
		Assert.StartsWith("Grey", Stars.Homeworld.renderer.material.name);
	}

	[Fact]
	public void AStarlaneToANearPlanetIsLeftOutWhenAnotherIsInTheWay() {
		// Seed 4 with 15 planets must yield at least one blocked lane, as checked at the end.
		Play.Game(Play.Defaults.Replace("planets=10", "planets=15"), 4);
		Planet[] planets = Stars.Planets;
		Transform[] bodies = planets.Select(p => p.transform).Concat(new[] { Stars.Star.transform }).ToArray();
		int blocked = 0;
		foreach (Planet p in planets)
			foreach (Planet q in planets.Where(q => q != p).OrderBy(q => Vector3.Distance(p.transform.position, q.transform.position)).Take(3)) {
				Vector3 a = p.transform.position, dir = (q.transform.position - a).normalized;
				float length = Vector3.Distance(a, q.transform.position);
				// A body blocks when its projection onto the p-to-q direction falls strictly
				// between 0 and the segment length and its perpendicular distance is under half
				// its x scale plus 10; e.g. with p at the origin, q at 1000,0,0 and a body of
				// scale 60 at 500,30,0, the projection is 500 and the distance 30 < 40, so it
				// blocks.
				bool inTheWay = bodies.Any(b => b != p.transform && b != q.transform && Vector3.Dot(b.position - a, dir) > 0f
					&& Vector3.Dot(b.position - a, dir) < length && (b.position - a - dir * Vector3.Dot(b.position - a, dir)).magnitude < b.localScale.x / 2f + 10f);
				Assert.Equal(!inTheWay, Stars.HasStarlane(p.Index, q.Index));
				blocked += inTheWay ? 1 : 0;
			}
		Assert.True(blocked > 0);
	}

	[Fact]
	public void AFirstGameShowsTheHelpThenStartsFromTheHomeworld() {
		Play.Game(Play.Defaults.Replace("ftp_122=0", ""));
		string help = Play.Do("screen");
		Assert.Contains("Objectives:", help);
		Assert.Contains("text \"Continue\"", help);
		Assert.Equal(GameData.GameState.Paused, GameData.State);

		string screen = Play.Do("key Escape\nscreen");
		Planet home = Stars.Homeworld;
		Assert.Contains("object " + home.name + " at 512,384", screen);
		Assert.Equal(100f, home.Colonized);
		GameObject[] fighters = GameObject.FindGameObjectsWithTag("Fighter");
		Assert.Equal(new[] { "Starship 1", "Starship 2", "Starship 3" }, fighters.Select(f => f.name));
		foreach (GameObject f in fighters)
			Assert.InRange(Vector3.Distance(f.transform.position, home.transform.position), home.OrbitDistance - 1f, home.OrbitDistance + 1f);
		Assert.True(GameData.StarlanesDiscovered > 0);
		Assert.Equal(GameData.StarlanesDiscovered, screen.Split('\n').Count(l => l.StartsWith("line TravelLane")));
		Transform closeUp = Camera.main.transform.Find("/CloseUp Camera");
		// A dot product above 0.99 keeps the close-up camera's view within about 8 degrees of the
		// homeworld.
		Assert.True(Vector3.Dot(closeUp.forward, (home.transform.position - closeUp.position).normalized) > 0.99f);
		Assert.Contains("texture Monitor at 20,586 size 256x162", screen);
		Assert.Contains("text \"4:59\"", screen);

		// Waits until 9.9 s after level load, when no bomber exists yet; one must appear 0.2 s
		// later, when the clock reads 4:50.
		Play.Do("wait " + (9.9f - Time.timeSinceLevelLoad));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bomber"));
		Assert.Contains("text \"4:50\"", Play.Do("wait 0.2\nscreen"));
		Assert.Equal("Bomber 1", GameObject.FindGameObjectsWithTag("Bomber").Single().name);
	}
}
