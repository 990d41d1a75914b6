/*
 * Each frame moves the audio volume toward MaxVolume or MinVolume by Step per second, clamping at
 * that bound. It switches to Paused on the frame after the bound is reached, and Paused leaves the
 * volume alone.
 */
using UnityEngine;

public class AudioFader : MonoBehaviour {

	public float MinVolume;
	public float MaxVolume;
	public float Step;
	public enum AudioFaderState { Paused, FadeIn, FadeOut }
	public AudioFaderState State;

	// Update is called once per frame
	void Update () {
		float delta = Step * Time.deltaTime;
		switch (State) {
		case AudioFaderState.FadeIn:
			if (audio.volume < MaxVolume) 
				audio.volume = (audio.volume + delta > MaxVolume) ? MaxVolume : audio.volume + delta;
			else 
				State = AudioFaderState.Paused;
			break;
		case AudioFaderState.FadeOut:
			if (audio.volume > MinVolume) 
				audio.volume = (audio.volume - delta < MinVolume) ? MinVolume : audio.volume - delta;
			else 
				State = AudioFaderState.Paused;
			break;
		default:
			break;
		}
	}	
}
