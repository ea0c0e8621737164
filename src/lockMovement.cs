using UnityEngine;

public class lockMovement : MonoBehaviour {

	Quaternion ro;
	Vector3 loc = Vector3.zero;

	// Use this for initialization
	void Start () {

		ro = transform.rotation;
		loc = transform.position;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Runs after every Update, so any movement applied this frame is undone and the object stays
	/// at its starting pose.
	/// </summary>
	void LateUpdate(){

		transform.position = loc;
		transform.rotation = ro;

	}
}
