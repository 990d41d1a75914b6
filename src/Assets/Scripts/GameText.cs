/*
 * Holds the interface text as static strings that the rest of the game reads directly, for example
 * UIController for its buttons, help screen and results. English and German each overwrite the
 * same set of strings in place. GameData calls one of them from Restore and from the Language
 * setter, so these strings stay null until one of those has run. Switching language only changes
 * what is read afterwards: text already copied into a GUI element keeps its old value.
 */
using UnityEngine;

public class GameText : MonoBehaviour
{
	public static string strBack;
	public static string strCredits;
	public static string strCreditsText1;
	public static string strCreditsText2;
	public static string strContinue;
	public static string strDemo;
	public static string strDemoThankYou;
	public static string strDifficulty;
	public static string strDuration;
	public static string strEasy;
	public static string strEnglish;
	public static string strKorean;
	public static string strGerman;
	public static string strHard;
	public static string strHelp;
	public static string strLanguage;
	public static string strLeft;
	public static string strMainMenu;
	public static string strMin;
	public static string strModifierButton;
	public static string strMusicVolume;
	public static string strNext;
	public static string strNormal;
	public static string strPlanets;
	public static string strRating;
	public static string strRight;
	public static string strSFXVolume;
	public static string strStarlanesDiscovered;
	public static string strStarSystemDefended;
	public static string strStart;
	public static string strStatistics;
	public static string strOptions;
	/// <summary>
	/// Placed between a label and its value when the results text is composed, producing lines such
	/// as "Rating: A".
	/// </summary>
	public static string strDelimiter1;
	
	public static void English()
	{
		strBack = "Back";
		strContinue = "Continue";
		strCredits = "Credits";
		strCreditsText1 = "Created by\n\nAlex Example\n\nMusic\n\nSam Sample";
		strCreditsText2 = "Korean Translation\n\nGardevo, Inc.";
		strDemo = " (Demo)";
		strDemoThankYou = "Thank you for playing!";
		strDifficulty = "Difficulty";
		strDuration = "Duration";
		strEasy = "Easy";
		strEnglish = "English";
		strGerman = "German";
		strHard = "Hard";
		// This is the touch-oriented help text. The assignment further down replaces it before the
		// method returns, so callers only see the mouse and keyboard version.
		strHelp = "Objectives:\n- Discover Starlanes.\n- Defend star system.\n\nControls:\n- Switch camera target: Tap.\n- Rotate camera: Pan.\n- Zoom: Pinch/Spread.\n- Select: 'Control Button'-Pan.\n- Send: 'Control Button'-Tap.";
		strKorean = "Korean";
		strLanguage = "Language";
		strLeft = "Left";
		strMainMenu = "Main Menu";
		// Begins with a space so it reads correctly when appended after a number.
		strMin = " min";
		strModifierButton = "Control Button";
		strMusicVolume = "Music Volume";
		strNext = "Next";
		strNormal = "Normal";
		strOptions = "Options";
		strPlanets = "Planets";
		strRating = "Rating";
		strRight = "Right";
		strSFXVolume = "SFX Volume";
		strStarlanesDiscovered = "Starlanes discovered";
		strStarSystemDefended = "Star system defended";
		strStart = "Touch to start";

		strDelimiter1 = ": ";
		// Overrides the help text and start label set above with the mouse and keyboard wording,
		// which is what stays in place.
		strHelp = "Objectives:\n- Discover Starlanes.\n- Defend star system.\n\nControls:\n- Switch camera target: LMB-Click.\n- Rotate camera: LMB-Move.\n- Zoom: Mousewheel or zoom keys.\n- Select: Ctrl-LMB-Move.\n- Send: Ctrl-LMB-Click.";
		strStart = "Start";
	}
	
	public static void German()
	{
		// Assigns the same fields as English, so switching either way replaces each of those
		// strings.
		strBack = "Zurück";
		strContinue = "Fortsetzen";
		strCredits = "Mitwirkende";
		strCreditsText1 = "Erstellt von\n\nAlex Example\n\nMusik\n\nSam Sample";
		strCreditsText2 = "Koreanische Übersetzung\n\nGardevo, Inc.";
		strDemo = " (Demo)";
		strDemoThankYou = "Danke fürs Spielen!";
		strDifficulty = "Schwierigkeit";
		strDuration = "Dauer";
		strEasy = "Einfach";
		strEnglish = "Englisch";
		strGerman = "Deutsch";
		strHard = "Schwierig";
		strHelp = "Ziele:\n- Entdecke Sternenstrassen.\n- Verteidige das Sternsystem.\n\nSteuerung:\n- Kameraziel wechseln: Antippen.\n- Kamera drehen: Bewegen.\n- Zoom: Auf- zuziehen.\n- Auswahl: Steuerfeld + Bewegen.\n- Aussenden: Steuerfeld + Antippen.";
		strKorean = "Koreanisch";
		strLanguage = "Sprache";
		strLeft = "Links";
		strMainMenu = "Hauptmenü";
		strMin = " min";
		strModifierButton = "Steuerfeld";
		strMusicVolume = "Musiklautstärke";
		strNext = "Weiter";
		strNormal = "Normal";
		strOptions = "Optionen";
		strPlanets = "Planeten";
		strRating = "Bewertung";
		strRight = "Rechts";
		strSFXVolume = "Effektlautstärke";
		strStarlanesDiscovered = "Sternenstrassen entdeckt";
		strStarSystemDefended = "Sternsystem verteidigt";
		strStart = "Zum Starten berühren";
		
		strDelimiter1 = ": ";
		// As in English, this later help text and start label replace the touch wording set above.
		strHelp = "Ziele:\n- Entdecke Sternenstrassen.\n- Verteidige das Sternsystem.\n\nSteuerung:\n- Kameraziel wechseln: LMT-Klick.\n- Kamera drehen: LMT-Bewegen.\n- Zoom: Mausrad oder Zoom-Tasten.\n- Auswahl: Strg(Ctrl)-LMT-Bewegen.\n- Aussenden: Strg(Ctrl)-LMT-Klick.";
		strStart = "Start";
	}
	
	public static void Korean()
	{
	}
}
