/*
 * Moves the player from the input axes while keeping it inside the camera view, and turns this
 * object toward the mouse.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
	public GameObject Player;
	public GameObject Cam;
	public FollowPlayer cam;
		
	public float speed = 6.0F;

	private Vector3 moveDirection = Vector3.zero;

	private Vector3 playerPosView;
	private Vector3 playerPosWorld;

	void Start()
	{
		// The camera is always replaced here by the first FollowPlayer found.
		cam = (FollowPlayer)FindObjectOfType(typeof(FollowPlayer));
	}

	void Update (){
		// The step is turned into world space and measures speed units per frame, since no
		// deltaTime is applied.
		moveDirection = new Vector3(InputController.GetAxis("Horizontal"), 0, InputController.GetAxis("Vertical"));
		moveDirection = Player.transform.TransformDirection(moveDirection);
		moveDirection *= speed;
		
		playerPosWorld = Player.transform.position;
		playerPosWorld.z += moveDirection.z;
		playerPosWorld.x += moveDirection.x;
		
		playerPosView = cam.camera.WorldToViewportPoint(playerPosWorld);
		
		
		// Each axis is checked against the position after the step; if that lands within 4 percent
		// of a viewport edge, the step on that axis is dropped, so viewport y limits world z.
		if(playerPosView.y <= 0.04 || playerPosView.y >= 0.96)
			
		{
			moveDirection.z = 0;

		}
		if(playerPosView.x <= 0.04 || playerPosView.x >= 0.96)
		{
			moveDirection.x = 0;
		}
		
		Player.transform.position += moveDirection;


		// The mouse is projected to this object's depth, and the rotation eases toward it by 25
		// times deltaTime.
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Vector3.Distance(Camera.main.transform.position, transform.position)));
		Quaternion rot = Quaternion.LookRotation(pos - transform.position);
		float rotSpeed = 25f;
		
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, rotSpeed * Time.deltaTime);

	}
}
