/*
 * Fires a bullet at MouseDir while Fire1 is held, spaced by fireDelay seconds. Holding Fire2 sets
 * the cooldown to 0.65 s first each frame, so Fire1 shots are blocked.
 */
using UnityEngine;

public class Gun : Weapon {
	
	public GameObject bullet;
	public float fireDelay;

	private float timer;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if (timer > 0f)
			timer -= Time.deltaTime;
		
		if (InputController.GetButton("Fire2"))
			timer = 0.65f;
		
		if (InputController.GetButton("Fire1")) {
			Fire();
			
			
		}
	}
	
	void Fire() {
		
		if (timer > 0f)
			return;
		
		timer = fireDelay;
		
		GameObject b = (GameObject)Instantiate(bullet, transform.position, Quaternion.Euler(0, 0, 0));
		b.rigidbody.velocity = MouseDir(transform.position);
		
	}
}
