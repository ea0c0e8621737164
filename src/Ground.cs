using UnityEngine;

public class Ground : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Tints this renderer's own material green at start.
		renderer.material.color = Color.green;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
