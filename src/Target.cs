using UnityEngine;

public class Target : Weapon {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the cursor's point on the world plane y = 0.
		transform.position = MousePos();
	}
}
