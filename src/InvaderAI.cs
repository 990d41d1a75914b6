using UnityEngine;

public class InvaderAI : MonoBehaviour {
	
	private Engine engine;
	private BomberAI bomberAI;
	private FighterAI fighterAI;
	private Planet currentPlanet;
	private Planet lastPlanet;
	private StarSystem starSystem;
	private Transform myTransform;
	private Transform currentPlanetTransform;
	private Planet CurrentPlanet {
		get { return currentPlanet; }
		// The setter reads the transform, so assigning null throws.
		set { currentPlanet = value; currentPlanetTransform = currentPlanet.transform;}
	}
	
	// Use this for initialization
	void Awake() {
		myTransform = transform;
		engine = GetComponent<Engine>();
		bomberAI = GetComponent<BomberAI>();
		fighterAI = GetComponent<FighterAI>();
		starSystem = Camera.main.GetComponent<StarSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if (GameData.State == GameData.GameState.Running && !engine.enabled) {
			// is in a planet?
			if (engine.InOrbit) {
				// planet with colony
				if (engine.InOrbit.Colonized > 0) {
					// getting too close to the colony, target it
					if (!bomberAI.Target)
						bomberAI.DestroyColony(engine.InOrbit);
				}
				else {
					// if in colony without population but already targetting something
					if (bomberAI.Target)
						bomberAI.StopShooting();
					// when not targeting anything or the target is too far away, roam
					if (!fighterAI.Target || !fighterAI.IsValidTarget(myTransform.position, fighterAI.Target))
						Scout();
				}
				}
			// not in a planet
			else if (!fighterAI.Target) {
				fighterAI.CheckTarget();
				// no one is in colony, start roaming
				if (!fighterAI.Target) {
					Scout();
				}
			}
		}
	}
	
	private void Scout() {
		// on a planet, start from it
		if (engine.InOrbit)
			CurrentPlanet = engine.InOrbit;
		// not scouting yet, start from the nearest
		else if (!CurrentPlanet)
			CurrentPlanet = GetNearestPlanet();
		
		// The next planet must be farther than the current one and must not be lastPlanet.
		float dist = Vector3.Distance(myTransform.position, currentPlanetTransform.position);
		if (lastPlanet) {
			Planet p = GetNearestPlanet(dist, lastPlanet);
			engine.SetTarget(p.transform, p.OrbitDistance);
			lastPlanet = currentPlanet;
		}
		// hasn't been there yet, target nearest
		else {
			Planet p = GetNearestPlanet(dist, lastPlanet);
			engine.SetTarget(p.transform, p.OrbitDistance);
			lastPlanet = currentPlanet;
		}
	}
	
	private Planet GetNearestPlanet() { 
		return GetNearestPlanet(0, null);
	}
	
	private Planet GetNearestPlanet(float fartherThanDist, Planet planetToAvoid) {
		// get nearest planet
		float closestDist = float.PositiveInfinity;
		int selectedPlanet = 0;
		Planet[] planets = starSystem.Planets;
		for (int i = 0; i < planets.Length; i++) {
			float d = Vector3.Distance(myTransform.position, planets[i].transform.position);
			// ignore previous planet (the one with the enemy)
			if (planetToAvoid == null || planets[i] != planetToAvoid)
				if (d < closestDist && d > fartherThanDist) {
					closestDist = d;
					selectedPlanet = i;
				}
		}
		return planets[selectedPlanet];
	}	
}
