using UnityEngine;

/// <summary>
/// This script just exists for quick access to the selection marker of the player's fighters.
/// </summary>
public class PlayerShip : MonoBehaviour {

	public Transform SelectionMarker;
	public bool Selected;

	private void Awake() {

		// The marker starts out matching the serialized Selected flag. SelectionMarker must be
		// assigned.
		SelectionMarker.renderer.enabled = Selected;
	}
}
