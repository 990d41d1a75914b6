/*
 * Keeps settings and per-round counters in static fields so every scene shares them. Restore reads
 * the settings from PlayerPrefs, using the current field values as defaults, and snaps difficulty
 * and duration onto allowed values; Save writes them back. The language and first-time flag are
 * written by their own property setters instead. Restore also loads the GameText strings through
 * Language, so it has to run before any screen reads text. The counters at the end feed the defeat
 * check and the final rating.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
	public static int ModifierButtonPos;

	/// <summary>
	/// The values also serve as the invasion interval handed to the invasion at game start, so Easy
	/// carries the largest number and Hard the smallest.
	/// </summary>
	public enum Difficulty
	{
		Easy = 15,
		Normal = 10,
		Hard = 7
	}
	
	public static float InvasionInterval = (int)Difficulty.Normal;	// default for NORMAL mode
	
	public static readonly int MinDuration = 5;		// minutes
	public static readonly int MaxDuration = 15;
	public static readonly int StepDuration = 5;
	public static int PlayTime = 5;
	
	public static readonly int MinPlanets = 10;		// number of planets per star system
	public static readonly int MaxPlanets = 15;
	public static int Planets = 10;
	
	public static readonly int MinMusicVolume;
	public static readonly int MaxMusicVolume = 10;
	public static int MusicVolume = 10;
	
	public static readonly int MinSFXVolume;
	public static readonly int MaxSFXVolume = 10;
	public static int SFXVolume = 10;
	
	public enum GameLanguage
	{
		Default = -1,
		English = 0,
		German = 10,
		Korean = 20
	}
	
	public enum GameState
	{
		Running,
		Loading,
		Paused,
		Finished
	}
	
	public enum Level
	{
		Loading,
		Title,
		Game
	}
	
	public static GameState State = GameState.Paused;
	
	private static readonly int firstTimePlayer = 1;
	
	private static readonly string musicVolumeKey = "mvol";
	private static readonly string sfxVolumeKey = "sfx";
	private static readonly string languageKey = "lang";
	private static readonly string modifierButtonKey = "modb";
	private static readonly string firstTimePlayerKey = "ftp_122";
	
	// Difficulty & Duration
	private static readonly string invasionIntervalKey = "ir";
	private static readonly string playTimeKey = "t";
	
	private static readonly string planetsKey = "planets";
	
	public static bool Demo
	{
		get { return false; }
	}
	
	public static int FirstTimePlayer
	{
		// A missing key reads as 1, so a fresh install counts as a first-time player until
		// something stores 0.
		get { return PlayerPrefs.GetInt(firstTimePlayerKey, firstTimePlayer); }
		set { PlayerPrefs.SetInt(firstTimePlayerKey, value); }
	}
	
	public static void Restore()
	{
		if (Language == GameLanguage.German)
			GameText.German();
		else
			GameText.English();

		MusicVolume = PlayerPrefs.GetInt(musicVolumeKey, MusicVolume);
		SFXVolume = PlayerPrefs.GetInt(sfxVolumeKey, SFXVolume);
		ModifierButtonPos = PlayerPrefs.GetInt(modifierButtonKey, ModifierButtonPos);

		InvasionInterval = PlayerPrefs.GetFloat(invasionIntervalKey, InvasionInterval);
		// Any stored value other than exactly Normal is snapped to the nearest extreme: for
		// example 8.5 becomes Hard (7) and 12 becomes Easy (15).
		if (InvasionInterval < (int)Difficulty.Normal)
			InvasionInterval = (int)Difficulty.Hard;
		else if (InvasionInterval > (int)Difficulty.Normal)
			InvasionInterval = (int)Difficulty.Easy;
		
		PlayTime = PlayerPrefs.GetInt(playTimeKey, PlayTime);
		// Clamps to the duration range, so a stored 3 becomes 5, 20 becomes 15, and 10 is kept.
		if (PlayTime <= MinDuration)
			PlayTime = MinDuration;
		else if (PlayTime >= MaxDuration)
			PlayTime = MaxDuration;
		
		Planets = PlayerPrefs.GetInt(planetsKey, Planets);
	}
	
	public static void Save()
	{
		PlayerPrefs.SetInt(musicVolumeKey, MusicVolume);
		PlayerPrefs.SetInt(sfxVolumeKey, SFXVolume);
		PlayerPrefs.SetInt(modifierButtonKey, ModifierButtonPos);

		PlayerPrefs.SetFloat(invasionIntervalKey, InvasionInterval);
		PlayerPrefs.SetInt(playTimeKey, PlayTime);
		
		PlayerPrefs.SetInt(planetsKey, Planets);
	}

	public static GameLanguage Language
	{
		get
		{
			// -1 means no choice is stored yet. On that first read the system language decides:
			// German if the device is German, English otherwise. The result is written back so
			// later reads skip detection.
			int result = PlayerPrefs.GetInt(languageKey, -1);
			if (result == -1)
			{
				SystemLanguage l = Application.systemLanguage;
				
				if (l == SystemLanguage.German)
					result = (int)GameLanguage.German;
				else
					result = (int)GameLanguage.English;

				PlayerPrefs.SetInt(languageKey, result);
			}
			
			return (GameLanguage)result;
		}
		
		set
		{
			if (value == GameLanguage.German)
			{
				GameText.German();
				PlayerPrefs.SetInt(languageKey, (int)GameLanguage.German);
			}
			else
			{
				GameText.English();
				PlayerPrefs.SetInt(languageKey, (int)GameLanguage.English);
			}
		}
	}

	public static bool Mobile
	{
		get { return false; }
	}
	
	public static bool Gardevo
	{
		get { return false; }
	}
	
	public static int FighterBuilt;
	public static int FighterDestroyed;
	public static int Bomber;
	public static int BomberDestroyed;
	public static int Starlanes;
	public static int StarlanesDiscovered;
}
