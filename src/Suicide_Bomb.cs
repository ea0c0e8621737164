/*
 * When a Player-tagged collider enters, plays a sound, spawns a hit particle that lasts 3 seconds,
 * sends Hit with m_damage to the player and destroys itself.
 */
using UnityEngine;

public class Suicide_Bomb : MonoBehaviour {
	
	public AudioClip m_hitSound;
	public GameObject m_hitParticle;
	public int m_damage;
	
	void Start () {
	
	}
	void Update () {
	
	}
	void OnTriggerEnter(Collider collider)
	{
		if (collider.tag != "Player")
			return;

		AudioSource.PlayClipAtPoint(m_hitSound, transform.position);


		//create the particle
		GameObject particle = Instantiate(m_hitParticle, transform.position, transform.rotation) as GameObject;
		Destroy(particle, 3);

		collider.gameObject.SendMessage("Hit", m_damage, SendMessageOptions.DontRequireReceiver);

		Destroy(gameObject);
	}
}
