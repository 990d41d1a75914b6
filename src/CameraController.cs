using UnityEngine;

public class CameraController : MonoBehaviour {
	
	public float MoveSpeed;
	public float RotateSpeed;
	public float RotateSpeedMobile;
	public float ZoomSpeed;
	public float ZoomSpeedMobile;
	
	private Transform myTransform;
	private Camera myCamera;
	private StarSystem starSystem;
	private CloseUpCameraController closeUpController;
	private Vector2 maxDelta;
	private Vector3 cameraCenterPos;
	private float cameraCenterRad;
	private Vector3 newPos;
	private bool updateCameraPos;
	public float UpdateCameraMinDist;
	private bool noLastPos;
	
	/// <summary>
	/// The camera always keeps at least this far from the centre's surface.
	/// </summary>
	static readonly float minZoomDistance = 250f;
	
	/// <summary>
	/// Must run before UpdateCamera. It caches components and centres the view on the homeworld.
	/// </summary>
	public void InitializeCamera() {
		// calc speed for mobiles
		if (GameData.Mobile) {
			// get the physical size (160 dpi when unknown)
			float dpi = Screen.dpi;
			if (dpi <= 0)
				dpi = 160;
			float diagonal = new Vector2(Screen.width, Screen.height).magnitude;
			// Mobile speeds are scaled by the inverse screen diagonal in 160 dpi units. For
			// example, 320 dpi at 1920x1080 (diagonal about 2203 px) gives 0.5 / 2203, about
			// 0.000227.
			float scale = 160f / dpi / diagonal;
			
			RotateSpeed = RotateSpeedMobile * scale;
			ZoomSpeed = ZoomSpeedMobile * scale;
		}
		
		myTransform = transform;
		myCamera = camera;
		starSystem = GetComponent<StarSystem>();
		closeUpController = GetComponent<UIController>().CloseUpCamera.GetComponent<CloseUpCameraController>();
		cameraCenterPos = starSystem.Homeworld.transform.position;
		cameraCenterRad = starSystem.Homeworld.Radius;
		myTransform.LookAt(cameraCenterPos);
		newPos = myTransform.position;
		updateCameraPos = false;
		noLastPos = true;
	}
	
	// returns true if the camera used the input, to stop respective player commands for 1 frame
	public bool UpdateCamera(bool ignoreInput)  {		
		Vector2 mousePos = Vector2.zero;
		Vector2 mouseDelta = Vector2.zero;
		float zoom = 0f;
		if (!ignoreInput) {
			// mobile zoom
			if (Input.GetAxis("Zoom") != 0)
				zoom = Input.GetAxis("Zoom");
			// mouselook (position and delta)
			if (Input.GetMouseButton(0)) {
				mousePos = Input.mousePosition;
				mouseDelta.x = Input.GetAxis("Mouse X");
				mouseDelta.y = Input.GetAxis("Mouse Y");
			}
			// zoom for scroll wheel
			if (Input.GetAxis("Mouse ScrollWheel") != 0)
				zoom = Input.GetAxis("Mouse ScrollWheel");
		}
		
		bool consumeInput = false;

		// if update in process, lock input
		if (updateCameraPos) {
			myTransform.position = Vector3.Lerp(myTransform.position, newPos, MoveSpeed * Time.deltaTime);
			if (Vector3.Distance(myTransform.position, newPos) < UpdateCameraMinDist) {
				myTransform.position = newPos;
				myTransform.LookAt(cameraCenterPos);
				updateCameraPos = false;
			}
			consumeInput = true;
		}
		
		// check input
		else {
			// A press selects only if the previous frame consumed nothing, there is no drag or
			// zoom, and it lies strictly inside the screen. Vector2.zero means no press.
			if (noLastPos &&
			// tap on a planet/star
			mousePos != Vector2.zero &&
			mouseDelta == Vector2.zero &&
			zoom == 0 &&
			mousePos.x > 0 && mousePos.x < Screen.width &&
			mousePos.y > 0 && mousePos.y < Screen.height) {				
				// raycast
				RaycastHit hit;
				if (Physics.Raycast(myCamera.ScreenPointToRay(mousePos), out hit)) {
					Transform target = hit.transform;
					if (target.tag == "Planet" || target.tag == "Star") {
						closeUpController.SetTarget(target);
						UpdateCameraCenter(target);
						consumeInput = true;
					}
				}
			}
			
			else {
				// zoom
				if (zoom != 0) {
					Zoom(zoom);
					consumeInput = true;
				}
				
				// rotate around
				if (mouseDelta != Vector2.zero) {
					Rotate(mouseDelta);
					consumeInput = true;
				}
			}
		}
		
		// check all inputs to infer if user are holding finger on screen
		// until he says he is not
		if (consumeInput)
			noLastPos = false;
		else
			noLastPos = true;
		
		return consumeInput;
	}
		
	private void Zoom(float zoom) {
		float oldDist = Vector3.Distance(myTransform.position, cameraCenterPos);
		Vector3 oldPos = myTransform.position;
		// The step is proportional to the current distance, so zoom feels uniform near and far.
		myTransform.Translate(Vector3.forward * zoom * ZoomSpeed * oldDist * Time.deltaTime, Space.Self);
		// check max 
		if (Vector3.Distance(myTransform.position, cameraCenterPos) > starSystem.Radius * 2) {
			Vector3 middle = Vector3.ClampMagnitude(myTransform.position - cameraCenterPos, starSystem.Radius * 2);
			myTransform.position = middle + cameraCenterPos;
		}
		// check min (inside planet?)
		else if (Vector3.Distance(myTransform.position, cameraCenterPos) < minZoomDistance + cameraCenterRad) {
			Vector3 dir = oldPos - cameraCenterPos;
			dir.Normalize();
			dir *= minZoomDistance + cameraCenterRad;
			myTransform.position = dir + cameraCenterPos;
		}
	}	
	
	private void Rotate(Vector2 delta) {		
		myTransform.RotateAround(cameraCenterPos, Vector3.up, delta.x * Time.deltaTime * RotateSpeed);
		// Pitch uses the right vector after the yaw has already been applied.
		myTransform.RotateAround(cameraCenterPos, myTransform.right, delta.y * Time.deltaTime * RotateSpeed);
	}
	
	private void UpdateCameraCenter(Transform newCenter) {
		// set distance to be the same as current to keep the rotated perspective
		float dist = Vector3.Distance(myTransform.position, cameraCenterPos) - cameraCenterRad;
	    // while moving, we update this position to follow the center smoothly
		newPos = myTransform.position + (newCenter.position - cameraCenterPos);
		// normal update of the center
		cameraCenterPos = newCenter.position;
		// Stars reach here too, so they must carry a Planet component or this throws.
		cameraCenterRad = newCenter.GetComponent<Planet>().Radius;
		// keep the same rotation by being in the same angle related to previous center
		Vector3 dir = newPos - cameraCenterPos;
		dir.Normalize();
		// at the right distance
		newPos = cameraCenterPos + dir * (cameraCenterRad + dist);
		// start interpolation to that position
		updateCameraPos = true;
	}	
}
