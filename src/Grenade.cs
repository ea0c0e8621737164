/*
 * Flies a grenade at constant speed across the horizontal plane toward p1. It explodes once, on
 * touching an Enemy-tagged object or after 1.3 times its expected flight time. The launcher sets
 * p1 and calls Boost right after spawning, and the stored multiplier scales both blast radius and
 * particle size. The blast sends Hit with damage to in-range objects tagged Enemy, Destructible
 * Environment or Boss, and to EnemyBullet objects on one layer.
 */
using UnityEngine;

public class Grenade : MonoBehaviour {
	
	public AudioClip hitSound;
	public GameObject hitParticle;
	public int damage;
	public float explodeRadius;
	
	public float speed;
	
	public Vector3 p1;
	
	private float time;
	private float travelTime;
	
	private Vector3 p0;
	
	/// <summary>
	/// Set only by Boost. It multiplies both explodeRadius and the particle start size in Explode.
	/// </summary>
	private float multiplier;
	
	private float PI = Mathf.PI;
	
	private bool exploded;
	
	// Use this for initialization
	void Start () {
		p0 = transform.position;
		
		Vector2 startXY = new Vector2(transform.position.x, transform.position.z);
		Vector2 destinationXY = new Vector2(p1.x, p1.z);
		// Only x and z are used, so the height of p1 is ignored and the launch velocity has no
		// vertical part.
		Vector2 velocity = (destinationXY - startXY).normalized * speed;
		
		float distance = (destinationXY - startXY).magnitude;
		// For example, a start at (0,0,0), p1 at (30,5,40) and speed 10 give a distance of 50 and
		// a travelTime of 5 s, so the Update failsafe triggers at 6.5 s.
		travelTime = distance / speed;
		
		Vector3 v;
		v.x = velocity.x;
		v.y = 0f;
		v.z = velocity.y;
		
		rigidbody.velocity = v;
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		
		// failsafe, boost the trajectory a little bit
		// stop the grenade from flying too far along
		if(time >= travelTime * 1.3f) {
			Debug.Log("Grenade took too long to hit an enemy, explode!");
			Explode ();
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		
		if(collider.tag == "Enemy") {
			Debug.Log("Grenade triggered with something, explode!");
			Explode ();
		}
	}
	
	
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "Enemy") {
			Debug.Log("Grenade collided with something, explode!");
			Explode ();
		}
	}
	
	void Explode () {
		
		// Destroy is deferred, so a second trigger or collision in the same step must not explode again.
		if(exploded) {
			return;
		}
		exploded = true;
		
		if(hitSound != null) {
			AudioSource.PlayClipAtPoint(hitSound, transform.position, 0.8f);
		}
		
		if(hitParticle != null) {
			
			GameObject particle = Instantiate(hitParticle, transform.position, transform.rotation) as GameObject;
			// The copy's start size is the prefab's size times multiplier, so a boost of 2 doubles
			// the visible blast.
			particle.GetComponent<ParticleSystem>().startSize = (hitParticle.GetComponent<ParticleSystem>().startSize * multiplier);
			Destroy (particle, 3f);
		}
		
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");
		for(int i = 0; i < objs.Length; i++) {
			// Range is the 3D distance from the grenade to each object's pivot. BroadcastMessage
			// delivers Hit to the object and its children, and receivers that lack it are ignored.
			if((objs[i].transform.position - transform.position).magnitude <= (explodeRadius * multiplier)) {
				objs[i].BroadcastMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// now break the environment
		
		objs = GameObject.FindGameObjectsWithTag("Destructible Environment");
		for(int i = 0; i < objs.Length; i++) {
			if((objs[i].transform.position - transform.position).magnitude <= (explodeRadius * multiplier)) {
				objs[i].BroadcastMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		//kill boss if he is in the range
		
		objs = GameObject.FindGameObjectsWithTag("Boss");
		for(int i = 0; i < objs.Length; i++) {
			if((objs[i].transform.position - transform.position).magnitude <= (explodeRadius * multiplier)) {
				objs[i].BroadcastMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		objs = GameObject.FindGameObjectsWithTag("EnemyBullet");
		// Only enemy bullets on this layer can be destroyed by the blast; others with the same tag
		// are skipped.
		int layerDestroyable = LayerMask.NameToLayer("Destructable Enemy Weapon");
		for(int i = 0; i < objs.Length; i++) {
			if(objs[i].layer == layerDestroyable) {
				if((objs[i].transform.position - transform.position).magnitude <= (explodeRadius * multiplier)) {
					objs[i].BroadcastMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		Destroy(gameObject);
	}
	
	// boost the damage and range of explosion
	public void Boost(float multiply) {
		multiplier = multiply;
	}
}
