/*
 * Bounces the object between origin and dest; arriving exactly at either point flips check, which
 * picks the next target.
 */
using UnityEngine;

public class movingBlkTest : MonoBehaviour {

	public Transform origin;
	public Transform dest;
	public float speed;
	public bool check = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (transform.position == origin.position) {
			
			check = true;
			Debug.Log("at origin");
			
		} 
		if (transform.position == dest.position) {
			
			check = false;
			Debug.Log("at dest");
		}
		// Steps speed units per frame; check starts false, so the first trip is toward origin.
		if (check == true) {
			
			transform.position = Vector3.MoveTowards(transform.position, dest.position, speed);
		} else {
			
			transform.position = Vector3.MoveTowards(transform.position, origin.position, speed);
			
		}
	}
}
