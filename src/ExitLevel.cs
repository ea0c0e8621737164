/*
 * Ends the level when the player touches this object by broadcasting "game state level won" and
 * fading the camera fully through iTween; the collision path also destroys the object.
 */
using UnityEngine;

public class ExitLevel : MonoBehaviour {
	// Use this for initialization
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {
		
	}
	
	/// <summary>
	/// The trigger path keeps the object, so every entry by the player broadcasts again.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		if (collider.tag != "Player")
			return;
		
		Messenger.Broadcast("game state level won");
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(iTween.Hash("amount", 1f));
	}
	
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag != "Player")
			return;
		
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(iTween.Hash("amount", 1f));
		
		Messenger.Broadcast("game state level won");
		Destroy(gameObject);
	}
}
