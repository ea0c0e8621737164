using UnityEngine;

public class eMissile : MonoBehaviour {

	public AudioClip hitSound;
	public GameObject hitParticle;
		
	public int damage;
	public float speed;

	public float accel;
	public float friction;

	private GameObject target;

	void Start () {
		// Scales the starting velocity by speed, then flattens it so missiles stay on the ground
		// plane.
		rigidbody.velocity *= speed;
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
	}
	
	void Update () {
		GameObject player = GameObject.FindGameObjectWithTag("Player");

		//return if the player does not exist (dead)
		if (player == null) return;
	
		//Update when the tag is Enemy
		//set target to be player
		if (gameObject.CompareTag("EnemyBullet")) {
			target = player;
		}
		//Update when the tag is Player
		//check to find the nearest enemy
		else if (gameObject.CompareTag("PlayerBullet")) {
			GameObject bestTarget = null;
			
			// Picks the enemy closest to the player, not to the missile; squared distances avoid
			// the square root.
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject enemy in enemies) {
				if (bestTarget == null) {
					bestTarget = enemy;
				} else if (Vector3.SqrMagnitude(player.transform.position - enemy.transform.position)
				          <	Vector3.SqrMagnitude(player.transform.position - bestTarget.transform.position)) {
					bestTarget = enemy;
				}
			}
			
			target = bestTarget;
		}

		//return if no target exist
		if (target == null) return;

		//get an accelleration just like input movement of the user
		Vector3 force = (target.transform.position - transform.position).normalized * accel * Time.deltaTime;
		//add friction * velocity and the acceleration
		rigidbody.velocity = rigidbody.velocity * friction + force;
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
		// Points the missile along its flattened travel direction.
		transform.LookAt(transform.position + rigidbody.velocity);
	}


	//if the missile was given a target
	public void SetTarget(GameObject obj) {
		// Launches straight at obj at full speed, flattened; obj must not be null.
		Vector3 moveVec = (obj.transform.position - transform.position).normalized * speed;
		moveVec.y = 0;
		rigidbody.velocity = moveVec;
		target = obj;
	}

    public void OnTriggerEnter(Collider collider)
    {
        // Probe triggers never stop or damage a missile.
        if(collider.tag=="Probe")
        {
            return;
        }

		// Enemy missiles pass through enemies and other enemy bullets; player missiles hit
		// anything that is not a Probe.
		if ((collider.tag != "Enemy" && collider.tag != "EnemyBullet") || gameObject.tag == "PlayerBullet") {
			AudioSource.PlayClipAtPoint(hitSound, transform.position, 0.8f);
	        Object particle = Instantiate(hitParticle, this.transform.position, this.transform.rotation);
	        Destroy(particle, 3.0f);
	        Destroy(this.gameObject);
	        // Hit is sent after Destroy is queued; the missile object still exists for the rest of
	        // this frame.
	        collider.gameObject.SendMessage("Hit", damage, SendMessageOptions.DontRequireReceiver);
		}
	}

}
