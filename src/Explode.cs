/*
 * Blows up an object some time after it gets a HealthZero message. The first HealthZero arms a
 * timer and plays the particle system, and Update counts the timer down. When it runs out,
 * Explosion plays the sound, spawns the effect, and damages or pushes everything within
 * explosionRadius, and then the object is destroyed.
 */
using UnityEngine;

public class Explode : MonoBehaviour {
	
	bool timerBegin = false;
	
	public AudioClip explodeSound;
	public GameObject explosionEffect;
	
	public float explosionRadius = 10;
	public float explosionForce = 150;
	public float upwardForce = 3;
	public float damageToOthers = 500;
	
	public float timeBeforeExplode = 3;
	public bool randTimeBeforeExplode = true;
	
	private float timer = 3;
	
	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
		if (timerBegin) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				Explosion();
				
				timerBegin = false;
				Destroy(gameObject);
			}
			
		}
	}
	
	void HealthZero() {
		// Later HealthZero messages are ignored once the timer is armed.
		if (timerBegin) return;
		timerBegin = true;
		
		timer = timeBeforeExplode;
		// Random delay between 70% and 100% of timeBeforeExplode: 3 gives 2.1 to 3 seconds.
		if (randTimeBeforeExplode) timer = Random.Range(timeBeforeExplode * 0.7f, timeBeforeExplode);
		
		particleSystem.Play();
	}
	
	void Explosion() {
		AudioSource.PlayClipAtPoint(explodeSound, transform.position);
		Instantiate(explosionEffect, transform.position, Quaternion.identity);
		Debug.Log("barrel exploded");
		Collider[] hits = Physics.OverlapSphere(gameObject.transform.position, explosionRadius);
		for (int i = 0; i < hits.Length; i++) {
			// A player hit takes distance-scaled damage but no force, and the damage goes to the
			// first object found by the Player tag.
			if (hits[i].gameObject.tag == "Player") {
				Debug.Log("Explosion affected player! Health dropping.");
				// InverseLerp maps 0..radius to 0..1, clamped, so the damage falls from full at the
				// barrel to none at the radius. With radius 10, a player 2 away and damage 500, Hit
				// gets 400.
				float falloff = 1f - Mathf.InverseLerp(0f, explosionRadius, Vector3.Distance(hits[i].gameObject.transform.position, gameObject.transform.position));
				GameObject.FindGameObjectWithTag("Player").SendMessage("Hit", damageToOthers * falloff, SendMessageOptions.DontRequireReceiver);
				continue;
			}
			
			// Other hits need a rigidbody and must not be this object; they get force and scaled
			// damage, and "Destructible Environment" takes it through HitWithoutFlash.
			if (hits[i].gameObject != gameObject && hits[i].rigidbody) {
				
				hits[i].gameObject.rigidbody.AddExplosionForce(explosionForce, transform.position, explosionRadius, upwardForce);
				float falloff = 1f - Mathf.InverseLerp(0f, explosionRadius, Vector3.Distance(hits[i].gameObject.transform.position, gameObject.transform.position));
				if (hits[i].gameObject.tag == "Destructible Environment") {
					hits[i].gameObject.SendMessage("HitWithoutFlash", damageToOthers * falloff, SendMessageOptions.DontRequireReceiver);
				}
				else {
					hits[i].gameObject.SendMessage("Hit", damageToOthers * falloff, SendMessageOptions.DontRequireReceiver);
				}
				// Every pushed object is also sent BreakIt.
				hits[i].gameObject.SendMessage("BreakIt", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
