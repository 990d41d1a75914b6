/*
 * Runs the title menu: it fades the music in on load, shows a start button and an options entry,
 * and cycles game settings kept in GameData when their rows are pressed. Update polls the mouse
 * each frame, and the uiReady flag re-arms only on a frame with no press, so each press acts once.
 * OnOptionChange rewrites the parallel Options and Values text arrays for the chosen page and
 * records that page in option. Pressing start sets the Loading state, after which Update fades the
 * music out and StartGame saves settings, resets counters and loads the game level.
 */
using UnityEngine;


public class TitleScreenController : MonoBehaviour {
	public GUITexture TitleTexture;
	public GUIText StartButton;
	public GUIText VersionString;
	public GUIText[] Options;
	public GUIText[] Values;
	public Font FontSmall;
	public Font FontNormal;
	public Font FontBig;
	public Font FontVeryBig;
	public Font KoreanFont;
	
	public enum Option {
		None, Main, Credits,
	}
	private Option option;
	private bool uiReady;
	
	private AudioFader audioFader;
	private float initialMusicVolume;
	
#region Messages
	void Awake () {
		// Keeps the inspector-set volume as the base that GameData.MusicVolume scales, then starts
		// silent so the fader can raise it.
		initialMusicVolume = camera.audio.volume;
		camera.audio.volume = 0;
		
		audioFader = GetComponent<AudioFader>();
		audioFader.State = AudioFader.AudioFaderState.FadeIn;
		// MusicVolume acts as tenths: a base of 0.8 with setting 5 gives 0.8 * 5 * 0.1 = 0.4.
		audioFader.MaxVolume = initialMusicVolume * GameData.MusicVolume * 0.1f;
		
		// Scale the title logo down for smaller resolutions
		if (Screen.width < 2048) {
			// A width of 1024 gives a ratio of 0.5, which halves both the size and the position of
			// the inset.
			float ratio = Screen.width / 2048f;
			Rect r = TitleTexture.pixelInset;
			r.width *= ratio;
			r.height *= ratio;
			r.x *= ratio;
			r.y *= ratio;
			TitleTexture.pixelInset = r;
		}
		
		// Update handles menu input only while the state is Running.
		GameData.State = GameData.GameState.Running;
	}
	
	void Start () {
		SwitchFont();
		OnOptionChange(Option.None);
	}
	
	// Update is called once per frame
	void Update () {
		switch(GameData.State) {
		case GameData.GameState.Loading:
			// Fade-out is requested every frame while loading, and the level loads only once the
			// volume has reached zero.
			audioFader.State = AudioFader.AudioFaderState.FadeOut;
			if (camera.audio.volume <= 0) {
				StartGame();
			}
			break;
		case GameData.GameState.Running:
			Vector2 pos = GetPos();
			
			// GetPos returns zero only while the button is up, so holding the button cannot repeat
			// an action; each branch below clears the flag.
			if (pos == Vector2.zero)
				uiReady = true;
			
			if (Input.GetKeyUp(KeyCode.Escape)) {
				if (option == Option.None) {
					Application.Quit();
				} else {
					OnOptionChange(Option.None);
				}
			} else if (StartButton.enabled && StartButton.HitTest(pos) && uiReady) {
				// Greys the button as feedback; the state change sends the next frame into the
				// Loading branch.
				StartButton.material.color = Color.grey;
				GameData.State = GameData.GameState.Loading;
			} else if (option == Option.None && Options[0].HitTest(pos) && uiReady) {
				uiReady = false;
				OnOptionChange(Option.Main);
			} else if (option != Option.None) {
				for (int i = 0; i < Options.Length; i++) {
					// The label or its value can be hit, so Options and Values must have the same
					// length and matching row order.
					if (Options[i].HitTest(pos) || Values[i].HitTest(pos)) {
						if (uiReady) {
							uiReady = false;
							// Rows are dispatched by their displayed text, so the row shift done
							// off mobile does not break matching.
							string text = Options[i].text;
							// With Gardevo set, the cycle is English, German, Korean, English;
							// without it, only English and German alternate.
							if (text == GameText.strLanguage) {
								if (GameData.Language == GameData.GameLanguage.German) {
									if (GameData.Gardevo) {
										GameData.Language = GameData.GameLanguage.Korean;
									} else {
										GameData.Language = GameData.GameLanguage.English;
									}
								} else if (GameData.Language == GameData.GameLanguage.Korean) {
									GameData.Language = GameData.GameLanguage.English;
								} else {
									GameData.Language = GameData.GameLanguage.German;
								}
								// The font is switched before the labels are rebuilt, so the text
								// in the new language renders with a suitable font.
								SwitchFont();
								OnOptionChange(Option.Main);
							} else if (text == GameText.strMusicVolume) {
								// Past the maximum, the value wraps to the minimum.
								GameData.MusicVolume++;
								if (GameData.MusicVolume > GameData.MaxMusicVolume) {
									GameData.MusicVolume = GameData.MinMusicVolume;
								}
								// The volume is set directly so the change is heard at once, and
								// the fader's ceiling is kept in step.
								camera.audio.volume = InitialAudioVolume * GameData.MusicVolume * 0.1f;
								audioFader.MaxVolume = camera.audio.volume;
								
								Values[i].text = GameData.MusicVolume.ToString();
							} else if (text == GameText.strSFXVolume) {
								GameData.SFXVolume++;
								if (GameData.SFXVolume > GameData.MaxSFXVolume) {
									GameData.SFXVolume = GameData.MinSFXVolume;
								}
								Values[i].text = GameData.SFXVolume.ToString();
							} else if (text == GameText.strPlanets && !GameData.Demo) {
								// The pre-increment goes first: at MaxPlanets the increment
								// exceeds it, and the value wraps to MinPlanets.
								GameData.Planets = (++GameData.Planets <= GameData.MaxPlanets ? GameData.Planets : GameData.MinPlanets);
								Values[i].text = GameData.Planets.ToString();
							} else if (text == GameText.strDuration && !GameData.Demo) {
								// Adds StepDuration and wraps to MinDuration once the total
								// exceeds MaxDuration.
								GameData.PlayTime = ((GameData.PlayTime += GameData.StepDuration) <= GameData.MaxDuration ? GameData.PlayTime : GameData.MinDuration);
								Values[i].text = GameData.PlayTime + GameText.strMin;
							} else if (text == GameText.strDifficulty && !GameData.Demo) {
								// The cycle is Easy, Normal, Hard, Easy; a value matching neither
								// Hard nor Normal moves to Normal.
								if (GameData.InvasionInterval == (int)GameData.Difficulty.Hard) {
									GameData.InvasionInterval = (int)GameData.Difficulty.Easy;
									Values[i].text = GameText.strEasy;
								} else if (GameData.InvasionInterval == (int)GameData.Difficulty.Normal) {
									GameData.InvasionInterval = (int)GameData.Difficulty.Hard;
									Values[i].text = GameText.strHard;
								} else {
									GameData.InvasionInterval = (int)GameData.Difficulty.Normal;
									Values[i].text = GameText.strNormal;
								}
							} else if (text == GameText.strModifierButton) {
								// Only 0 and 1 are written, and any nonzero value is treated as
								// right.
								if (GameData.ModifierButtonPos == 0) {
									GameData.ModifierButtonPos = 1;
									Values[i].text = GameText.strRight;
								} else {
									GameData.ModifierButtonPos = 0;
									Values[i].text = GameText.strLeft;
								}
							} else if (text == GameText.strCredits) {
								OnOptionChange(Option.Credits);
							} else if (text == GameText.strBack) {
								// Back on the credits page returns to options; on the options page
								// it returns to the title page.
								if (option == Option.Credits) {
									OnOptionChange(Option.Main);
								} else {
									OnOptionChange(Option.None);
								}
							}
						}
					}
				}
			}
			break;
		}
	}
	
#endregion
	
#region Properties
	/// <summary>
	/// This is the base volume captured in Awake before muting.
	/// </summary>
	public float  InitialAudioVolume { get { return initialMusicVolume; }}
	
#endregion
	
#region function
	/// <summary>
	/// A zero vector means no press, and Update relies on this to re-arm uiReady.
	/// </summary>
	public static Vector2 GetPos() {
		Vector2 pos = Vector2.zero;
		if(Input.GetMouseButton(0)) {
			pos = Input.mousePosition;
		}
		return pos;
	}
	
	public void OnOptionChange(Option o) {
		switch(o) {
		case Option.None:
			TitleTexture.enabled = true;
			StartButton.enabled = true;
			StartButton.text = GameText.strStart;
			// The title page uses only row 0, as the options entry, and blanks all other rows.
			Options[0].text = GameText.strOptions;
			Values[0].text = string.Empty;
			for (int i = 1; i < Options.Length; i++) {
				Options[i].text = string.Empty;
				Values[i].text = string.Empty;
			}
			break;
		case Option.Main:
			TitleTexture.enabled = false;
			StartButton.enabled = false;
			// This page needs at least nine rows in each array.
			Options[0].text = GameText.strBack;
			Options[1].text = GameText.strCredits;
			Options[2].text = GameText.strModifierButton;
			Options[3].text = GameText.strLanguage;
			Options[4].text = GameText.strSFXVolume;
			Options[5].text = GameText.strMusicVolume;
			Options[6].text = GameText.strPlanets;
			Options[7].text = GameText.strDuration;
			Options[8].text = GameText.strDifficulty;
			
			Values[0].text = string.Empty;
			Values[1].text = string.Empty;
			Values[2].text = ControlButtonPos;
			Values[3].text = Language;
			Values[4].text = GameData.SFXVolume.ToString();
			Values[5].text = GameData.MusicVolume.ToString();
			Values[6].text = GameData.Planets.ToString();
			Values[7].text = GameData.PlayTime + GameText.strMin;
			Values[8].text = Difficulty;
			
			// These three rows also ignore presses in demo mode.
			if (GameData.Demo) {
				Values[6].text += GameText.strDemo;
				Values[7].text += GameText.strDemo;
				Values[8].text += GameText.strDemo;
			}
			
			// Off mobile, each row from index 3 moves up one, which drops the modifier-button row
			// at index 2; for example, index 2 takes Language and index 7 takes Difficulty, and
			// the last row is blanked.
			if (!GameData.Mobile) {
				for (int i = 2; i < Options.Length-1; i++) {
					Options[i].text = Options[i+1].text;
					Values[i].text = Values[i+1].text;
				}
				Options[Options.Length - 1].text = string.Empty;
				Values[Values.Length - 1].text = string.Empty;
			}
			break;
		case Option.Credits:
			// Rows 0 and 1 keep the Back and Credits labels, and the credits text goes into
			// Values[1].
			for (int i = 2; i < Options.Length; i++) {
				Options[i].text = string.Empty;
				Values[i].text = string.Empty;
			}
			Values[1].text = GameText.strCreditsText1;
			if (GameData.Gardevo) {
				Values[1].text += "\n\n" + GameText.strCreditsText2;
			}
			break;
		}
		// The page is recorded after the texts are set; Update reads it for Escape and Back.
		option = o;
	}
	
	string ControlButtonPos {
		get {
			if (GameData.ModifierButtonPos == 0) {
				return GameText.strLeft;
			} else {
				return GameText.strRight;
			}
		}
	}
	
	string Difficulty {
		get {
			// Any value other than Easy or Normal is shown as Hard.
			if (GameData.InvasionInterval == (int)GameData.Difficulty.Easy) {
				return GameText.strEasy;
			} else if (GameData.InvasionInterval == (int)GameData.Difficulty.Normal) {
				return GameText.strNormal;
			} else {
				return GameText.strHard;
			}
		}
	}
	
	string Language {
		get {
			if (GameData.Language == GameData.GameLanguage.German) {
				return GameText.strGerman;
			} else if (GameData.Language == GameData.GameLanguage.Korean) {
				return GameText.strKorean;
			} else {
				return GameText.strEnglish;
			}
		}
	}
	
	void StartGame () {
		// Settings are saved before the counters are reset and the level is loaded.
		GameData.Save();
		
		GameData.FighterBuilt = 0;
		GameData.FighterDestroyed = 0;
		GameData.Bomber = 0;
		GameData.BomberDestroyed = 0;
		Application.LoadLevel((int)GameData.Level.Game);
	}
	
	void SwitchFont() {
		if (GameData.Language == GameData.GameLanguage.Korean) {
			for (int i = 0; i < Options.Length; i++) {
				Options[i].font = KoreanFont;
			}
		} else {
			// no Korean font left from a previous language
			for (int i = 0; i < Options.Length; i++) {
				// Value texts never get the Korean font, so copying their fonts restores the
				// labels' normal font.
				Options[i].font = Values[i].font;
			}
			if (Screen.width < 800) {
				StartButton.font = FontNormal;
				for (int i = 0; i < Options.Length; i++) {
					Options[i].font = FontSmall;
					Values[i].font = FontSmall;
				}
			}
			
			// once: the offsets are doubled with the big fonts
			if (Screen.width >= 2048 && StartButton.font != FontVeryBig) {
				StartButton.font = FontVeryBig;
				VersionString.font = FontSmall;
				for (int i = 0; i < Options.Length; i++) {
					Vector2 p = Options[i].pixelOffset;
					Options[i].font = Values[i].font = FontBig;
					Options[i].pixelOffset = Values[i].pixelOffset = new Vector2(p.x, p.y*2);
				}
			}
		}
	}
#endregion
}
