/*
 * Runs combat for a ship while its Engine is stopped. Update fires a continuous laser at the
 * target, and UpdateAI launches a missile every two seconds, alternating between the left and
 * right turrets. When the target becomes invalid, a Fighter re-targets its engine around the
 * orbited planet near that target and drops it. Fighters then find a new target through
 * CheckTarget, which takes the first visible enemy orbiting the same planet. IsValidTarget chooses
 * laser or missile range by the position passed in.
 */
using UnityEngine;

public class FighterAI : MonoBehaviour {

	public string EnemyTag;
	public float TargetMaxDistance;
	public float LaserBeamMaxDistance;
	public float LaserBeamDamage;
	public float CoolDownTime;
	public Transform MissilePrefab;
	public float Rotation;
	
	private enum NextTurret { Left, Right }
	private Transform myTransform;
	private Renderer myRenderer;
	private LineRenderer laserBeam;
	private Transform laserTurret;
	private Transform missileTurretL;
	private Transform missileTurretR;
	private Transform target;
	public Transform Target {
		get { return target; }
	}
	private AudioFader audioFader;
	private Engine myEngine;
	private NextTurret nextTurret;
	
	void Awake () {
		// cache values
		myTransform = transform;
		myRenderer = renderer;
		myEngine = GetComponent<Engine>();
		laserTurret = myTransform.Find("LaserTurret");
		missileTurretL = myTransform.Find("MissileTurretL");
		missileTurretR = myTransform.Find("MissileTurretR");
		laserBeam = laserTurret.Find("Laser Beam").GetComponent<LineRenderer>();
		// sfx
		audioFader = laserTurret.GetComponent<AudioFader>();
		audioFader.audio.clip = laserTurret.audio.clip;
		audioFader.MaxVolume = GameData.SFXVolume;
		audio.volume = 0.0f;
		// no target
		target = null;
		// invoke rapid missiles, but slowing the check frequency
		InvokeRepeating("UpdateAI", 2, 2);
	}
	
	void Update() {
		if (GameData.State == GameData.GameState.Running && myRenderer.enabled) {
			// laser beam resetting
			laserBeam.SetPosition(0, laserTurret.position);
			laserBeam.SetPosition(1, laserTurret.position);
			laserBeam.enabled = false;
			// fire laser beam only if stopped
			if (target && !myEngine.enabled) {
				bool valid = IsValidTarget(laserTurret.position, target);
				if (valid){
					laserBeam.SetPosition(1, target.position);
					laserBeam.enabled = true;
					audioFader.State = AudioFader.AudioFaderState.FadeIn;
					// Damage with effect of destroying invader ship in time delta time
					target.SendMessage("AddDamage", LaserBeamDamage * Time.deltaTime);
				}
				else
					// when not valid
					audioFader.State = AudioFader.AudioFaderState.FadeOut;
			}
		}
		else {
			laserBeam.enabled = false;
			audioFader.State = AudioFader.AudioFaderState.FadeOut;
		}
	}
	
	public bool CheckTarget() {
		GameObject[] list = GameObject.FindGameObjectsWithTag(EnemyTag);
		// Enemies with no Engine never match, and neither do any enemies when this ship is not in
		// orbit. The search returns on the first match.
		for (int i = 0; i < list.Length; i++) {
			Transform t = list[i].transform;
			if (t.renderer.enabled) {
				Engine otherEngine = t.GetComponent<Engine>();
				// and in same colony
				if (otherEngine && myEngine.InOrbit && otherEngine.InOrbit == myEngine.InOrbit) {
					// found a enemy!
					target = t;
					return true;
				}
			}
		}
		return false;
	}
	
	public bool IsValidTarget(Vector3 pos, Transform t) {
		// enemy out of screen?
		if (!t.renderer.enabled)
			return false;
		
		// calculate this each loop because of deltaTime dependent damage effect
		RaycastHit hit;
		// Calls from the laser turret position use LaserBeamMaxDistance and are the only ones that
		// get the line-of-sight raycast. Any other position uses TargetMaxDistance.
		float distToTest = (pos == laserTurret.position) ? LaserBeamMaxDistance : TargetMaxDistance;
		// out of range
		if (Vector3.Distance(pos, t.transform.position) > distToTest)
			return false;
		// enemy already destroyed?
		if (t.GetComponent<Armor>().HP <= 0)
			return false;
		// hidden behind plannets/stars?
		if (pos == laserTurret.position)
			if (Physics.Raycast(pos, t.position - pos, out hit))
				if (hit.transform != t)
					return false;
		
		return true;
	}
	
	private void UpdateAI() {
		if (GameData.State == GameData.GameState.Running && myRenderer.enabled && !myEngine.enabled) {
			if (target) {
				if (IsValidTarget(myTransform.position, target)) {
					// nextTurret starts at its default value, Left, so the first missile leaves
					// from the left turret.
					if (nextTurret == NextTurret.Left) {
						LaunchMissile(missileTurretL.position, target);
						nextTurret = NextTurret.Right;
					} else {
						LaunchMissile(missileTurretR.position, target);
						nextTurret = NextTurret.Left;
					}
				}
				else {
					// The lost target is passed as seek, so SetTarget rejects any point around the
					// planet farther than TargetMaxDistance from it. The engine then stays stopped
					// this tick.
					if (myTransform.tag == "Fighter" && myEngine.InOrbit)
						myEngine.SetTarget(myEngine.InOrbit.transform, myEngine.InOrbit.OrbitDistance, target, TargetMaxDistance);
					// search a new enemy next time
					target = null;
				}
			}
			else if (myTransform.tag == "Fighter")
				CheckTarget();
		}
	}
	
	private void LaunchMissile(Vector3 startPos, Transform target) {
		Transform m = Instantiate(MissilePrefab, startPos, Quaternion.identity) as Transform;
		Missile missile = m.GetComponent<Missile>();
		missile.Target = target;
		// The missile is turned to face the ship's forward direction before Launch is sent.
		m.forward = myTransform.forward;
		m.SendMessage("Launch");
	}
}
