/*
 * Tracks an enemy's health, which Hit messages lower. Once health reaches zero or below, it
 * schedules the object for destruction 0.3 seconds later, sends the player a score chosen by
 * object name, and disables itself so the score is sent once.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour {
	
	public float maxHealth;
	public GameObject death;
	public float timeToDestruction;
		
	private GameObject player;
	private float health;
	private AudioClip hitSound;
	private bool isBoss;
	
	void Start() {
		health = maxHealth;
		// The death effect's scale copies this object's x scale, capped at 3; a scale of 5 gives a
		// 3x3x3 effect, while 1.2 stays 1.2.
		float poof = Mathf.Min(this.transform.localScale.x, 3.0f);
		if(death == null)
		{
			Debug.LogError("Select object for enemy death");
		}
		death.transform.localScale = new Vector3(poof, poof, poof);
	}
	
	void Update () {			
		player = GameObject.FindGameObjectWithTag("Player");
		
		if (health <= 0)
		{
			Destroy(this.gameObject, 0.3f);
			if(player)
			{
				// Names are matched with and without the (Clone) suffix Unity adds to instantiated
				// copies; any other name dies without scoring.
				if (this.gameObject.name == "Basic Enemy" || this.gameObject.name == "Basic Enemy(Clone)")
				{
					player.SendMessage("AddScore", 100);
				}
				else if (this.gameObject.name == "Enemy Homing Missile" || this.gameObject.name == "Enemy Homing Missile(Clone)")
				{
					player.SendMessage("AddScore", 200);
				}
				else if (this.gameObject.name == "Suicide_Bomber" || this.gameObject.name == "Suicide_Bomber(Clone)")
				{
					player.SendMessage("AddScore", 150);
				}
				else if (this.gameObject.name == "Tank" || this.gameObject.name == "Tank(Clone)")
				{
					player.SendMessage("AddScore", 300);
				}
			}
			enabled = false;
		}
	}
	
	
	void Hit (int damage)
	{
		HitWithoutFlash(damage);
		// General architecture problem. Only called if hit enemy, not boss!!
		this.gameObject.SendMessage("StartFlashing", SendMessageOptions.DontRequireReceiver);
		if (isBoss)
		{
			Debug.LogError("This will be deprecated after Beta. Don't use this.");
			gameObject.SendMessage("OnChangeHealthBarSize", new Vector2(health, maxHealth));
		}
	}
	
	/**
	 * Apply hit without flashing the object
	 */
	void HitWithoutFlash (int damage)
	{
		health -= damage;
		
	}
	
	public float GetHP()
	{
		return health;
	}
	
	void Explode()
	{
		Vector3 pos;
		pos = new Vector3();
		// Random.Range with integer bounds excludes the maximum, so the offset is a whole number
		// from -3 to 2 on x and z.
		pos.x = transform.position.x + Random.Range(-3,3);
		pos.y = transform.position.y + 1.0f;
		pos.z = transform.position.z + Random.Range(-3,3);
		GameObject particle = Instantiate(GetComponent<Boss>().bossDeathParticle, pos, Quaternion.identity) as GameObject;
		AudioSource.PlayClipAtPoint(GetComponent<Boss>().hitSound, pos, 0.8f);
		Destroy(particle, 0.5f);
	}
}
