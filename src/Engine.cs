/*
 * Flies the object toward Destination. Update speeds it up to a cap while turning toward the
 * point, then slows it, records a target planet as InOrbit and disables itself on arrival.
 * SetTarget picks a random point around a target and assigns Destination. That setter sphere-casts
 * the path, and if a planet or star blocks it, inserts a waypoint beside the obstacle and keeps
 * the real goal in finalDestination. Engine sound fades in while moving and fades out when
 * stopping or hidden.
 */
using UnityEngine;

public class Engine : MonoBehaviour {
	
	public float Rotation;
	public float Acceleration;
	public float MaxVelocity;
	private float maxVelocity;
	public Planet InOrbit {
		get; set;
	}
	private float velocity;
	private Vector3 destination;
	public Vector3 Destination {
		get { return destination; }
		set {
			// Update reads Vector3.zero in finalDestination as "no pending goal", so a clear path
			// leaves nothing to resume.
			finalDestination = Vector3.zero;
			destination = value;
			// prevent selecting itself
			collider.enabled = false;
			// if raycast hit object, stop before it
			RaycastHit hit;
			Vector3 dir = destination - myTransform.position;
			// The cast stops one ship radius short of the destination.
			if (Physics.SphereCast (myTransform.position, radius, dir, out hit, dir.magnitude - radius)) {
				Transform hitTransform = hit.transform;
				if (hitTransform.tag == "Planet" || hitTransform.tag == "Star") {
					Planet hitPlanet = hitTransform.GetComponent<Planet>();
					// calculate destination
					Quaternion q = Quaternion.AngleAxis(45, Vector3.up);
					// The waypoint is the surface normal turned 45 degrees about world up and
					// pushed out by OrbitDistance minus Radius. For example, 300 minus 100 places
					// it 200 units from the hit point.
					Vector3 newDest = q * hit.normal;
					newDest = hit.point + newDest * (hitPlanet.OrbitDistance - hitPlanet.Radius);
					// if seek prevent loop by checking the forward destination instead
					if (seekTarget == null ||
						seekTarget != null && Vector3.Distance(newDest, seekTarget.position) > seekDist)
						finalDestination = destination;
					destination = newDest;
				}
			}
			// reenable collider
			collider.enabled = true;
		}
	}

	private AudioFader audioFader;
	private Renderer myRenderer;
	private Transform myTransform;
	private float radius;
	private Vector3 finalDestination;
	private Transform seekTarget;
	private float seekDist;
	public Transform Target {
		get; set;
	}
	
	void Awake() {
		maxVelocity = MaxVelocity;
		destination = Vector3.zero;
		finalDestination = Vector3.zero;
		myRenderer = renderer;
		myTransform = transform;		
		// audio
		audioFader = GetComponent<AudioFader>();
		audioFader.audio.clip = audio.clip;
		audio.volume = 0.0f;
		audioFader.MaxVolume = GameData.SFXVolume;
		// Half the renderer's x extent is used as the sphere-cast radius in Destination.
		radius = myRenderer.bounds.extents.x;
	}

	void Update() {
		if (GameData.State == GameData.GameState.Running && myRenderer.enabled) {			
			float dist = Vector3.Distance(myTransform.position, Destination);
			
			// The arrival window is velocity times Acceleration times deltaTime. For example, 50
			// times 2 times 0.02 is 2 units.
			if (dist <= velocity * Acceleration * Time.deltaTime) {
				if (finalDestination != Vector3.zero)
					Destination = finalDestination;
				else {
					// stopping
					audioFader.State = AudioFader.AudioFaderState.FadeOut;
					// desacelerate
					velocity -= Acceleration;
					if (velocity <= 0.0f) { 
						velocity = 0.0f;
						
						// if planet, set orbit position as well
						if (Target && Target.tag == "Planet")
							InOrbit = Target.GetComponent<Planet>();
	
						// arrived at destination
						enabled = false;
					}
				}
			}
			// accelerating
			else {
				audioFader.State = AudioFader.AudioFaderState.FadeIn;
				if (velocity < maxVelocity)
					velocity = (velocity + Acceleration * Time.deltaTime < maxVelocity) ? velocity + Acceleration * Time.deltaTime : maxVelocity;
				UpdateRotation();
			}
			// update position
			myTransform.Translate(Vector3.forward * velocity * Time.deltaTime);
		}
		// ship not seen
		else {
			audioFader.State = AudioFader.AudioFaderState.FadeOut;
		}
	}
	
	public bool SetTarget(Transform t, float distance, Transform seek = null, float seekDistance = 0) {
		Target = t;
		// if seek, redefine destination if it's too far away from seekTarget
		seekTarget = seek;
		seekDist = seekDistance;
		// A point farther than seekDistance from the seek target is rejected with false. Target
		// and the seek fields are already updated at that point, but Destination and enabled are
		// not.
		Vector3 dest = t.position + Random.onUnitSphere * distance;
		if (seekTarget && Vector3.Distance(dest, seekTarget.position) > seekDistance)
			return false;
		
		Destination = dest;
		maxVelocity = MaxVelocity;
		
		// check for starlane to increase orbit to planet velocity
		if (t.tag == "Planet" && InOrbit) {
			int from = InOrbit.Index;
			int to = t.GetComponent<Planet>().Index;
			// A starlane from the orbited planet raises the cap by 10%, so MaxVelocity 100 becomes
			// 110. A negative Index is skipped.
			if (to >= 0) { // planet?
				StarSystem starSystem = Camera.main.GetComponent<StarSystem>();
				if (starSystem.HasStarlane(from, to))
					maxVelocity = MaxVelocity * 1.1f;
			}
		}
		enabled = true;
		
		return true;
	}
	
	private void UpdateRotation() {
		Quaternion newRotation = Quaternion.LookRotation(destination - myTransform.position);
		// Slerp by Rotation times deltaTime turns part of the way each frame, so the heading eases
		// toward the destination.
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation, newRotation, Time.deltaTime * Rotation);
	}
}
