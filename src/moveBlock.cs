using UnityEngine;

public class moveBlock : MonoBehaviour {

	public Transform origin;
	public Transform dest;
	public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Nothing in this class calls these; they move only when invoked from elsewhere.
	/// </summary>
	void MoveBridgeAway(){

		// speed is a distance per call, not per second, so the step size depends on how often this
		// is invoked.
		transform.position = Vector3.MoveTowards (transform.position, dest.position, speed);

	}

	void MoveBridgeBack(){
		
		transform.position = Vector3.MoveTowards(transform.position, origin.position, speed);
		
	}
}
