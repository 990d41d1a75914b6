using UnityEngine;

public class CloseUpCameraController : MonoBehaviour {
	
	public GUITexture Monitor;
	
	private Camera myCamera;
	private Transform myTransform;
	private Transform myTarget;
	private StarSystem starSystem;
	private Engine starshipEngine;
	private bool switchChannel;
	private Transform nextTarget;
	private Rect monitorRect;
	
	void Awake() {
		myCamera = camera;
		myTransform = transform;
		starshipEngine = null;
		switchChannel = true;
	}
	
	void Update() {		
		// planets                                                      fighters
		if (GameData.State == GameData.GameState.Running && (starshipEngine && !starshipEngine.enabled || !starshipEngine)) {
			// for fighters (in movement) and planets (interpolating between channels)
			switchChannel = true;
			if (nextTarget) {
				SetTarget(nextTarget);
				nextTarget = null;
			}
			// disable perSecond update
			enabled = false;
		}
	}
	
	public void InitializeCamera() {
		// calc camera size
		float pad = 20f;
		float width = Monitor.pixelInset.width;
		float height = Monitor.pixelInset.height;
		// Integer division: a 1922 px wide screen gives 480.
		float targetWidth = Screen.width / 4;
		float ratioWidth = targetWidth / width;

		float targetHeight = height * ratioWidth;
		// The negative y anchors the monitor 20 px from the top-left, with its height scaled by
		// the same ratio as its width.
		monitorRect = new Rect(pad, -(targetHeight + pad), targetWidth, targetHeight);
		Monitor.pixelInset = monitorRect;
		
		// update camera position (and size?)
		camera.pixelRect = new Rect(Monitor.pixelInset.x, Screen.height + Monitor.pixelInset.y, Monitor.pixelInset.width, Monitor.pixelInset.height);
		starSystem = Camera.main.GetComponent<StarSystem>();
		camera.enabled = true;
	}
	
	public Rect MonitorRect {
		get { return monitorRect; }
	}
	
	public void SetTarget(Transform target) {
		// prevent assigin target before initializing
		if (myCamera.enabled && target) {
			myTarget = target;
			// planets
			if (myTarget.tag == "Planet" || myTarget.tag == "Star") {				
				if (switchChannel) 	{
					float distFactor = 1.25f;
					float dist = myTarget.GetComponent<Planet>().OrbitDistance * distFactor;
					// reset position and rotation
					myTransform.parent = null;
					myTransform.position = myTarget.position;
					myTransform.rotation = Quaternion.identity;
					// Backs off from the planet centre by its x scale plus 1.25 times its orbit
					// distance.
					myTransform.Translate(Vector3.forward * (myTarget.localScale.x + dist));
					myTransform.LookAt(myTarget);
					SetPlanetsVisible(false);
				}
				// if not channel switching, when done interpolation, come back and switch target
				else nextTarget = myTarget;
			}
			// fighters
			else if (myTarget.tag == "Fighter") {
				starshipEngine = myTarget.GetComponent<Engine>();
				// reset position and rotation
				myTransform.parent = null;
				myTransform.position = myTarget.position;
				myTransform.rotation = myTarget.rotation;
				// Sits 20 units behind the ship beyond its z scale, then yaws randomly around it.
				// Parenting keeps that offset while the ship flies.
				myTransform.Translate(-Vector3.forward * (myTarget.localScale.z + 20));
				// randomize relative posision angle
				myTransform.RotateAround(myTarget.position, Vector3.up, Random.Range(0.0f, 360.0f));
				// follow ship instantly
				myTransform.parent = myTarget;
				myTransform.LookAt(myTarget);
				SetPlanetsVisible(true);
				// Stays false until Update sees the ship stop, so planet taps in the meantime are
				// queued in nextTarget.
				switchChannel = false;
				// enable per second update
				enabled = true;
			}
		}
	}
	
	// if we see a star or planet in the camera, the aura effect is so big it can make the whole planet white
	// this is not an aesthetically satisfying result, so what we did was to check what one we should see 
	// and disable it of being rendered by changing the its layer
	// all objects were put to a survey layer, in which this CloseUpCamera ignore while rendering
	// 0: Default, 11: Survey
	private void SetPlanetsVisible(bool visible) {
		// cache local references to avoid more GetComponents than necessary
		Planet[] planets = starSystem.Planets;
		Transform star = starSystem.Star.transform;
		// show all
		if (visible) {
			star.gameObject.layer = 0;
			for (int i = 0; i < planets.Length; i++)
				planets[i].gameObject.layer = 0;
		}
		else {
			// hide all, except target
			if (myTarget == star)
				star.gameObject.layer = 0;
			else
				star.gameObject.layer = 11;
			for (int i = 0; i < planets.Length; i++) 
				if (planets[i].transform == myTarget)
					planets[i].gameObject.layer = 0;
				else
					planets[i].gameObject.layer = 11;
		}
	}
}
