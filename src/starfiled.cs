/*
 * Keeps the object parked far off until a tagged Event reports trigger state 1, then pins it to
 * the camera at a fixed offset. When an event reports state 2 with the player within 32 units, it
 * eases 100 units toward -x and parks again. isActive holds the phase: 0 idle, 1 following, 2
 * leaving.
 */
using UnityEngine;

public class starfiled : MonoBehaviour {
	
	Vector3 offset = Vector3.zero;
	Vector3 velocity = Vector3.zero;
	Vector3 targetOffset = Vector3.zero;
	Vector3 targetPos = Vector3.zero;
	Vector3 playerPos = Vector3.zero;
	GameObject player;
	GameObject[] events;
	FollowPlayer cam;
	Vector3 eventPos;
	int isActive;
	int currentEventFlag;

	// Use this for initialization
	void Start () {
		events = GameObject.FindGameObjectsWithTag ("Event");
		cam = (FollowPlayer)FindObjectOfType(typeof(FollowPlayer));
		player = GameObject.FindGameObjectWithTag ("Player");
		offset = Vector3.zero;
		offset = new Vector3 (-16f, -3f, -10f);
		eventPos = Vector3.zero;
		targetOffset = new Vector3 (-100f, 0f, 0f);
		transform.position = new Vector3(-1000f,0f,0f);
	
	}
	
	// Update is called once per frame
	void Update () {

		if (player != null) {
			playerPos = player.transform.position;
		}
		foreach (GameObject curEvent in events) {

			// Stops the event that just activated the object from also starting its exit on the
			// same pass.
			bool justActivated = false;

			if(curEvent.GetComponent<surviveEvent>().isTriggered() == 1 || curEvent.GetComponent<ClearAll>().isTriggered() == 1) {

				if(isActive == 0){
					transform.position = cam.transform.position+offset;
					isActive = 1;
					justActivated = true;
				}
			}

			if (!justActivated && isActive == 1) {
					
				if(curEvent.GetComponent<surviveEvent>().isTriggered() == 2 || curEvent.GetComponent<ClearAll>().isTriggered() == 2) {

					float dist = Vector3.Distance(curEvent.transform.position, playerPos);
					
					if(dist < 32f){
						isActive = 2;
						targetPos = transform.position + targetOffset;
					}
				}
			}

			if (isActive == 1) {
				transform.position = cam.transform.position+ offset;
			}

			if (isActive == 2) {
			
						// A 10-second smooth time makes the exit slow; below 1.5 units from the
						// target, it returns to idle.
						transform.position = Vector3.SmoothDamp (transform.position, targetPos, ref velocity, 10f);

						if( Vector3.Distance(transform.position, targetPos) < 1.5f){
						isActive = 0;
						}
			}
		}
	
	}
}
