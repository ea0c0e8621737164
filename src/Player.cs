using UnityEngine;
public class Player:MonoBehaviour
{
		public float movementSpeed = 100f;
		public float turningSpeed = 60f;
		public float runningSpeed = 30f;
		public FollowPlayer cam;
		float vertical;
		float hor;
		Vector3 playerPosView;
		Vector3 playerPosWorld;

		/// <summary>
		/// Stops movement when the renderer leaves every camera view.
		/// </summary>
		void OnBecameInvisible(){
			vertical = 0;
			hor = 0;
		}
		
		void Start()
		{
			//For camera follow
			
			cam = (FollowPlayer)FindObjectOfType(typeof(FollowPlayer));
			
			
		}
		void Update()
		{
			// Each frame's step starts from rest, so the player stops when the keys are released.
			vertical = 0;
			hor = 0;
			if (InputController.GetAxis("Jump") > .1f)
			{
				vertical = InputController.GetAxis("Jump") * runningSpeed * Time.deltaTime;
			}
			
			if( InputController.GetAxis("Vertical") != 0){
				vertical = InputController.GetAxis("Vertical") * movementSpeed * Time.deltaTime;
			}
			
			if( InputController.GetAxis("Horizontal") != 0){
				hor = InputController.GetAxis("Horizontal") * movementSpeed * Time.deltaTime;
			}
			
			//This is the code that willl limit our movement to the edges
			
			playerPosWorld = transform.position;
			
			playerPosWorld.z += vertical;
			
			// Checks the position after this frame's forward step. Viewport y runs from 0 at the
			// bottom to 1 at the top, and a step past 0.02 or 1 is cancelled. Sideways movement is
			// not checked.
			playerPosView = cam.camera.WorldToViewportPoint(playerPosWorld);
			
			
			if (playerPosView.y <= 0.02 || playerPosView.y >= 1){
				
				vertical = 0;
			}
			
			
			
			transform.Translate(hor, 0, vertical);
		
		}

		void OnDisable() {
			Debug.Log("Player was removed");
		}
}
