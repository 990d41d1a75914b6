/*
 * Plays the game with seed 35 and follows the first bomber through its attack and its end. Bombers
 * appear near the system's edge once GameData.InvasionInterval has passed, and they bomb the
 * homeworld. Fighters orbiting there fire lasers and missiles, but a planet in the line of fire
 * holds a laser back. Fighters sent to another planet take a new target, and a missile loses
 * itself once its target is destroyed. Each test calls Start to refill the shared static fields
 * home and fighters, and Bombing steps 0.02 s at a time until the first fighter's laser is on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests {
	static Planet home;
	static GameObject[] fighters;

	// seed 35: the first bomber heads for the homeworld
	static void Start() {
		Play.Game(Play.Defaults, 35);
		home = Camera.main.GetComponent<StarSystem>().Homeworld;
		fighters = GameObject.FindGameObjectsWithTag("Fighter");
	}

	// runs until the fighters at the homeworld fire at a bomber
	static GameObject Bombing() {
		// Stops after at most 5000 steps of 0.02 s, 100 s of game time. If no bomber exists at
		// that point, the index on the next line throws.
		for (int i = 0; i < 5000 && !Laser(fighters[0]).enabled; i++)
			Play.Do("wait 0.02");
		return GameObject.FindGameObjectsWithTag("Bomber")[0];
	}

	static LineRenderer Laser(GameObject ship) {
		return ship.transform.Find("LaserTurret").Find("Laser Beam").GetComponent<LineRenderer>();
	}

	[Fact]
	public void BombersArriveAtTheEdgeRoamAndBombColonies() {
		Start();
		StarSystem system = Camera.main.GetComponent<StarSystem>();
		// This is the capacity printed on the homeworld's label, truncated to an int, e.g.
		// productivity 1.2 and radius 50.5 give 6060, shown as "6060/6060".
		int capacity = (int)(home.Productivity * home.Radius * 100f);
		string full = "text \"" + capacity + "/" + capacity + "\"";
		// Waits until 0.1 s before the first invasion, counted from the level's load, so the label
		// is still full and no bomber exists; the 0.2 s wait below passes that moment.
		Assert.Contains(full, Play.Do("wait " + (GameData.InvasionInterval - 0.1f - Time.timeSinceLevelLoad) + "\nscreen"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bomber"));
		Play.Do("wait 0.2");
		GameObject bomber = GameObject.FindGameObjectsWithTag("Bomber")[0];
		Assert.Equal("Bomber 1", bomber.name);
		// The bomber must start from 20 inside to 1 outside the system's radius, measured from its
		// centre.
		Assert.InRange(Vector3.Distance(bomber.transform.position, system.Center), system.Radius - 20f, system.Radius + 1f);
		Assert.Equal("Planet", bomber.GetComponent<Engine>().Target.tag);

		Assert.Same(bomber, Bombing());
		Assert.Equal(home, bomber.GetComponent<Engine>().InOrbit);
		Assert.DoesNotContain(full, Play.Do("wait 1\nscreen"));
		// After one second of bombing, Colonized lies between 90 and 99, the planet's Timer runs
		// and its label turns grey.
		Assert.InRange(home.Colonized, 90f, 99f);
		Assert.True(home.Timer > 0f);
		Assert.Equal(Color.grey, home.transform.Find("Label").guiText.material.color);

		// a system centred off the origin: the next bomber arrives at its edge too
		Invasion invasion = Camera.main.GetComponent<Invasion>();
		invasion.Center = new Vector3(500f, 200f, 300f);
		int sent = GameData.Bomber;
		// Steps 0.02 s at a time, for at most 20 s, until GameData.Bomber changes, which is when
		// the next bomber is sent.
		for (int i = 0; i < 1000 && GameData.Bomber == sent; i++)
			Play.Do("wait 0.02");
		// The newest bomber is found by its name, which ends in the current GameData.Bomber.
		GameObject next = GameObject.FindGameObjectsWithTag("Bomber").First(b => b.name == "Bomber " + GameData.Bomber);
		Assert.InRange(Vector3.Distance(next.transform.position, invasion.Center), system.Radius - 20f, system.Radius + 1f);
	}

	[Fact]
	public void FightersInOrbitShootTheBomberDown() {
		Start();
		GameObject bomber = Bombing();
		Vector3 target = Camera.main.WorldToScreenPoint(bomber.transform.position);
		// In the text after the first laser line, the beam must end at the bomber's pixel, rounded
		// as the screen output rounds it.
		Assert.Contains("to " + (int)System.Math.Round(target.x) + "," + (int)System.Math.Round(target.y), Play.Do("screen").Split("line Laser Beam")[1]);

		// Gives the fighters up to 5 s, in 0.02 s steps, to destroy the bomber.
		for (int i = 0; i < 250 && GameData.BomberDestroyed == 0; i++)
			Play.Do("wait 0.02");
		Assert.Equal(1, GameData.BomberDestroyed);
		Assert.Null(bomber.GetComponent<StarshipIcon>());
		Assert.DoesNotContain("line Laser Beam", Play.Do("wait 0.5\nscreen"));
		// the explosion's light has grown and its sound plays
		Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), g => g.GetComponent<Explosion>() && g.light.range > 20f && g.GetComponent<AudioSource>().volume == 1f);
		// The bomber's object still exists 0.5 s after the kill, but after 3.6 s more it is gone
		// from both the screen and the object list.
		Assert.True(bomber);
		Assert.DoesNotContain("object Bomber 1", Play.Do("wait 3.6\nscreen"));
		Assert.False(bomber);
	}

	[Fact]
	public void FightersSentAwayFromTheirTargetTakeANewOne() {
		Start();
		GameObject bomber = Bombing();
		// Picks the nearest planet more than 800 units from home among those Play.At finds on
		// screen.
		Planet far = Camera.main.GetComponent<StarSystem>().Planets.Where(p => Play.At(p.name) != null).OrderBy(p => Vector3.Distance(p.transform.position, home.transform.position)).First(p => Vector3.Distance(p.transform.position, home.transform.position) > 800f);
		fighters = GameObject.FindGameObjectsWithTag("Fighter");
		FleetTests.Select(fighters.Select(f => f.name).ToArray());
		FleetTests.Send(far);
		// Waits up to 100 s for every fighter's Engine to be disabled, then 2.1 s more before
		// checking their targets.
		for (int i = 0; i < 100 && fighters.Any(f => f.GetComponent<Engine>().enabled); i++)
			Play.Do("wait 1");
		Play.Do("wait 2.1");
		// the bomber at home is alive but out of range: they take the one in their new orbit
		Assert.True(bomber);
		Assert.DoesNotContain(fighters, f => f.GetComponent<FighterAI>().Target == bomber.transform);
		Assert.Contains(fighters, f => f.GetComponent<FighterAI>().Target && f.GetComponent<FighterAI>().Target.GetComponent<Engine>().InOrbit == far);
	}

	[Fact]
	public void APlanetInTheWayBlocksTheLaser() {
		Start();
		GameObject bomber = Bombing();
		// Starship 3 sees the bomber behind the homeworld
		Vector3 turret = fighters[2].transform.Find("LaserTurret").position;
		RaycastHit hit;
		// The ray from the turret toward the bomber first hits the homeworld. The fighter still
		// keeps the bomber as its target with its laser off, while fighters[1] fires.
		Assert.True(Physics.Raycast(turret, bomber.transform.position - turret, out hit));
		Assert.Equal(home.transform, hit.transform);
		Assert.Equal(bomber.transform, fighters[2].GetComponent<FighterAI>().Target);
		Assert.False(Laser(fighters[2]).enabled);
		Assert.True(Laser(fighters[1]).enabled);
	}

	[Fact]
	public void AMissileWhoseTargetIsGoneIsRemoved() {
		Start();
		GameObject bomber = Bombing();
		Missile missile = null;
		// Searches for up to 3 s for a missile aimed at the bomber. Once the bomber is destroyed,
		// the missile must be gone within 0.04 s.
		for (int i = 0; i < 150 && !missile; i++) {
			Play.Do("wait 0.02");
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("Untagged"))
				if (g.GetComponent<Missile>() && g.GetComponent<Missile>().Target == bomber.transform)
					missile = g.GetComponent<Missile>();
		}
		Assert.True(missile);
		Object.Destroy(bomber);
		Play.Do("wait 0.04");
		Assert.False(missile);
	}
}
