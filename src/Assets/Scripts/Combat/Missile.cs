using UnityEngine;

/// <summary>
/// Homing missile: once launched it flies to its target and damages it on arrival.
/// </summary>
public class Missile : MonoBehaviour {

	public float Speed;
	public float Damage;

	public Transform Target {
		get; set;
	}

	private Transform myTransform;

	void Awake () {
		myTransform = transform;
		// wait for the launch
		enabled = false;
	}

	void Launch () {
		enabled = true;
	}

	void Update () {
		// target already gone
		if (!Target) {
			Destroy(gameObject);
			return;
		}
		float step = Speed * Time.deltaTime;
		if (Vector3.Distance(myTransform.position, Target.position) <= step) {
			// Armor.AddDamage for ships, Planet.AddDamage for colonies
			Target.SendMessage("AddDamage", Damage);
			Destroy(gameObject);
		}
		else {
			myTransform.LookAt(Target);
			myTransform.Translate(Vector3.forward * step);
		}
	}
}
