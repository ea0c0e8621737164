/*
 * Keeps the camera trailing a target: Start records the camera's offset from it, and each
 * LateUpdate eases toward target plus that offset, then faces the target.
 */
using UnityEngine;

public class DungeonCamera : MonoBehaviour {
	public GameObject target;
	Vector3 offset;
	public float damping = 1;
	
	// Use this for initialization
	void Start () 
	{
			offset = transform.position - target.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void LateUpdate()
	{
			Vector3 desiredPosition = target.transform.position + offset;
			// Lerp clamps deltaTime * damping to 1, so each frame closes that fraction of the gap,
			// and a product of 1 or more snaps straight there.
			Vector3 position = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * damping);
			transform.position = position;
			
			transform.LookAt(target.transform.position);
	
	}
}
