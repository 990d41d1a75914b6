using UnityEngine;

/// <summary>
/// Sends incoming ships in the solar system for a coordinated attack.
/// </summary>
public class Invasion : MonoBehaviour {

	public Transform BomberPrefab;

	public float Radius { get; set; }
	public Vector3 Center { get; set; }

	public void StartInvasion(float invasionInterval) {

		StarSystem system = GetComponent<StarSystem> ();
		Center = system.Center;
		Radius = system.Radius;
		// SendShip is invoked by its name as a string, so renaming the method silently stops the
		// invasion. The first ship arrives one interval after the start.
		InvokeRepeating ("SendShip", invasionInterval, invasionInterval);
	}

	/// <summary>
	/// Adds a Bomber, positions it on the edge of the solar system and starts the straight line flight. 
	/// The ship will ignore the force of gravity and keep flying in a constant direction.
	/// </summary>
	private void SendShip() {

		// Ticks that fire while the game is not Running send no ship and leave the Bomber counter
		// unchanged.
		if ( GameData.State == GameData.GameState.Running) {
			Vector3 pos = Center + Vector3.right * Radius;

			Transform enemy = Instantiate(BomberPrefab, pos, Quaternion.identity) as Transform;
			
			// The ship starts on the +X edge at Radius and is swung about the Y axis through the
			// center. Any angle in -360..360 lands on the same circle.
			float angle = Random.Range(-360f, 360f);
			enemy.RotateAround(Center, Vector3.up, angle);
			
			GameData.Bomber++;
			enemy.name = "Bomber " + GameData.Bomber;
		}
	}
}
