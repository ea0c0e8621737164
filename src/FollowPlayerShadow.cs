using UnityEngine;

public class FollowPlayerShadow : MonoBehaviour {
	
	public GameObject whoToTrack;
	private Vector3 offset;
	
	// Use this for initialization
	void Start() {
		// Captured once, so the shadow keeps its starting offset from the target, height included.
		offset = whoToTrack.transform.position - gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update() {
		gameObject.transform.position = whoToTrack.transform.position - offset;
	}
	
	void FixedUpdate() {
		
	}
}
