using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public float speed = 1;

	// Use this for initialization
	void Start () {
	
		renderer.material.color = Color.blue;
	}
	
	// Update is called once per frame
	void Update () {
		// Axes are scaled separately, so diagonal input moves up to about 1.41 × speed.
		float translationX = InputController.GetAxis("Horizontal")*speed* Time.deltaTime;
		float translationZ = InputController.GetAxis("Vertical")*speed* Time.deltaTime;
		
		Vector3 movement = new Vector3(translationX,0,translationZ);
		
		transform.position += movement;
	}
}
