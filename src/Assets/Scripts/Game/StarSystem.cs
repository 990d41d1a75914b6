using UnityEngine;

public class StarSystem : MonoBehaviour {

	public Transform StarPrefab;
	// Planet system is generated with random orbits and sizes using the parameters below
	public float DistanceMin;
	public float DistanceMax;

	public Transform TravelLanePrefab;

	public Material RedPlanetMaterial;
	public Material BluePlanetMaterial;
	public Material GreyPlanetMaterial;

	public Material YellowSunMaterial;

	public Material[] PlanetMaterial;

	private static readonly float initialDistance = 3000f;
	private static readonly float planetsMinSize = 0.2f;
	private static readonly float planetsMaxSize = 0.5f;


	private float radius;
	private int nRed;
	private int nBlue;
	private int nGrey;

	private Planet star;
	private Planet[] planets;
	private Planet homeworld;

	private float[][] distances;
	private int[][] starlanes;

	private void Awake() {
		// Built in Awake so Center, Radius, Planets and Homeworld exist before other components'
		// Start.
		Create();
	}

	/// <summary>
	/// Creates the game world and sets up the planets, starlanes and star. 
	/// 
	/// </summary>
	private void Create() {

		GameData.Starlanes = 0;
		GameData.StarlanesDiscovered = 0;

		int planetCount = GameData.Planets;
		planets = new Planet[planetCount];
		distances = new float[planetCount][];
		starlanes = new int[planetCount][];

		// Create the star

		Transform spawn = Instantiate(StarPrefab) as Transform;
		spawn.name = "Star";

		// specify asteroids layer, because it needs to be rendered against something
		spawn.gameObject.layer = 11;

		// random color generator
		if ( Random.value >= 0.5f ) {
			spawn.renderer.material = YellowSunMaterial;

			// The leading slash searches root objects only. Both halo objects must exist in the
			// scene.
			Light haloNear = transform.Find("/Halo Near").light;
			haloNear.color = new Color(1.0f, 0.9f, 0.6f, 1.0f);

			Light haloFar = transform.Find("/Halo Far").light;
			haloFar.color = new Color(1.0f, 0.9f, 0.6f, 1.0f);
		}

		star = spawn.GetComponent<Planet>();
		

		// Radius grows outward with each planet. Its final value is the system edge that Invasion
		// spawns on.
		radius = StarPrefab.localScale.x + initialDistance;
		float angle = 0.0f;


		// Create the planets
		for (int i = 0; i < planetCount; i++) {

			spawn = Instantiate(StarPrefab) as Transform;
			spawn.name = "Planet " + i.ToString();
			spawn.tag = "Planet";
			spawn.gameObject.layer = 11;

			Planet planet = spawn.GetComponent<Planet>();
			float scale = Random.Range(planetsMinSize, planetsMaxSize);
			planet.SetSize(scale);
			planet.Active = true;

			// make sure the orbit doesn't collide with the next planet (otherwise sphere casting won't work)
			Vector3 pos = Vector3.right * radius;
			// The position is taken before radius grows. Example: star scale 500 puts the first
			// planet at 3500; scale 0.3 plus a 800 gap puts the next at 4450.
			radius += scale * StarPrefab.localScale.x + Random.Range(DistanceMin, DistanceMax);
			planet.transform.position = star.transform.position + pos;

			// Vertical offset is set so that orbits are not at the same place
			float vertOff = Random.Range(-5f, 5f);
			planet.transform.RotateAround(star.transform.position, Vector3.forward, vertOff);

			// Random offset angles for sepparate planets
			angle += Random.Range(0f, 360f);
			planet.transform.RotateAround(star.transform.position, Vector3.up, angle);

			// Integer division: 10 planets give 3 red, 3 blue and 4 grey.
			int redInd = Mathf.FloorToInt(planetCount/3);
			int blueInd = Mathf.FloorToInt(planetCount/3);

			// Material scheme is defined in the Unity editor
			// Red
			if ( i < redInd ) {
				planet.Productivity = 0.8f;

				if (nRed == 0 || nRed == 3) {
					// Slots 0,1,2 cycle for the first five of each colour; later ones use the
					// third slot. PlanetMaterial needs 9 entries.
					planet.transform.renderer.material = PlanetMaterial[0];
				} else if (nRed == 1 || nRed == 4) {
					planet.transform.renderer.material = PlanetMaterial[1];
				} else {
					planet.transform.renderer.material = PlanetMaterial[2];
				}

				nRed++;

				// Blue
			} else if ( i < redInd + blueInd ) {
				planet.Productivity = 1.0f;

				if (nBlue == 0 || nBlue == 3) {
					planet.transform.renderer.material = PlanetMaterial[3];
				} else if (nBlue == 1 || nBlue == 4) {
					planet.transform.renderer.material = PlanetMaterial[4];
				} else {
					planet.transform.renderer.material = PlanetMaterial[5];
				}

				nBlue++;

				// set the homeworld
				if (GameData.InvasionInterval != (int)GameData.Difficulty.Hard  &&  nBlue == blueInd) {
					homeworld = planet;
				}

				// Grey
			} else {
				planet.Productivity = 0.9f;

				if (nGrey == 0 || nGrey == 3) {
					planet.transform.renderer.material = PlanetMaterial[6];
				} else if (nGrey == 1 || nGrey == 4) {
					planet.transform.renderer.material = PlanetMaterial[7];
				} else {
					planet.transform.renderer.material = PlanetMaterial[8];
				}

				nGrey++;

				// set the homeworld
				if (GameData.InvasionInterval == (int)GameData.Difficulty.Hard  &&  nGrey == 1) {
					homeworld = planet;
				}
			}

			planet.Index = i;
			planets[i] = planet;
		}

		// Calculate distance for starlanes
		for (int i = 0; i < planetCount; i++) {
			distances[i] = new float[planetCount];
			Vector3 posI = planets[i].transform.position;

			for (int j = 0; j < planetCount; j++) {
				Vector3 posJ = planets[j].transform.position;
				// The matrix is symmetric with zeros on the diagonal.
				distances[i][j] = Vector3.Distance(posI, posJ);
			}
		}

		// Starlanes selection is based solely on the distance -- it doesn't matter whether there are any collisions with the orbit or the star
		// Starlanes also are for MutUI purposes: if the homeworld is not discovered as a colonizable planet in the first instance, player can win the
		// game because the buildroll is 100%, but the homeworld is never discovered.
		for (int i = 0; i < planetCount; i++) {

			starlanes[i] = new int[planetCount];

			// Index 0 of the sorted copy is the planet itself (distance 0), so j = 1..3 are the
			// three nearest. At least 4 planets are required.
			float[] distI = sortFloatArray(distances[i]);
			// Disabled so a cast starting inside this planet cannot report it.
			planets[i].collider.enabled = false;
			Vector3 planet1Pos = planets[i].transform.position;
			for (int j = 1; j < 4; j++) {
				// Equal distances map to the first matching index.
				int j2index = firstIndexOf(distI[j], distances[i]);

				RaycastHit hit = new RaycastHit();
				// A lane exists only if the target is the first thing a radius-10 sphere meets.
				// Lanes are per direction, and each direction counts toward Starlanes.
				if ( Physics.SphereCast(planet1Pos, 10f, 
				                        planets[j2index].transform.position - planet1Pos, out hit) ) {
					if (hit.transform == planets[j2index].transform) {
						starlanes[i][j2index] = 1;
						GameData.Starlanes++;
					}
				}
			}
			planets[i].collider.enabled = true;
		}

	}

	// Draw the starlane if it has been discovered
	public void DrawStarlanes(int planet) {
		for (int i = 0; i < starlanes[planet].Length; i++) {
			if (starlanes[planet][i] == 1) {
				Vector3 pos = planets[planet].transform.position;
				Vector3 pos2 = planets[i].transform.position;
				// Both ends are pulled onto their planet's orbit shell, so the line runs orbit to
				// orbit.
				Vector3 scaleOffset1 = Vector3.ClampMagnitude(pos2 - pos, planets[planet].OrbitDistance);
				Vector3 scaleOffset2 = Vector3.ClampMagnitude(pos - pos2, planets[i].OrbitDistance);
				pos += scaleOffset1;
				pos2 += scaleOffset2;
				Transform spawn = Instantiate(TravelLanePrefab, pos, Quaternion.identity) as Transform;
				LineRenderer lineRenderer = spawn.GetComponent<LineRenderer>();
				lineRenderer.SetPosition(0, pos);
				lineRenderer.SetPosition(1, pos2);
				// Counts one per outgoing lane each time the method runs.
				GameData.StarlanesDiscovered++;
			}
		}
	}
	
	public bool HasStarlane(int planet1, int planet2) {
		return (starlanes[planet1][planet2] == 1);
	}

	#region Properties

	public Vector3 Center { get { return star.transform.position; } }
	
	public Planet Homeworld { get { return homeworld; } }
	
	public Planet[] Planets { get { return planets; } }
	
	public float Radius { get { return radius; } }

	public Planet Star { get { return star; } }

	#endregion

	#region Private utility functions

	private int firstIndexOf(float f, float[] arr) {
		
		int index = -1;
		
		for (int i = 0; i < arr.Length; i++) {
			
			if (arr[i] == f) {
				index = i;
				break;
			}
		}
		
		return index;
	}

	private float[] sortFloatArray(float[] f) {

		// The row is sorted on a copy because firstIndexOf needs the original order.
		float[] f2 = (float[])f.Clone();
		
		for (int i = f2.Length; i > 1; i--) {
			
			for (int j = 0; j < i - 1; j++) {
				
				if (f2[j] > f2[j + 1]) {
					float temp = f2[j];
					f2[j] = f2[j + 1];
					f2[j + 1] = temp;
				}
			}
		}
		
		return f2;
	}
	#endregion
}
