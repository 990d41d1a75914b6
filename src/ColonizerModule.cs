using UnityEngine;

public class ColonizerModule : MonoBehaviour {
	
	public float UpdateInterval;
	
	private Engine engine;
	
	// Use this for initialization
	void Awake () {
		engine = GetComponent<Engine>();
		// start updating
		InvokeRepeating("CheckUpdate", UpdateInterval, UpdateInterval);
	}
	
	public void Shutdown() {
		CancelInvoke("CheckUpdate");
	}
	
	private void CheckUpdate() {
		if (GameData.State == GameData.GameState.Running) {	
			// ship not moving and in a planet?
			if (!engine.enabled && engine.InOrbit != null) {
				Planet p = engine.InOrbit;
				// not colonized or in progress?
				if (p.Colonized <= 0f && p.Timer <= 0f) {
					p.Colonize();
				}
			}
		}
	}
}
