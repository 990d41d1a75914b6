/*
 * Runs the game screen. Awake sizes fonts, buttons and volumes for the screen and places the
 * camera. Start begins a round, opening paused on help for a first-time player. Update dispatches
 * on the shared GameData.State. While running, it splits input between selection, commands and the
 * camera, counts down the clock and checks for defeat. While paused or finished, it waits for the
 * on-screen buttons. Pause and Finished switch one monitor panel between help, the close-up view
 * and results, and set the state Update reads on the next frame.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
	public Camera CloseUpCamera;

	public GUIText TimeLabel;
	public GUIText ContinueButton;
	public GUIText NewGameButton;
	public GUIText HelpButton;
	public GUITexture ModifierButton;
	public GUITexture ModifierButtonInlay;

	public GUITexture Monitor;
	public GUIText MonitorText;

	public Font FontBig;
	public Font TextFontSmall;
	public Font TextFontTiny;
	public Font TextFontKorean;
	public Font TextFontKoreanSmall;
	public Font TextFontKoreanTiny;

	public float SecondsRemaining
	{
		get;
		set;
	}

	/// <summary>
	/// Cleared whenever a press triggers a button, and set again by Update only after the mouse
	/// button or finger is lifted. Holding down therefore cannot fire a second button or start
	/// moving the camera.
	/// </summary>
	public static bool UIReady = true;

	private float timer;
	private Transform myTransform;
	private float cameraButtonTimeStamp;
	private AudioFader audioFader;
	private StarSystem starSystem;
	private SelectionController selectionController;
	private MenuController menuController;
	private CameraController cameraController;
	private Rect initialMonitorRect;
	private bool ctrlButton;

	
	void Awake()
	{
		myTransform = transform;

		selectionController = GetComponent<SelectionController>();
		menuController = GetComponent<MenuController>();
		cameraController = GetComponent<CameraController>();

		if (GameData.Mobile)
		{
			if (Screen.width > 800) // @ 960 3/4 of 1280
			{
				Rect pixelInset = ModifierButton.pixelInset;
				float scale = (Screen.width / 800);
				Rect newRect = new Rect(20, 20, pixelInset.width * scale, pixelInset.height * scale);

				ModifierButton.pixelInset = newRect;
				ModifierButtonInlay.pixelInset = newRect;
			}
		}
		else
		{
			// turn off the modifier button
			ModifierButton.enabled = false;
			ModifierButtonInlay.enabled = false;
		}
		
		// An orthographic size of half the screen height makes one GUI-camera world unit match one
		// pixel vertically.
		myTransform.Find("/GUI Camera").camera.orthographicSize = Screen.height / 2;
			
		if (Screen.width < 800) // shitty iPhone version
		{
			TimeLabel.font = TextFontSmall;
			
			if (GameData.Language == GameData.GameLanguage.Korean)
			{
				MonitorText.font = TextFontKoreanSmall;
				ContinueButton.font = TextFontKoreanSmall;
				NewGameButton.font = TextFontKoreanSmall;
			}
			else
			{
				ContinueButton.font = TextFontTiny;
				NewGameButton.font = TextFontTiny;
				HelpButton.font = TextFontTiny;
			}
		}
		else
		{

			if (GameData.Language == GameData.GameLanguage.Korean)
			{
				MonitorText.font = TextFontKoreanSmall;
				ContinueButton.font = TextFontKorean;
				NewGameButton.font = TextFontKorean;
			}
		
			if (Screen.width >= 2048) // retina display
			{
				ContinueButton.font = FontBig;
				Vector2 pixelOffset = ContinueButton.pixelOffset;
				ContinueButton.pixelOffset = new Vector2(pixelOffset.x, pixelOffset.y * 2);
				NewGameButton.font = FontBig;
				TimeLabel.font = FontBig;
				HelpButton.font = FontBig;

				MonitorText.font = TextFontSmall;
				Monitor.pixelInset = new Rect(20, -400, 600, 380);
			}
		}
		
		initialMonitorRect = Monitor.pixelInset;
		ContinueButton.text = GameText.strContinue;
		NewGameButton.text = GameText.strMainMenu;
		ContinueButton.enabled = false;
		NewGameButton.enabled = false;
		
		// The settings range from 0 to 10 and scale the volume already set on the component, so a
		// setting of 7 plays at 70 percent of it.
		audio.volume *= GameData.SFXVolume * 0.1f;
		
		Transform music = myTransform.FindChild("Music");
		music.audio.volume *= GameData.MusicVolume * 0.1f;
		audioFader = music.GetComponent<AudioFader>();
		// Read after scaling, so the fader's maximum is the player's scaled level rather than the
		// component's original one.
		audioFader.MaxVolume = music.audio.volume;
		
		starSystem = GetComponent<StarSystem>();
		
		// Places the camera at the homeworld, faces the system center, then backs off 3000 units
		// along that line, leaving the homeworld between camera and center.
		Planet homeworld = starSystem.Homeworld;
		myTransform.position = homeworld.transform.position;
		myTransform.LookAt(starSystem.Center);
		myTransform.Translate(myTransform.forward * -3000, Space.World);
		
		// random deviation from target
		float deviation = Random.Range(-5f, 5f);
		// A random yaw of up to 5 degrees either way around the center, then a fixed 5-degree tilt
		// about the camera's right axis, so each round opens from a slightly different angle.
		myTransform.RotateAround(starSystem.Center, Vector3.up, deviation);
		myTransform.RotateAround(starSystem.Center, myTransform.right, 5);
		
		// move it to the left side for lefties
		if (GameData.Mobile && GameData.ModifierButtonPos != 0)
		{
			Transform buttonTransform = ModifierButton.transform;
			
			Vector3 pos = buttonTransform.position;
			buttonTransform.position = new Vector3(1, pos.x, pos.z);
			Rect tRect = buttonTransform.guiTexture.pixelInset;
			buttonTransform.guiTexture.pixelInset = new Rect(-(tRect.width + tRect.x), tRect.y, tRect.width, tRect.height);
			
			buttonTransform = ModifierButtonInlay.transform;
			buttonTransform.position = new Vector3(1, pos.x, pos.z);
			buttonTransform.guiTexture.pixelInset = new Rect(-(tRect.width + tRect.x), tRect.y, tRect.width, tRect.height);
			
			buttonTransform = HelpButton.transform;
			pos = buttonTransform.position;
			pos = new Vector3(0, pos.y, pos.z);
			buttonTransform.position = pos;
			HelpButton.pixelOffset = new Vector2(20, 0);
			HelpButton.anchor = TextAnchor.LowerLeft;
			HelpButton.alignment = TextAlignment.Left;
		}
	}
	
	void Start()
	{
		cameraController.InitializeCamera();
		
		StartGame();
		
		// A flag of 1 means first launch. It is cleared at once, the clock label is filled once,
		// and the game opens paused on the help screen instead of running.
		if (GameData.FirstTimePlayer == 1)
		{
			GameData.FirstTimePlayer = 0;
			
			UpdateTime();
			Pause(true);
		}
		else
			GameData.State = GameData.GameState.Running;
	}
	
	void Update()
	{
		Vector2 pos = Vector2.zero;
		bool hit = false;

		// mouse or finger is touching the screen
		if (Input.GetMouseButton(0))
			pos = Input.mousePosition;
		else
			UIReady = true;
		
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
			ctrlButton = true;
		else
			ctrlButton = false;
		
		switch (GameData.State)
		{
			case GameData.GameState.Paused:
			{
				UpdatePaused(pos);
			}
			break;
			case GameData.GameState.Finished:
			{
				UpdateStatistics(pos);
			}
			break;
			case GameData.GameState.Running:
			{
				// android-compatible ESC key
				if (Input.GetKeyUp(KeyCode.Menu) || Input.GetKeyUp(KeyCode.Escape))
				{
					// Returns immediately so nothing else runs in the frame that pauses.
					Pause(true);
					return;
				}

				// update unit selection
				if (!ctrlButton)
				{
					selectionController.UpdateSelection(true);
				}
				else if (ctrlButton && !hit)
				{
					// With Ctrl held, a selection hit, or a command hit when units are selected,
					// is kept in hit. This sends the camera down the UpdateCamera(true) branch and
					// stops the help button from taking the same press.
					hit = selectionController.UpdateSelection(false);
					
					if (!hit)
						selectionController.ResetSelectionRectangle();
			
					// update unit commands
					if (selectionController.Selected > 0)
						hit = menuController.UpdateCommand(pos);
				}

				if (!ctrlButton && !hit && UIReady)
				{
					// update camera
					hit = cameraController.UpdateCamera(false);
				}
				else
					cameraController.UpdateCamera(true);
				
				// check for defeat
				CheckDefeat();
				
				// update time
				UpdateTime();
				
				if (!hit && HelpButton.HitTest(pos) && UIReady)
				{
					UIReady = false;
					Pause(true);
				}
			}
			break;
		}
	}
	
	void OnApplicationPause(bool pause)
	{
		// Called for both pausing and resuming, but it only pauses a running game; resuming is
		// left to Continue or Escape.
		if (GameData.State == GameData.GameState.Running)
			Pause(true);
	}
	
	// start next game with default values
	public void InitializeHomeworld()
	{
		Planet homeworld = starSystem.Homeworld;
		homeworld.Colonize();
		
		homeworld.Colonized = 100;
		for (int i = 0; i < 3; i++)
			homeworld.AddShip();
	}
	
	private void CheckDefeat()
	{
		// Defeat needs two things: every built fighter destroyed, and no planet with any
		// colonization left. A single colonized planet keeps the round going.
		if (GameData.FighterDestroyed == GameData.FighterBuilt)
		{
			bool survivor = false;
			for (int i = 0; i < starSystem.Planets.Length; i++)
			{
				if (starSystem.Planets[i].Colonized > 0)
				{
					survivor = true;
					break;
				}
			}
			
			if (!survivor)
				Finished();
		}
	}
	
	private void StartGame()
	{
		MonitorText.enabled = false;
		TimeLabel.enabled = true;
		// Minutes to seconds: a 10-minute setting starts the clock at 600.
		SecondsRemaining = GameData.PlayTime * 60; // convert value to seconds
		
		InitializeHomeworld();
		
		CloseUpCameraController closeUpController = CloseUpCamera.GetComponent<CloseUpCameraController>();
		closeUpController.InitializeCamera();
		closeUpController.SetTarget(starSystem.Homeworld.transform);
		
		GetComponent<Invasion>().StartInvasion(GameData.InvasionInterval);
	}
	
	private void UpdateTime()
	{
		SecondsRemaining -= Time.deltaTime;
		
		if (SecondsRemaining <= 0)
		{
			// Clamped so the label never shows a negative time. Finished moves the state out of
			// Running, so this branch runs once per round.
			SecondsRemaining = 0;
			TimeLabel.text = "0:00";
			Finished();
		}
		else
		{
			// Example: 125.4 seconds left gives 125 % 60 = 5, padded to "05", and floor(125.4 /
			// 60) = 2, so the label reads 2:05.
			int remainder = Mathf.FloorToInt(SecondsRemaining) % 60;
			string seconds = remainder >= 10 ? remainder.ToString() : "0" + remainder.ToString();
			TimeLabel.text = Mathf.Floor(SecondsRemaining / 60) + ":" + seconds;
		}
	}
	
	private void UpdatePaused(Vector2 pos)
	{
		// Escape resumes without any tap. The Continue tap needs UIReady and clears it, so the
		// same press cannot reach the help button once the game is running again.
		if (Input.GetKeyUp(KeyCode.Escape) || (ContinueButton.HitTest(pos) && UIReady))
		{
			UIReady = false;
			Pause(false);
		}
		else if (NewGameButton.HitTest(pos) && UIReady)
		{
			UIReady = false;
			
			ContinueButton.material.color = Color.grey;
			NewGameButton.material.color = Color.grey;
			
			// Loading has no case in Update, so this component ignores input while the title level
			// loads.
			Application.LoadLevel((int)GameData.Level.Title);
			GameData.State = GameData.GameState.Loading;
		}
	}
	
	private void UpdateStatistics(Vector2 pos)
	{
		if (timer > 0)
		{
			timer -= Time.deltaTime;
		}
		else if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu) || (NewGameButton.HitTest(pos) && UIReady))
		{
			UIReady = false;
			
			NewGameButton.material.color = Color.grey;
			
			Application.LoadLevel((int)GameData.Level.Title);
			GameData.State = GameData.GameState.Loading;
		}
	}

	private void Pause(bool pause)
	{
		if (pause)
		{
			AudioListener.pause = true; // pause everything
			
			if (GameData.Mobile)
			{
				ModifierButton.enabled = false;
				ModifierButtonInlay.enabled = false;
			}
			
			// Restores the monitor to the rect saved at the end of Awake, after the
			// device-specific layout, since resuming gives it the close-up camera's rect.
			Monitor.pixelInset = initialMonitorRect;
			MonitorText.text = GameText.strHelp;
			MonitorText.enabled = true;
			CloseUpCamera.enabled = false;
			HelpButton.enabled = false;
			ContinueButton.enabled = true;
			NewGameButton.enabled = true;
			
			GameData.State = GameData.GameState.Paused;
		}
		else
		{
			if (GameData.Mobile)
				ModifierButton.enabled = true;
			
			Monitor.pixelInset = CloseUpCamera.GetComponent<CloseUpCameraController>().MonitorRect;
			MonitorText.text = string.Empty;
			MonitorText.enabled = false;
			CloseUpCamera.enabled = true;
			HelpButton.enabled = true;
			AudioListener.pause = false; // resume
			ContinueButton.enabled = false;
			NewGameButton.enabled = false;
			
			GameData.State = GameData.GameState.Running;
		}
	}
	
	// show statistics
	private void Finished()
	{
		audioFader.State = AudioFader.AudioFaderState.FadeOut;

		Planet[] planets = starSystem.Planets;
		float colonized = 0;
		
		for (int i = 0; i < planets.Length; i++)
			colonized += planets[i].Colonized;

		// Average colonization over all planets, on the same 0-to-100 scale as the homeworld's
		// starting 100.
		colonized /= planets.Length;
		// Security averages the percentage of starlanes discovered with average colonization. For
		// example, 6 of 8 lanes (75) and an average of 45 gives (75 + 45) / 2 = 60, grade C.
		float security = (((float)GameData.StarlanesDiscovered / GameData.Starlanes) * 100f + colonized) / 2f;
		string grade = string.Empty;
		if (security >= 90f)
			grade = "A";
		else if (security >= 80f)
			grade = "B";
		else if (security >= 60f)
			grade = "C";
		else if (security >= 40f)
			grade = "D";
		else if (security >= 20f)
			grade = "E";
		else
			grade = "F";
		
		CloseUpCamera.enabled = false;

		// The results reuse the monitor panel at its initial size: one labelled line for
		// starlanes, one for defense, then the rating.
		Monitor.pixelInset = initialMonitorRect;
		MonitorText.text = GameText.strStarlanesDiscovered + GameText.strDelimiter1;
		MonitorText.text += GameData.StarlanesDiscovered + "/" + GameData.Starlanes + "\n";
		MonitorText.text += GameText.strStarSystemDefended + GameText.strDelimiter1;
		MonitorText.text += Mathf.FloorToInt(colonized) + "%\n\n";
		MonitorText.text += GameText.strRating + GameText.strDelimiter1 + grade;
		
		if (GameData.Demo)
			MonitorText.text += "\n\n" + GameText.strDemoThankYou;
		
		MonitorText.enabled = true;
		
		if (GameData.Mobile)
		{
			ModifierButton.enabled = false;
			ModifierButtonInlay.enabled = false;
		}
		
		HelpButton.enabled = false;
		NewGameButton.enabled = true;
		
		// For two seconds UpdateStatistics ignores input before the results can be dismissed.
		timer = 2;
		GameData.State = GameData.GameState.Finished;
	}
}
