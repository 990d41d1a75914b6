/*
 * Grows the light's range by Velocity per second until it reaches Range, dimming it in proportion
 * so the intensity reaches zero at Range. The object destroys itself when its sound clip ends.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public float Range {
		get; set;
	}
	
	public float Velocity;
	
	private Light myLight;
	private float initialIntensity;
	
	void Awake() {
		audio.volume = GameData.SFXVolume;
	}
	
	void OnDestroy() {
		audio.volume = 0;
	}
	
	void Start () {
		myLight = gameObject.light;
		initialIntensity = myLight.intensity;
		// self destroy
		Destroy(gameObject, audio.clip.length);
	}
	
	void Update () {
		if (myLight.range < Range) {
			myLight.range += Velocity * Time.deltaTime;
			myLight.intensity -= initialIntensity / Range * Velocity * Time.deltaTime;
		}
	}
}
