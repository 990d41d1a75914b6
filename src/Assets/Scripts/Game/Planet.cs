using UnityEngine;


public class Planet : MonoBehaviour {
	
	public float CoolDownTime;

	public Transform StarshipPrefab;
	
	// Distance of the orbit is determined by the scale of the planet (the bigger, the offset radius)
	public static readonly float ORBIT_DISTANCE = 100f;

	private float colonized;
	public bool Active { get; set; }
	public float Timer { get; set; }

	public bool HasStarlanesRevealed { get; set; }

	public int Index { get; set; }

	/// <summary>
	/// Example: localScale.x 40 gives an orbit 140 units from the center.
	/// </summary>
	public float OrbitDistance { get { return myTransform.localScale.x + ORBIT_DISTANCE; } }

	public float Productivity { get; set; }

	public float Radius { get { return myTransform.localScale.x; } }

	private float shipFinished;

	// Label is separately created so that it doesn't stretch and deform when the planet is scaled.

	private Transform label;
	private Transform myTransform;
	private Renderer myRenderer;
	private GUIText myGuiText;
	private int maxCapacity;

	private void Awake() {

		myTransform = transform;
		label = transform.Find("Label");
		myGuiText = label.guiText;
		myRenderer = renderer;
		shipFinished = 0f;

	}

	private void OnCollisionEnter(Collision collision) {
		// Any Fighter or Bomber touching a planet takes its full HP as damage. It must carry
		// Armor.
		if ( collision.transform.tag == "Fighter" || collision.transform.tag == "Bomber") {
			Armor armor = collision.transform.GetComponent<Armor>();
			armor.AddDamage(armor.HP);
		}
	}

	private void Start() {
		
		// Computed in Start, after StarSystem has set Productivity and size. Example: Productivity
		// 0.8 and Radius 50 give 4000.
		maxCapacity = (int)(Productivity * Radius * 100f);
	}

	private void Update() {
	
		if ( GameData.State == GameData.GameState.Running) {

			// Timer is the post-damage cooldown. While it runs, colonization does not grow and the
			// label stays grey.
			if (Timer > 0f) {
				Timer -= Time.deltaTime;
			} else {
				Timer = 0f;
				label.guiText.material.color = Color.white;
			}

			if (HasStarlanesRevealed) {
				if (Timer <= 0f) {
					Colonized += Productivity * Time.deltaTime;
				}
				if (Active) {
					BuildShip();
				}
				// The label is placed only when the planet is in front of the camera (positive
				// camera-space z).
				if (Camera.main.transform.InverseTransformPoint(myTransform.position).z > 0f) {
					Vector3 viewport = Camera.main.WorldToViewportPoint(myRenderer.bounds.max);
					label.position = viewport;
					// Only Colonized is cast, so the percentage is truncated first. Example: 37.9%
					// of 4000 shows 37*4000/100 = 1480.
					myGuiText.text = ((int)Colonized * maxCapacity / 100) + "/" + maxCapacity;
				} else {
					myGuiText.text = string.Empty;
				}
			} else {
				myGuiText.text = string.Empty;
			}
		} else if (GameData.State == GameData.GameState.Paused || 
		           GameData.State == GameData.GameState.Finished || GameData.State == GameData.GameState.Loading) {
			myGuiText.text = string.Empty;
		}
					

	}

	public void AddDamage(float damage) {
		// 100 damage removes one percentage point. The setter stops the value at 0.
		Colonized -= damage * 0.01f;
		Timer = CoolDownTime;
		myGuiText.material.color = Color.grey;
	}

	public void AddShip() {
		
		// Stabilizes the ship into orbit and sets the pattern of flying around the planet
		Vector3 pos = Random.onUnitSphere * OrbitDistance;
		pos += myTransform.position;
		Transform spawn = Instantiate(StarshipPrefab, pos, Quaternion.identity) as Transform;

		GameData.FighterBuilt++;
		spawn.name = "Starship " + GameData.FighterBuilt;
		
		Engine fighter = spawn.GetComponent<Engine>();
		fighter.InOrbit = this;
	}

	public void Colonize() {

		// Starlanes are drawn only on the first colonization.
		if (!HasStarlanesRevealed) {
			Camera.main.GetComponent<StarSystem>().DrawStarlanes(Index);
			HasStarlanesRevealed = true;
		}
		
		// This assigns rather than adds, so colonization starts at one frame of growth.
		Colonized = Productivity * Time.deltaTime;
	}

	// Since colonized is a percentage, it's constrained between 0 and 100
	public float Colonized {
		get { return colonized; }
		set { colonized = value;
			if ( colonized < 0f ) { 
				colonized = 0f;
			} else if (colonized > 100f ) {
				colonized = 100f;
			}
		}
	}

	/// <summary>
	/// Sets the size of the planet given a float number. Usually it should be a float between 0.2 and 0.5.
	/// </summary>
	/// <param name="size">Size.</param>
	public void SetSize(float size) {
		// Multiplies the current scale, so repeated calls compound.
		myTransform.localScale = myTransform.localScale * size;
	}


	/// <summary>
	/// Ships are buiilded based on the productiity and colonization levels.
	/// </summary>
	private void BuildShip() {

		// keep it a float
		float toProduce = Productivity * (Colonized/100) * Time.deltaTime * 0.05f;		
		// Example: Productivity 1 at 100% colonization gives 0.05 per second, one ship per 20 s.
		// Any excess over 1 is dropped on reset.
		shipFinished += toProduce;

		if ( shipFinished >= 1f ) {
			AddShip();
			shipFinished = 0f;
		}
	}
}
