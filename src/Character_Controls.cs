/*
 * Drives the player object each frame. Update returns early unless the level has started, the
 * player's HP is above zero, no blocking camera cinematic or event is running, and no boss scene
 * is active; otherwise it turns the player toward the mouse and moves it. Movement builds a
 * throwaway frame aligned with the camera's horizontal axes so that input moves the player
 * relative to the view. When event mode is on, it also pulls the player back from the viewport
 * edges. While isHit is true, input is ignored for stunTimer seconds while the camera shakes.
 */
using UnityEngine;

public class Character_Controls : MonoBehaviour
{
	public float speed = 50f;
	public float knockDist = 100f;
	public float stunTimer = 0.2f;
	GameObject cam;
	Vector3 playerPosView;
	Vector3 playerPosWorld;
	public bool isHit;
	float stunTime;
	int score;
	float hor;
	float ver;
	GameObject ev;
	/// <summary>
	/// Returns the last per-frame step, already scaled by speed and deltaTime, with hor as x and
	/// ver as y.
	/// </summary>
	public Vector2 GetVelocity()
	{
		return new Vector2(hor, ver);
	}
	public bool GetIsHit()
	{
		return isHit;
	}

	// Use this for initialization
	void Start()
	{
		ev = GameObject.FindGameObjectWithTag("Event");
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		isHit = false;
		stunTime = stunTimer;
		score = 0;
	}

	// Update is called once per frame
	void Update()
	{
		if(!GameManager.instance.IsLevelStarted())
			return;

		if(GetComponent<PlayerHP>() && GetComponent<PlayerHP>().GetCurrentHp() <= 0)
			return;

		if(cam != null)
		{
			//don't get to move if you're using the delay here
			//utilise this for cinematics
			if(cam.GetComponent<FollowPlayer>() && cam.GetComponent<CinematicMovement>() && cam.GetComponent<FollowPlayer>().IsAnim() == true)
			{
				//if it's the 4th cinematic, player can move a bit while it's panning.
				if(cam.GetComponent<CinematicMovement>().IsPreL() != 4)
				{
					return;
				}
			}
			if(cam.GetComponent<EventCamera>())
			{
				// Only event camera states 0 and 5 allow control.
				if(cam.GetComponent<EventCamera>().isEventCam()!=0&&cam.GetComponent<EventCamera>().isEventCam()!=5) // if in camera movements
				{
					return;
				}
			}
		}

		if(ev.GetComponent<BossLevel>() && ev.GetComponent<BossLevel>().isActive == 2) // if in boss scene
		{
			return;
		}



		FaceCursor();
		Movement();
	}

	void FaceCursor()
	{
		Plane plane = new Plane(Vector3.up, transform.position);
		Ray ray = cam.camera.ScreenPointToRay(Input.mousePosition);
		float rayDist = 0.0f;
		// Raycast fails when the ray runs parallel to or away from the player's plane, leaving the
		// rotation as it was.
		if (plane.Raycast(ray, out rayDist)) {
			Vector3 point = ray.GetPoint(rayDist);
			Quaternion rot = Quaternion.LookRotation(point - transform.position);
			// Slerp clamps t to 1, so at speed 50 any frame of 0.02 s or longer snaps straight to
			// the cursor.
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, speed * Time.deltaTime);

		}
	}

	void Movement()
	{
		if(isHit)
		{
			if(stunTime > 0)
			{
				// The argument advances 12π per second, which is 6 cycles a second, or 1.2 cycles
				// over the default 0.2 s stun.
				float shakeParam = Mathf.Cos(stunTime * 4 * 3 * Mathf.PI);
				//make camera shake
				cam.transform.Translate(shakeParam * 0.25f,0,0);
				// The stunned frame skips input; on the frame the timer runs out, the stun is
				// cleared and movement resumes at once.
				stunTime -= Time.deltaTime;
				return;
			}
			else
			{
				isHit = false;
				stunTime = stunTimer;
			}
		}
		ver = InputController.GetAxis("Vertical") * speed * Time.deltaTime;
		hor = InputController.GetAxis("Horizontal") * speed * Time.deltaTime;
		
		var camPlane = new Plane(Vector3.up, transform.position);
		var planeNormal = camPlane.normal * Vector3.Magnitude(cam.transform.position - transform.position);
		planeNormal.Normalize();
		
		// With camera right (1,0,0), "right" becomes (0,0,1), the camera's horizontal forward, and
		// "up" becomes (1,0,0), its horizontal right. The matrix is then identity.
		var right = Vector3.Cross(cam.transform.right, planeNormal);
		right.Normalize();
		var up = Vector3.Cross(planeNormal, right);
		up.Normalize();
		
		Matrix4x4 rot;
		rot = new Matrix4x4();
		rot.SetColumn(0, up);
		rot.SetColumn(1, planeNormal);
		rot.SetColumn(2, right);
		rot.SetColumn(3, new Vector4(0,0,0,1));
		
		GameObject zeroObject;
		// This object is created every frame only to give Translate a rotated reference frame, and
		// it is destroyed at the end.
		zeroObject = new GameObject();
		zeroObject.transform.position = new Vector3(0,0,0);
		Quaternion quatSwitch = QuaternionFromMatrix(rot);
		zeroObject.transform.rotation = new Quaternion(quatSwitch.x,quatSwitch.y,quatSwitch.z,quatSwitch.w);

		CinematicMovement m = cam.GetComponent<CinematicMovement>();
		FollowPlayer f = cam.GetComponent<FollowPlayer>();
		if(f != null)
		{
			if(!f.IsAnim() || (m != null && m.IsPreL() == 4))
			{
				if(f.isEventEnable == 1)
				{
					playerPosWorld = this.transform.position;
					playerPosWorld.z += ver;
					playerPosWorld.x += hor;
					playerPosView = cam.camera.WorldToViewportPoint(playerPosWorld);
					
					Vector2 playerBack;
					playerBack = playerPosView;
					playerBack.x = 0.5f - playerPosView.x;
					playerBack.y = 0.5f - playerPosView.y;
					
					Debug.Log(playerPosView);
					
					// Near the top or bottom edge, ver becomes one step toward the centre, scaled
					// by deltaTime only. For example, y 0.97 gives -0.47 × 0.02 = -0.0094.
					if(playerPosView.y <= 0.04 ||playerPosView.y >= 0.96 )
					{
						ver = playerBack.y * Time.deltaTime;
						Vector3 updateVal = playerPosWorld;
						updateVal.z += ver;
						playerPosView = cam.camera.WorldToViewportPoint(updateVal);
					}
					// Unlike the vertical case, the horizontal correction loops until the player
					// is inside the margin.
					if(playerPosView.x <= 0.04f || playerPosView.x >= 0.96f)
					{
						
						hor = playerBack.x * Time.deltaTime;
						Vector3 updateVal2 = playerPosWorld;
						updateVal2.x += hor;
						playerPosView = cam.camera.WorldToViewportPoint(updateVal2);
						// Steps toward the center are added until the player is back inside the
						// 0.04 to 0.96 margin; a paused frame (deltaTime 0) has no step to add.
						while(Time.deltaTime > 0 && (playerPosView.x <= 0.04f || playerPosView.x >= 0.96f))
						{
							
							hor += playerBack.x * Time.deltaTime;
							updateVal2 = playerPosWorld;
							updateVal2.x += hor;
							playerPosView = cam.camera.WorldToViewportPoint(updateVal2);
						}
					}
				}
			}
		}

		// Moves along the camera's horizontal right (hor) and forward (ver).
		transform.Translate(hor, 0, ver, zeroObject.transform);

		Destroy(zeroObject);
	}

	void AddScore(int points)
	{
		score += points;
	}

	public int GetRawScore()
	{
		return score;
	}

	void Knockback() 
	{
		if(InputController.GetButton("Knockback"))
		{
			//If there is a dot product between player and nme (is it in front of me) and is it in range
			var nmes = GameObject.FindGameObjectsWithTag("Enemy");
			foreach(var nme in nmes)
			{
				var push = (nme.transform.position - transform.position);
				// The squared distance is compared with knockDist, so the reach is √100 = 10
				// units; a positive dot product means the enemy lies in front.
				if(Vector3.Dot(transform.forward, push) > 0 && Vector3.SqrMagnitude(push) < knockDist)
				{
					//push enemy
					var force = knockDist * 0.15f;
					push.Normalize();
					push *= force;
					// Replaces the enemy's velocity with 15 units per second (100 × 0.15) directed
					// away from the player.
					nme.rigidbody.velocity = push;
				}
			}
		}
	}
	
	/// <summary>
	/// Takes each magnitude from the diagonal, clamped at 0 against rounding. Signs come from the
	/// off-diagonal differences, and since Mathf.Sign(0) is 1, a zero difference keeps the value
	/// positive. The identity gives (0,0,0,1).
	/// </summary>
	Quaternion QuaternionFromMatrix(Matrix4x4 m) {
		var q = new Quaternion();
		q.w = Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] + m[1,1] + m[2,2] ) ) / 2; 
		q.x = Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] - m[1,1] - m[2,2] ) ) / 2; 
		q.y = Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] + m[1,1] - m[2,2] ) ) / 2; 
		q.z = Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] - m[1,1] + m[2,2] ) ) / 2; 
		q.x *= Mathf.Sign( q.x * ( m[2,1] - m[1,2] ) );
		q.y *= Mathf.Sign( q.y * ( m[0,2] - m[2,0] ) );
		q.z *= Mathf.Sign( q.z * ( m[1,0] - m[0,1] ) );
		return q;
	}
}
