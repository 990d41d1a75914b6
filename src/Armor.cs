/*
 * Tracks hit points, and the first time damage takes them to zero it hides the object and spawns
 * an explosion light sized to it. It then counts the loss by tag, removes the icon, detaches any
 * close-up camera and destroys the object four seconds later.
 */
using UnityEngine;

public class Armor : MonoBehaviour {
	
	public float HP;
	public Light ExplosionPrefab;
	
	public void AddDamage(float dp)  {
		HP -= dp;
		if (HP <= 0) {
			HP = 0;
			// Explode turns the renderer off, so this check makes it run only once. Later hits
			// just hold HP at zero.
			if (renderer.enabled)
				Explode();
		}
	}
	
	private void Explode() {
		collider.enabled = false;
		renderer.enabled = false;
		Light explosion = Instantiate(ExplosionPrefab, transform.position, transform.rotation) as Light;
		explosion.GetComponent<Explosion>().Range = renderer.bounds.size.magnitude * 3;
		
		if (tag == "Bomber")
			GameData.BomberDestroyed++;
		
		else if (tag == "Fighter") {
			// shutdown QGate
			GetComponent<ColonizerModule>().Shutdown();
			// shutdown selection
			PlayerShip p = GetComponent<PlayerShip>();
			p.Selected = false;
			p.SelectionMarker.renderer.enabled = false;
			GameData.FighterDestroyed++;
		}
		
		// shutdown icon
		StarshipIcon icon = GetComponent<StarshipIcon>();
		icon.IconRenderer.enabled = false;
		icon.enabled = false;
		Destroy(icon);
		// close up camera cleanup
		if (transform.Find("CloseUp Camera"))
			transform.Find("CloseUp Camera").parent = null;
				
		Destroy(gameObject, 4f);
	}			
}
