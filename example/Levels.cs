// The host's part: builds each level's objects and prefabs, as the game's scenes would, with plain values.
// No art: materials, fonts and clips are blank named objects.
using UnityEngine;

/// <summary>
/// Builds in code the objects of three levels and puts the build methods into Player.Levels,
/// indexed by the GameData.Level values. Each level method creates a camera through MainCamera and
/// adds the level's scripts to it. It fills their public fields with fixed numbers and with
/// textures, texts, fonts, materials and clips that carry only names. Game first makes the prefabs
/// (icon, missile, explosion, both ships, star, travel lane) and then wires them into the camera's
/// scripts, so a prefab's local variable has to exist before the field that points to it. The
/// helpers below create a named object and place or scale it; all but Child also add the one
/// component it needs.
/// </summary>
public static class Levels {

	/// <summary>
	/// Program.Main calls this before Player.Run, so the table is filled when the player starts.
	/// </summary>
	public static void Register() {
		Player.Levels[(int)GameData.Level.Loading] = Loading;
		Player.Levels[(int)GameData.Level.Title] = Title;
		Player.Levels[(int)GameData.Level.Game] = Game;
	}

	static void Loading() {
		GameObject main = MainCamera();
		// The 1024 by 768 inset at pixel (0, 0) equals the stub's screen size, so the splash image
		// covers the whole screen from the lower left corner.
		main.AddComponent<LoadingScreenController>().SplashScreenImage = Texture("Splash Screen", 0f, 0f, new Rect(0, 0, 1024, 768));
		main.AddComponent<SOLLAREXScreen>().SOLLAREXLogo = Texture("SOLLAREX Logo", 0f, 0f, new Rect(0, 0, 512, 256));
	}

	static void Title() {
		GameObject main = MainCamera();
		main.AddComponent<AudioSource>().clip = new AudioClip { name = "Title Music" };
		main.AddComponent<AudioFader>().Step = 1f;
		TitleScreenController title = main.AddComponent<TitleScreenController>();
		// The inset starts at minus half its size (-1024 = -2048 / 2, -256 = -512 / 2), so the
		// 2048 by 512 title is centred on the point 50% across and 60% up.
		title.TitleTexture = Texture("Title", 0.5f, 0.6f, new Rect(-1024, -256, 2048, 512));
		title.StartButton = Text("Start Button", 0.5f, 0.3f, TextAnchor.MiddleCenter);
		title.VersionString = Text("Version", 1f, 0f, TextAnchor.LowerRight);
		title.VersionString.text = "1.2.2";
		// Both arrays have nine slots, filled by the loop below; its bound has to stay equal to
		// their length or the indexing throws.
		title.Options = new GUIText[9];
		title.Values = new GUIText[9];
		for (int i = 0; i < 9; i++) {
			// Row i sits at height 0.85 - 0.08 i, so the rows run from 0.85 down to 0.21 for i =
			// 8. Labels are right-aligned at 45% and values left-aligned at 55%, so they face each
			// other across the middle.
			title.Options[i] = Text("Option " + i, 0.45f, 0.85f - i * 0.08f, TextAnchor.MiddleRight);
			title.Values[i] = Text("Value " + i, 0.55f, 0.85f - i * 0.08f, TextAnchor.MiddleLeft);
		}
		title.FontSmall = new Font { name = "Small" };
		title.FontNormal = new Font { name = "Normal" };
		title.FontBig = new Font { name = "Big" };
		title.FontVeryBig = new Font { name = "Very Big" };
		title.KoreanFont = new Font { name = "Korean" };
	}

	static void Game() {
		// An orthographic camera placed 100000 units below the origin, far from the other objects
		// built here.
		GameObject guiCamera = new GameObject("GUI Camera");
		guiCamera.transform.position = new Vector3(0f, -100000f, 0f);
		guiCamera.AddComponent<Camera>().orthographic = true;
		new GameObject("Halo Near").AddComponent<Light>();
		new GameObject("Halo Far").AddComponent<Light>();

		// Anchored at the top left corner, the inset spans x 20 to 620 and y -400 to -20 (-400 +
		// 380), which leaves a 20 pixel margin. The same GUITexture is later given to ui.Monitor.
		GUITexture monitor = Texture("Monitor", 0f, 1f, new Rect(20, -400, 600, 380));
		GameObject closeUp = new GameObject("CloseUp Camera");
		closeUp.AddComponent<Camera>().enabled = false;
		closeUp.AddComponent<CloseUpCameraController>().Monitor = monitor;

		// prefabs
		Material inactive = new Material { name = "Icon Inactive" };
		Material active = new Material { name = "Icon Active" };
		GameObject icon = Prefab("Icon", 4f);
		// This works because Prefab added a Renderer; on an object without one, renderer is null.
		icon.renderer.material = inactive;
		GameObject missile = Prefab("Missile", 2f);
		missile.AddComponent<Missile>().Speed = 500f;
		missile.GetComponent<Missile>().Damage = 100f;
		// Built without the Prefab helper, so it has no Renderer and keeps scale 1.
		GameObject explosion = new GameObject("Explosion");
		Light explosionLight = explosion.AddComponent<Light>();
		explosionLight.range = 0f;
		explosion.AddComponent<Explosion>().Velocity = 100f;
		explosion.AddComponent<AudioSource>().clip = new AudioClip { name = "Explosion", length = 3f };
		Player.Prefab(explosion);

		// The fighter's 100 HP equals one missile's Damage of 100; the bomber's 500 equals five.
		GameObject fighter = Ship("Fighter", "Bomber", 100f, missile, explosionLight, icon, active, inactive);
		fighter.AddComponent<ColonizerModule>().UpdateInterval = 1f;
		// Made a child of the fighter, so it belongs to the fighter prefab's hierarchy.
		GameObject marker = Prefab("SelectionMarker", 1.5f);
		marker.transform.parent = fighter.transform;
		fighter.AddComponent<PlayerShip>().SelectionMarker = marker.transform;

		GameObject bomber = Ship("Bomber", "Fighter", 500f, missile, explosionLight, icon, active, inactive);
		// The bomber keeps the FighterAI that Ship adds and also gets BomberAI and InvaderAI.
		// BomberAI fires the missile prefab every 0.5 seconds once DestroyColony starts it.
		BomberAI bomberAI = bomber.AddComponent<BomberAI>();
		bomberAI.MissilePrefab = missile.transform;
		bomberAI.CoolDownTime = 0.5f;
		bomber.AddComponent<InvaderAI>();

		GameObject star = Prefab("Star", 200f);
		star.tag = "Star";
		star.AddComponent<Collider>();
		Planet planet = star.AddComponent<Planet>();
		planet.CoolDownTime = 5f;
		// The Planet script lives on the star prefab and takes the fighter prefab built above.
		planet.StarshipPrefab = fighter.transform;
		GameObject label = new GameObject("Label");
		label.AddComponent<GUIText>().anchor = TextAnchor.LowerLeft;
		label.transform.parent = star.transform;
		Player.Prefab(star);

		GameObject lane = new GameObject("TravelLane");
		lane.AddComponent<LineRenderer>();
		Player.Prefab(lane);

		// the main camera and its scripts
		GameObject main = MainCamera();
		main.transform.position = new Vector3(0f, 0f, -10000f);
		main.AddComponent<AudioSource>();
		StarSystem system = main.AddComponent<StarSystem>();
		system.StarPrefab = star.transform;
		system.DistanceMin = 100f;
		system.DistanceMax = 200f;
		system.TravelLanePrefab = lane.transform;
		system.YellowSunMaterial = new Material { name = "Yellow Sun" };
		system.PlanetMaterial = new Material[9];
		// Names come from i: 0-2 give "Red 0" to "Red 2", 3-5 give "Blue 0" to "Blue 2", and 6-8
		// give "Grey 0" to "Grey 2". Indices 0, 3 and 6 below therefore pick the first material of
		// each colour.
		for (int i = 0; i < 9; i++)
			system.PlanetMaterial[i] = new Material { name = (i < 3 ? "Red " : i < 6 ? "Blue " : "Grey ") + (i % 3) };
		system.RedPlanetMaterial = system.PlanetMaterial[0];
		system.BluePlanetMaterial = system.PlanetMaterial[3];
		system.GreyPlanetMaterial = system.PlanetMaterial[6];

		UIController ui = main.AddComponent<UIController>();
		ui.CloseUpCamera = closeUp.GetComponent<Camera>();
		ui.TimeLabel = Text("Time", 0.5f, 1f, TextAnchor.UpperCenter);
		ui.TimeLabel.pixelOffset = new Vector2(0f, -10f);
		ui.ContinueButton = Text("Continue", 0.5f, 0.5f, TextAnchor.MiddleCenter);
		ui.NewGameButton = Text("Main Menu", 0.5f, 0.4f, TextAnchor.MiddleCenter);
		// Anchored at the top right corner; the offset (-20, -10) moves the "?" 20 pixels left and
		// 10 pixels down.
		ui.HelpButton = Text("Help", 1f, 1f, TextAnchor.UpperRight);
		ui.HelpButton.text = "?";
		ui.HelpButton.pixelOffset = new Vector2(-20f, -10f);
		// Anchored at the lower right, the inset spans from 120 to 20 pixels left of the right
		// edge and from 20 to 120 pixels up. The inlay uses the same inset, so it lies exactly
		// over the button.
		ui.ModifierButton = Texture("Modifier Button", 1f, 0f, new Rect(-120, 20, 100, 100));
		ui.ModifierButtonInlay = Texture("Modifier Button Inlay", 1f, 0f, new Rect(-120, 20, 100, 100));
		ui.Monitor = monitor;
		ui.MonitorText = Text("Monitor Text", 0f, 1f, TextAnchor.UpperLeft);
		// The offset (40, -40) from the top left puts the text 20 pixels inside the monitor's
		// corner, which is at (20, -20).
		ui.MonitorText.pixelOffset = new Vector2(40f, -40f);
		// Chained assignment makes one Font object serve all three fields; the next line does the
		// same with one Korean Font.
		ui.FontBig = ui.TextFontSmall = ui.TextFontTiny = new Font { name = "Default" };
		ui.TextFontKorean = ui.TextFontKoreanSmall = ui.TextFontKoreanTiny = new Font { name = "Korean" };

		CameraController cameraController = main.AddComponent<CameraController>();
		cameraController.MoveSpeed = 5f;
		cameraController.RotateSpeed = 50f;
		cameraController.ZoomSpeed = 10f;
		cameraController.UpdateCameraMinDist = 1f;

		SelectionController selection = main.AddComponent<SelectionController>();
		selection.SelectionRectangle = Texture("Selection Rectangle", 0f, 0f, new Rect());
		selection.SelectionRectangle.enabled = false;
		selection.ReadyForOrders = new AudioClip { name = "ReadyForOrders" };
		selection.AtYourCommand = new AudioClip { name = "AtYourCommand" };

		MenuController menu = main.AddComponent<MenuController>();
		menu.PositionAcknowledged = new AudioClip { name = "PositionAcknowledged" };
		menu.OnMyWay = new AudioClip { name = "OnMyWay" };

		main.AddComponent<Invasion>().BomberPrefab = bomber.transform;

		GameObject music = new GameObject("Music");
		music.transform.parent = main.transform;
		music.AddComponent<AudioSource>().clip = new AudioClip { name = "Game Music" };
		music.AddComponent<AudioFader>().Step = 0.5f;
	}

	// a ship prefab with its turrets: renderer, collider, engine, AI, armor and icon
	static GameObject Ship(string tag, string enemyTag, float hp, GameObject missile, Light explosion, GameObject icon, Material active, Material inactive) {
		// Prefab gives the ship scale 10 and a Renderer. The tag then equals the name, so each
		// ship type's enemyTag matches the other's tag: "Fighter" targets "Bomber" and the
		// reverse.
		GameObject ship = Prefab(tag, 10f);
		ship.tag = tag;
		ship.AddComponent<Collider>();
		ship.AddComponent<AudioSource>().clip = new AudioClip { name = "Engine" };
		ship.AddComponent<AudioFader>().Step = 1f;
		Engine engine = ship.AddComponent<Engine>();
		engine.enabled = false;
		engine.Rotation = 10f;
		engine.Acceleration = 40f;
		engine.MaxVelocity = 400f;
		FighterAI ai = ship.AddComponent<FighterAI>();
		ai.EnemyTag = enemyTag;
		ai.TargetMaxDistance = 600f;
		ai.LaserBeamMaxDistance = 400f;
		ai.LaserBeamDamage = 50f;
		ai.CoolDownTime = 2f;
		ai.MissilePrefab = missile.transform;
		ai.Rotation = 2f;
		Armor armor = ship.AddComponent<Armor>();
		armor.HP = hp;
		// This receives the explosion's Light component, not its GameObject, since the parameter
		// is a Light.
		armor.ExplosionPrefab = explosion;
		StarshipIcon shipIcon = ship.AddComponent<StarshipIcon>();
		shipIcon.IconPrefab = icon.transform;
		shipIcon.IconMaterialActive = active;
		shipIcon.IconMaterialInactive = inactive;

		// inside the hull, so that the ship's own collider does not block the beam
		GameObject laser = Child("LaserTurret", ship, new Vector3(0f, 0.25f, 0f));
		laser.AddComponent<AudioSource>().clip = new AudioClip { name = "Laser" };
		laser.AddComponent<AudioFader>().Step = 1f;
		Child("Laser Beam", laser, Vector3.zero).AddComponent<LineRenderer>().enabled = false;
		// A local x of ±0.5 puts each missile turret 5 world units to its side at the ship's scale
		// of 10.
		Child("MissileTurretL", ship, new Vector3(-0.5f, 0f, 0f));
		Child("MissileTurretR", ship, new Vector3(0.5f, 0f, 0f));
		return Player.Prefab(ship);
	}

	// a prefab with a renderer, at the given scale
	static GameObject Prefab(string name, float scale) {
		GameObject go = new GameObject(name);
		go.transform.localScale = Vector3.one * scale;
		go.AddComponent<Renderer>();
		return Player.Prefab(go);
	}

	/// <summary>
	/// The parent is set before localPosition, so the offset is read in the parent's space and is
	/// scaled with it. Because the parent setter keeps the world pose, setting the position first
	/// would leave the child at that world point instead.
	/// </summary>
	static GameObject Child(string name, GameObject parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject MainCamera() {
		GameObject main = new GameObject("Main Camera");
		// The "MainCamera" tag is what Unity's Camera.main looks for.
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		return main;
	}

	/// <summary>
	/// x and y are fractions of the screen, 0 to 1 from the lower left, which is how GUIText and
	/// GUITexture read their position.
	/// </summary>
	static GUIText Text(string name, float x, float y, TextAnchor anchor) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		GUIText text = go.AddComponent<GUIText>();
		text.anchor = anchor;
		return text;
	}

	static GUITexture Texture(string name, float x, float y, Rect pixelInset) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0f);
		GUITexture texture = go.AddComponent<GUITexture>();
		texture.pixelInset = pixelInset;
		return texture;
	}
}
