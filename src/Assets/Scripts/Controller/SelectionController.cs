/*
 * Turns a left-button drag into a box selection of the player's fighters. UpdateSelection is meant
 * to be called every frame: the first held frame stores the press point, later held frames store
 * the current point, and the GUI rectangle spanning them is drawn. Each frame, visible fighters
 * inside the box show their marker and active icon when they are not yet selected, and the
 * opposite when they are, so dragging over selected ships deselects them. On release the shown
 * markers become each ship's Selected flag and the count, an acknowledgement clip may play, and
 * the rectangle is reset.
 */
using UnityEngine;

public class SelectionController : MonoBehaviour {

	public GUITexture SelectionRectangle;
	public AudioClip ReadyForOrders;
	public AudioClip AtYourCommand;

	/// <summary>
	/// Sentinel for a corner that has not been set yet; mouse positions have z 0, so they never
	/// match it.
	/// </summary>
	private static readonly Vector3 minusone = new Vector3 (-1f, -1f, -1f);
	private static readonly float selectionRectangleMinWidth = 2f;
	private static readonly float selectionRectangleMinHeight = 2f;

	// counter to make sure the audio is not overlapping
	private float selectionTimestamp;

	private bool eventConsumed;
	private Vector3 selectionRectanglePos1 = minusone;
	private Vector3 selectionRectanglePos2 = minusone;

	public int Selected { get; set; }

	public bool SelectionEnded { get; set; }


	private void Awake () {
		selectionTimestamp = 0;
	}

	/// <summary>
	/// Sets up the selection rectangle and if it contains any fighter; plays audio if the user has selected a ship. 
	/// </summary>
	/// <returns><c>true</c>, if it's been consumed by a mouse clicj, <c>false</c> otherwise.</returns>
	/// <param name="ignoreInput">If set to <c>true</c> ignore input.</param>
	public bool UpdateSelection(bool ignoreInput) {
		
		SelectionEnded = false;
		if (!ignoreInput) {
			
			if ( Input.GetMouseButton(0) ) {
				// Corner 1 stays fixed at the press point; only corner 2 follows the cursor while
				// the button is held.
				if ( selectionRectanglePos1 != minusone ) {
					selectionRectanglePos2 = Input.mousePosition;
				} else {
					selectionRectanglePos1 = Input.mousePosition;
				}
			} else {
				SelectionEnded = true;
			}
		} else {
			SelectionEnded = true;
		}

		// Nothing is drawn until the cursor has moved off the press point.
		if (selectionRectanglePos1 != minusone && selectionRectanglePos2 != minusone && selectionRectanglePos1 != selectionRectanglePos2) {

			// Builds a rect from the lower-left corner whatever the drag direction, e.g. pos1
			// (100,50) and pos2 (40,80) give x 40, y 50, width 100-40 = 60, height 80-50 = 30.
			float rx = ( selectionRectanglePos1.x < selectionRectanglePos2.x ) ? selectionRectanglePos1.x : selectionRectanglePos2.x;
			float ry = ( selectionRectanglePos1.y < selectionRectanglePos2.y ) ? selectionRectanglePos1.y : selectionRectanglePos2.y;

			float rw = ( selectionRectanglePos2.x > rx ) ? selectionRectanglePos2.x - rx : selectionRectanglePos1.x - rx;
			float rh = ( selectionRectanglePos2.y > ry ) ? selectionRectanglePos2.y - ry : selectionRectanglePos1.y - ry;

			// A box narrower or lower than 2 pixels is hidden and selects nothing.
			if (rw >= selectionRectangleMinWidth && rh >= selectionRectangleMinHeight) {//Giving the box some padding so that the entire GUI texture will be displayed
				SelectionRectangle.enabled = true;
				SelectionRectangle.pixelInset = new Rect (rx, ry, rw, rh);

				GameObject[] allShips = GameObject.FindGameObjectsWithTag ("Fighter");
				PlayerShip p = null;
				StarshipIcon s = null;

				for (int i = 0; i < allShips.Length; i++) {
					p = allShips [i].GetComponent<PlayerShip>();
					s = allShips [i].GetComponent<StarshipIcon>();
					if (allShips [i].renderer.enabled) {
						if (SelectionRectangle.pixelInset.Contains (camera.WorldToScreenPoint (allShips [i].transform.position)) && allShips [i].renderer.isVisible) {
							// Ships in the box invert their committed state for display; ships
							// outside show their committed state, so shrinking the box undoes the
							// preview.
							p.SelectionMarker.renderer.enabled = !p.Selected;
							s.IconRenderer.material = (p.Selected) ? s.IconMaterialInactive : s.IconMaterialActive;
						} else {
							p.SelectionMarker.renderer.enabled = p.Selected;
							s.IconRenderer.material = (!p.Selected) ? s.IconMaterialInactive : s.IconMaterialActive;
						}
					}
				}

				// Commits only on the frame the button is released or input is ignored, and only
				// from ships still rendered.
				if (SelectionEnded) {
					Selected = 0;
					for (int i = 0; i < allShips.Length; i++) {
						if (allShips [i].renderer.enabled) {
							p = allShips [i].GetComponent<PlayerShip>();
							p.Selected = p.SelectionMarker.renderer.enabled;
							if (p.Selected) {
								Selected += 1;
							}
						}
					}

					// Plays at most one clip per second of level time so quick reselections don't
					// stack audio.
					if (Selected >= 1 && Time.timeSinceLevelLoad > selectionTimestamp + 1f) {
						selectionTimestamp = Time.timeSinceLevelLoad;
						if (Random.value <= 0.5f) {
							camera.audio.PlayOneShot(AtYourCommand);
						} else {
							camera.audio.PlayOneShot(ReadyForOrders);
						}
					}
				}
				
			} else {
				SelectionRectangle.enabled = false;
			}
		}
		
		eventConsumed = true;
		
		if (SelectionEnded) {
			ResetSelectionRectangle();
		}
		return eventConsumed;
	}


	/// <summary>
	/// Clears a half-drawn box so a stale press point is not reused after resuming.
	/// </summary>
	private void OnApplicationPause(bool pause) {
		ResetSelectionRectangle();
	}

	public void ResetSelectionRectangle() {
		selectionRectanglePos1 = minusone;
		selectionRectanglePos2 = minusone;
		if (SelectionRectangle) {
			SelectionRectangle.enabled = false;
		}
	}


}
