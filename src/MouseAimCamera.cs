/*
 * Orbits the camera around a target that the mouse X axis turns. Each Update first yaws the
 * target, then places the camera at the starting offset rotated by the target's heading, and aims
 * the camera at it.
 */
using UnityEngine;

public class MouseAimCamera : MonoBehaviour {
	public GameObject target;
	public Vector3 offset;
	public float rotateSpeed = 5;
	
	
	// Use this for initialization
	void Start () 
	{
		offset = target.transform.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
    	float horizontal = InputController.GetAxis("Mouse X") * rotateSpeed;
    	target.transform.Rotate(0, horizontal, 0);
		
    	float desiredAngle = target.transform.eulerAngles.y;
    	Quaternion rotation = Quaternion.Euler(0, desiredAngle, 0);
    	transform.position = target.transform.position - (rotation * offset);
	
    	transform.LookAt(target.transform);

	}
	
	void LateUpdate()
	{
			
	}
}
