/*
 * Bombs a planet on a timer. DestroyColony aims at it and repeats LaunchMissile every CoolDownTime
 * seconds until StopShooting. Each tick fires a missile only while the game runs, the bomber's
 * renderer is on and the target exists.
 */
using UnityEngine;

/// <summary>
/// Bombs the colony of the planet the bomber is in orbit of.
/// </summary>
public class BomberAI : MonoBehaviour {

	public Transform MissilePrefab;
	public float CoolDownTime;

	public Transform Target {
		get; set;
	}

	private Transform myTransform;
	private Renderer myRenderer;

	void Awake () {
		myTransform = transform;
		myRenderer = renderer;
	}

	public void DestroyColony(Planet planet) {
		Target = planet.transform;
		InvokeRepeating("LaunchMissile", 0, CoolDownTime);
	}

	public void StopShooting() {
		Target = null;
		CancelInvoke("LaunchMissile");
	}

	private void LaunchMissile() {
		if (GameData.State == GameData.GameState.Running && myRenderer.enabled && Target) {
			Transform m = Instantiate(MissilePrefab, myTransform.position, Quaternion.identity) as Transform;
			m.GetComponent<Missile>().Target = Target;
			m.forward = myTransform.forward;
			// Launch turns on the new missile, which disabled itself in Awake.
			m.SendMessage("Launch");
		}
	}
}
