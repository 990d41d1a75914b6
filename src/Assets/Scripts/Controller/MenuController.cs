using UnityEngine;

/// <summary>
/// Handles the logic for right-click on a planet. If the selection is non-empty, sends (sets a target for)
/// the selected ships to the planet.
/// </summary>
public class MenuController : MonoBehaviour {

	public AudioClip PositionAcknowledged;
	public AudioClip OnMyWay;

	// needed to avoid the highlight glitch when clicking on the planet and the camera is in transit
	private Planet selectedPlanet = null;

	private SelectionController selectionController;
	private CloseUpCameraController closeUpController;

	private int lastMoved = 0;
	public int LastMoved { get { return lastMoved; } }

	// ray sphere cast is used to alleviate a currency bug 
	// that could create multiple right clicks on the same position from the user
	private float lastCommandTime = 0f;
	private Vector2 lastPos = Vector2.zero;
	private float sphereCastRadius = 50f;

	private void Awake() {
		selectionController = transform.GetComponent<SelectionController> ();
		closeUpController = transform.GetComponent<UIController>().CloseUpCamera.GetComponent<CloseUpCameraController>();
	}

	/// <summary>
	/// Raycast from the point touched/clicked and if it hits a planet sends the ships. The raycast must execute 
	/// only on releasing the button.
	/// </summary>
	/// <param name="pos">Pos.</param>
	public bool UpdateCommand(Vector2 pos) {

		bool eventConsumed = false;
		// Release reports zero, so the last non-zero position is kept for the release cast.
		if (pos != Vector2.zero) {
			lastPos = pos;
		}

		// on press, pick the planet under the cursor if none is selected yet
		if (pos != Vector2.zero && selectedPlanet == null) {

			RaycastHit hit = new RaycastHit();
			Ray ray = camera.ScreenPointToRay(pos);
			// A 50-unit sphere makes small or distant planets easier to hit than a thin ray would.
			if (Physics.SphereCast(ray, sphereCastRadius, out hit)) {
				if (hit.transform.tag == "Planet") {
					selectedPlanet = hit.transform.GetComponent<Planet>();
					eventConsumed = true;
				}
			}


		} else if (pos == Vector2.zero && lastPos != Vector2.zero && selectedPlanet != null) {

			if (selectionController.Selected > 0 ) {

				RaycastHit hit2 = new RaycastHit();
				Ray ray2 = camera.ScreenPointToRay(lastPos);
				if (Physics.SphereCast(ray2, sphereCastRadius, out hit2)) {
					if (hit2.transform == selectedPlanet.transform) {
						MoveSelectedShips(selectedPlanet);
						eventConsumed = true;
					}
				}
			}

			// reset the selected planet
			selectedPlanet = null;
			lastPos = Vector2.zero;
				
		}

		return eventConsumed;

	}

	/// <summary>
	/// Sets the destination of the selected ships to the selected planet, then plays a sound clip.
	/// </summary>
	/// <param name="planet">Planet.</param>
	private void MoveSelectedShips(Planet planet) {

		// Every Fighter is expected to carry PlayerShip, Engine and StarshipIcon.
		GameObject[] ships = GameObject.FindGameObjectsWithTag("Fighter");

		// Counts only the ships moved by this latest command.
		lastMoved = 0;
		int firstIndex = -1;
		for (int i = 0; i < ships.Length; i++) {
			
			PlayerShip ship = ships[i].GetComponent<PlayerShip>();
			if (ship.Selected) {
				if (firstIndex == -1) {
					firstIndex = i;
				}
				ships[i].GetComponent<Engine>().SetTarget(planet.transform, planet.OrbitDistance, null, 0f);
				ship.SelectionMarker.renderer.enabled = false;
				StarshipIcon icon = ship.GetComponent<StarshipIcon>();
				icon.IconRenderer.material = icon.IconMaterialInactive;
				ship.Selected = false;
				lastMoved++;
			}
		}

		// The close-up camera follows the first selected ship in FindGameObjectsWithTag order.
		if (firstIndex >= 0) {
			closeUpController.SetTarget(ships[firstIndex].transform);
		}

		// Every Selected flag has just been cleared, so the count goes to zero to match.
		selectionController.Selected = 0;

		// The integer overload excludes the max, so this yields 0 or 1 at even odds.
		if ( Random.Range(0,2) == 0 ) {
			camera.audio.PlayOneShot(OnMyWay);
		} else {
			camera.audio.PlayOneShot(PositionAcknowledged);
		}

	}
}
