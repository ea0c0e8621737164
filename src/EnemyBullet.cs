using UnityEngine;

/// <summary>
/// Bullet that flies at its prefab velocity scaled by speed, then on hitting a valid target plays a
/// sound, spawns a particle, destroys itself and sends Hit with damage.
/// </summary>
public class EnemyBullet : MonoBehaviour {
	public AudioClip hitSound;
	public GameObject hitParticle;
	public int damage;
	public float speed;
	
	// Use this for initialization
	void Start () {
		// Scales the velocity the prefab or spawner already gave, so a zero starting velocity
		// stays zero whatever speed is.
		rigidbody.velocity *= speed;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 v = transform.position;
		
		transform.position = v;
		
		// always face direction of travel
		if(rigidbody.velocity.magnitude != 0) {
			transform.forward = rigidbody.velocity;
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		// To avoid triggering with probe because probe is a trigger too!
		if(collider.tag == "Probe") {
			return;
		}
		
		// The || binds after the &&, so a PlayerBullet-tagged object hits anything except probes,
		// while other bullets pass through enemies and other enemy bullets.
		if(collider.tag != "Enemy" && collider.tag != "EnemyBullet" || gameObject.tag == "PlayerBullet") {
		
			AudioSource.PlayClipAtPoint(hitSound, transform.position, 0.8f);
			
			if(hitParticle != null) {
				GameObject particle = Instantiate(hitParticle, transform.position, transform.rotation) as GameObject;
				Destroy (particle, 3f);
			}
			
			Destroy (gameObject);
			
			// Hit still reaches the target after Destroy, because Unity removes the object only at
			// the end of the frame.
			collider.gameObject.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
			
		}
		
		
	}
}
