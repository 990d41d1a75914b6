/*
 * Draws a flat icon for a ship through a separate GUI camera once the ship is over 1500 units from
 * the main camera, so distant ships stay visible. Awake spawns the icon; bombers then check every
 * second whether their target or orbit planet has revealed starlanes, while other ships are always
 * eligible. The IsVisible setter enables or disables this component, which starts or stops the
 * Update that places the icon.
 */
using UnityEngine;

public class StarshipIcon : MonoBehaviour {

	public Transform IconPrefab;
	public Material IconMaterialActive;
	public Material IconMaterialInactive;

	private static readonly float renderDist = 1500f;

	private Camera myCamera;
	private Renderer myRenderer;
	private Transform myTransform;

	private Transform icon;
	private Camera iconCamera;
	private Renderer iconRenderer;

	private bool isVisible;
	private Engine engine;

	public bool IsVisible {
		get { return isVisible; }
		set { isVisible = value;
			if (isVisible) {
				EnableIconRenderer();
			} else {
				DisableIconRenderer();
			}
		}
	}

	private void Awake() {
		
		iconCamera = transform.Find("/GUI Camera").camera;
		myCamera = Camera.main;
		myRenderer = transform.renderer;
		myTransform = transform;

		icon = Instantiate (IconPrefab) as Transform;
		iconRenderer = icon.renderer;
		iconRenderer.material = IconMaterialInactive;

		engine = myTransform.GetComponent<Engine>();

		if (myTransform.tag == "Bomber") {
			InvokeRepeating ("CheckVisibility", 0.1f, 1.0f);
		} else {
			IsVisible = true;
		}
	}

	private void Start () {
	
		icon.name = name + " Icon";
	}

	private void CheckVisibility() {
	
		if ( (GameData.State == GameData.GameState.Running) && myRenderer.enabled ) {
			// A target planet decides visibility before the orbit planet does.
			if (engine.Target) {
				Planet planet = engine.Target.GetComponent<Planet>();
				if (planet.HasStarlanesRevealed) {
					IsVisible = true;
				} else {
					IsVisible = false;
				}
			} else if (engine.InOrbit && engine.InOrbit.HasStarlanesRevealed) {
				IsVisible = true;
			} else {
				IsVisible = false;
			}
		}
	}

	private void DisableIconRenderer() {

		iconRenderer.enabled = false;
		// Disabling the component stops Update, so the icon renderer is switched off first or it
		// would stay at its last spot.
		enabled = false;
	}

	private void EnableIconRenderer() {
		
		enabled = true;
	}

	private void OnBecameInVisible() {
		DisableIconRenderer();
	}

	private void OnBecameVisible() {
		EnableIconRenderer();
	}

	private void Update () {

		if ( (GameData.State == GameData.GameState.Running) && myRenderer.enabled && myRenderer.isVisible && isVisible) {
			float dist = Vector3.Distance(myCamera.transform.position, myTransform.position);
			if (dist > renderDist) {
				iconRenderer.enabled = true;
				// Takes the ship's viewport point from the main camera and converts it into the
				// GUI camera's world space, so the icon appears at the same screen position.
				Vector3 viewport = myCamera.WorldToViewportPoint(myTransform.position);
				icon.position = iconCamera.ViewportToWorldPoint(viewport);
			} else {
				iconRenderer.enabled = false;
			}
		} else if (iconRenderer) {
			iconRenderer.enabled = false;
		}
	}

	public Renderer IconRenderer {
		get { return iconRenderer; }
	}
}
