/*
 * Drives a follow camera that looks down at the player from an offset built from distance, height,
 * zoomScale and angle. Each LateUpdate, once the level has started and before it ends, it turns
 * the player's velocity into per-frame steps hor and ver. UpdateEventLock then changes those steps
 * for nearby walls, event triggers and boss state, and AdjustToCenter pulls the player back toward
 * the middle of the view. The camera is then placed at lookAtPoint plus the offset. isEventEnable
 * carries the event mode from frame to frame, and on boss levels BossCamera does the placement
 * instead.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
	
	GameObject[] events;
	GameObject[] wallHs;
	GameObject[] wallVs;
	GameObject[] turningPoints;
	public GameObject target;
	public bool isAnimated = false;
	public bool isBossLevel = false;
    /// <summary>
    /// Within this many units of a vertical wall (on x) or a horizontal wall (on z),
    /// UpdateEventLock stops the camera on that axis.
    /// </summary>
    float xWallDis = 13f;
    float yWallDis = 13f;
	float zoomInScale = 1f;
	float zoomOriginalScale = 1.2f;
	public float zoomScale = 1.2f;
	public float zoomSpeed = 0.0035f;
	
	string dirString;
	float xSpeed = 5.0f;
	float zSpeed = 5.0f;
	public float hor = 0.0f;
	public float ver = 0.0f;
	float dis;
	float prevDist;
	float dotResult;
	float pDx;
	Vector3 offset;
	/// <summary>
	/// Mode values: 0 follow, 1 steering to an in-view event, 2 event finished, 3 back to normal
	/// after an event, 4 boss triggered, 5 boss state 2.
	/// </summary>
	public int isEventEnable = 0;
	Vector2 eventPos;
	Vector3 vel;
	Vector3 lookAtPoint;
	Vector3 tPos1;
	Vector3 tPos2;
	Vector3 tPos = new Vector3();
	Vector3 playerPos;
	Vector3 dirVec;
	Vector2 playerVelocity;
	Vector3 prePos;
	float targetAngle;
	bool isWin;
    Vector3 initialPos = Vector3.zero;
	
	float turningTriggerRange = 5f; //the range of turning point

	float frameDelay = 0;
	private EventCamera ecam = null;

	public float cameraSpeed = 5.0f;

	public float distance = 11f;
	public float height = 13.5f;
	public float angle = 0.66f;
	public Vector3 dir = new Vector3();

	public float stunTime = 2f;
	public float shakeFactor = 0.25f;

	int shakeState = 1;
	/// <summary>
	/// The last look point before the boss state reached 2. BossCamera holds the view on it from
	/// then on.
	/// </summary>
	Vector3 m_fixedLoc = Vector3.zero;

	public Vector3 GetInitalPos()
	{
		return initialPos;
	}

        public bool IsAnim(){return isAnimated;}
    /// <summary>
    /// Example with the defaults distance 11, zoomScale 1.2, angle 0.66: l = 13.2, h = 16.2, nz ≈
    /// 13.2·0.790 ≈ 10.43, nx ≈ 13.2·0.613 ≈ 8.09. The angle turns the offset around the vertical
    /// axis.
    /// </summary>
    public Vector3 GetOffset()
	{
		float l = distance * zoomScale;
		float h = height * zoomScale;
		float nz = l * Mathf.Cos(angle);
		float nx = l * Mathf.Sin(angle);
		offset = new Vector3(nx, h, nz); //z:distance & y:height
		return offset;
	}
	
	public Vector3 GetLookAtP()
	{
		return lookAtPoint;
	}

	public float GetDir()
	{
		return dotResult;
	}
	public Vector3 GetDirection()
	{
		return dirVec;
	}

	
	// Use this for initialization
    void Start()
    {
		initialPos = this.transform.position;

		target = GameObject.FindGameObjectWithTag("Player");
		// If no player is found, or the level is named SS Barracks-1, all points start at (0, 0.5,
		// 0).
		if (target != null && Application.loadedLevelName != "SS Barracks-1")
		{
			playerPos = target.transform.position;
			prePos = target.transform.position;
			lookAtPoint = target.transform.position;
		}
		else
		{
			lookAtPoint = prePos = playerPos = new Vector3(0f, 0.5f, 0f);
		}
		
		events = GameObject.FindGameObjectsWithTag ("Event");
		wallHs = GameObject.FindGameObjectsWithTag ("WallH");
		wallVs = GameObject.FindGameObjectsWithTag ("WallV");
		turningPoints = GameObject.FindGameObjectsWithTag ("TurningPoint");
		
		vel = Vector3.zero;
		tPos1 = Vector3.zero;
		tPos2 = Vector3.zero;
		prePos = Vector3.zero;

        ecam = (EventCamera)FindObjectOfType(typeof(EventCamera));
		// Needs turningPoints and playerPos filled in first.
		UpdateGameDirection();
		
        if (this.isAnimated)
        {
            dir = playerPos - transform.position;
            dir = dir.normalized;
            dir.x += 0.08f;
            dir.y -= 0.13f;
            transform.LookAt(transform.position + dir);
        }
        
}

	


	bool IsMoveX()
	{
		return Mathf.Abs (lookAtPoint.x - playerPos.x) > 1f;
	}
	bool IsMoveZ()
	{
		return Mathf.Abs (lookAtPoint.z - playerPos.z) > 1f;

	}
	bool IsCloseTo(float a, float b)
	{
		return Mathf.Abs (a - b) < 0.01f;
	}

	/// <summary>
	/// A turning point matches when the player is inside its footprint, which is its position ±
	/// half its localScale on x and z. When several match, the last one wins. When none match,
	/// dirVec keeps its value, which starts as zero.
	/// </summary>
	void UpdateGameDirection()
	{
		foreach (GameObject tp in turningPoints) 
		{
			if(playerPos.x < tp.transform.position.x + (tp.transform.localScale.x / 2))
			{
				if(playerPos.x > tp.transform.position.x - (tp.transform.localScale.x / 2))
				{
					if(playerPos.z < tp.transform.position.z + (tp.transform.localScale.z / 2))
					{
						if(playerPos.z > tp.transform.position.z - (tp.transform.localScale.z / 2))
						{
							dirVec = tp.transform.forward;
							
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves only when dirVec points along ±z, within 0.01. Example: dirVec (0,0,1) and the player
	/// 3 units ahead of the look point give dot 3, so zSpeed is 5 and ver is 5·dt. A player behind
	/// the look point gives 0.
	/// </summary>
	void UpdateVerticalMovement()
	{
		//if it's on the UpDown location
		if(dirVec.z < 1.01 && dirVec.z > 0.99 || 
		   dirVec.z > -1.01 && dirVec.z < -0.99)
		{
			Vector3 pDist = playerPos - lookAtPoint;

			dotResult = Vector3.Dot (dirVec, pDist);

			if (dotResult >= 0)
			{
				if(dirVec.z == 1)
					zSpeed = cameraSpeed;
				else if(dirVec.z == -1)
					zSpeed = -cameraSpeed;
				else if(pDist.z >= 0)
					zSpeed = cameraSpeed;
				else
					zSpeed = -cameraSpeed;

				if(IsMoveZ())
					ver = zSpeed * (Time.deltaTime);
				else
					ver = 0;

			}
			else
			{
				ver = 0;
			}

		}
		else
		{
			ver = 0;
		}
				

	}
	/// <summary>
	/// Same rule on x. Unlike the vertical version, it leaves hor unchanged when dirVec is not
	/// along x.
	/// </summary>
	void UpdateHorizontalMovement()
	{

		if(dirVec.x < 1.01 && dirVec.x > 0.99 || 
		   dirVec.x > -1.01 && dirVec.x < -0.99)
		{
			Vector3 pDist = playerPos - lookAtPoint; 
			dotResult = Vector3.Dot (dirVec, pDist);

			if (dotResult >= 0)
			{

				if(dirVec.x == 1)
					xSpeed = cameraSpeed;
				else if(dirVec.x == -1)
					xSpeed = -cameraSpeed;
				else if(pDist.x >= 0)
					xSpeed = cameraSpeed;
				else
					xSpeed = -cameraSpeed;

				
				if(IsMoveX())
					hor = xSpeed * (Time.deltaTime);
				else
					hor = 0;
			}
			else
			{
				hor = 0;

			}
		}

	}

    /// <summary>
    /// Horizontal walls measure their span on x from localScale.z and stop ver. Vertical walls
    /// measure their span on z and stop hor. Only the first wall in range on each axis counts.
    /// </summary>
    void UpdateEventLock()
    {
		float wallDis = 0f;
        foreach (GameObject hWall in wallHs)
        {
            float topDist = hWall.transform.position.x + (hWall.transform.localScale.z / 2);
            float botDist = hWall.transform.position.x - (hWall.transform.localScale.z / 2);
            float xPos = playerPos.x;
            if (xPos < topDist && xPos > botDist)
            {
				wallDis = Mathf.Abs(hWall.transform.position.z - playerPos.z);
				if ( wallDis < yWallDis)
                {
                    ver = 0;
                    break;
                }
                
            }
        }
        foreach (GameObject vWall in wallVs)
        {
            float topDist = vWall.transform.position.z + (vWall.transform.localScale.z / 2);
            float botDist = vWall.transform.position.z - (vWall.transform.localScale.z / 2);
            float zPos = playerPos.z;

            if (zPos < topDist && zPos > botDist)
            {
                float distX = Mathf.Abs(vWall.transform.position.x - playerPos.x);
                if (distX < xWallDis)
                {
                    hor = 0;
                    break;
                }

            }
        }
        // A BossTrigger in state 1 or 2 decides the mode at once. Any other event counts only
        // while inside the camera's 0–1 viewport. Each non-matching event resets the mode to 0,
        // unless the mode is 3 or this is a boss level.
        foreach (GameObject go in events)
        {
			if(go.name == "BossTrigger" && go.GetComponent<BossLevel>().isTriggered () == 1)
			{
				eventPos.x = go.transform.position.x;
				eventPos.y = go.transform.position.z;
				zoomInScale =1.4f;
				isEventEnable = 4;
				break;
			}
			if(go.name == "BossTrigger" && go.GetComponent<BossLevel>().isTriggered () == 2)
			{
				isEventEnable = 5;
				break;
			}
     		Vector2 viewportPoint = (Vector2)GetComponent<Camera>().WorldToViewportPoint(go.transform.position);
			if (viewportPoint.x <= 1 && viewportPoint.x >= 0 && viewportPoint.y >= 0 && viewportPoint.y <= 1) 
			{
				// Every in-view non-boss event is read for both surviveEvent and ClearAll, and
				// lines below read ClearAll again.
				if (go.GetComponent<surviveEvent>().isTriggered() == 1 || go.GetComponent<ClearAll>().isTriggered() == 1) 
				{
					
					isEventEnable = 1;
					eventPos.x = go.transform.position.x;
					eventPos.y = go.transform.position.z;
					targetAngle = go.GetComponent<ClearAll>().angle;

					
					if (go.name == "EventTrigger4_level2") 
					{
						zoomInScale = 1.8f;
					} else if (go.GetComponent<ClearAll>().isTriggered() == 1) 
					{
						zoomInScale = go.GetComponent<ClearAll>().m_zoomValue;
					} else
					{
						zoomInScale = 1f;
					}
					break;
				} 
				else if (go.GetComponent<surviveEvent>().isTriggered() == 2 || go.GetComponent<ClearAll>().isTriggered() == 2) 
				{
					// Skips mode 2 once the camera has already returned (3), so a finished event
					// does not restart the return.
					if (isEventEnable != 3) {
						isEventEnable = 2;
						break;
					}
				}
            }



            if (isEventEnable != 3 && !isBossLevel)
            { //if it is event locked never do this
                    isEventEnable = 0;
            }
        }
		// In modes 1 and 4 the look point moves toward the event at 10 units/s. Within 1 unit,
		// mode 1 stops, while mode 4 keeps the earlier steps.
		if (isEventEnable == 1 || isEventEnable == 4) 
		{
			Vector2 toEvent = new Vector2 ();
			toEvent.x = eventPos.x - lookAtPoint.x; 
			toEvent.y = eventPos.y - lookAtPoint.z; 


			
			if (toEvent.magnitude >= 1f) {
				hor = toEvent.normalized.x * 10 * Time.deltaTime;
				ver = toEvent.normalized.y * 10 * Time.deltaTime;
			} else if(isEventEnable == 1) {
				hor = ver = 0;
			}
			// Angle moves at 1 rad/s to targetAngle. Zoom scales by (1 ± zoomSpeed·dt) each frame,
			// about e^(zoomSpeed) per second, so going from 1.2 to 1.4 at 0.0035 takes about 44 s.
			if (zoomScale != zoomInScale || angle != targetAngle) {

				//rotate
				if (targetAngle > 0)
				{
					angle += Time.deltaTime;
					if (angle > targetAngle) {
						angle = targetAngle;
					}
				}
				else if (targetAngle < 0)
				{
					angle -= Time.deltaTime;
					if (angle < targetAngle) {
						angle = targetAngle;
					}
				}

				//zoom
				if (zoomScale > zoomInScale) {

					zoomScale = zoomScale *  (1 - zoomSpeed * Time.deltaTime);
					if (zoomScale < zoomInScale) {
						zoomScale = zoomInScale;
					}
				} else if (zoomScale < zoomInScale) {
					zoomScale = zoomScale *  (1 + zoomSpeed * Time.deltaTime);
					if (zoomScale > zoomInScale) {
						zoomScale = zoomInScale;
					}
				}
			}
		} 
		else if (!isBossLevel || isEventEnable == 2)
		{
			if (targetAngle > 0)
			{
				angle -= Time.deltaTime;
				if (angle < 0) {
					angle = 0;
				}
			}
			else if (targetAngle < 0)
			{
				angle += Time.deltaTime;
				if (angle > 0) {
					angle = 0;
				}
			}
			
			if (zoomScale < zoomOriginalScale) {
				zoomScale = zoomScale *  (1 + zoomSpeed * Time.deltaTime);
				if (zoomScale >= zoomOriginalScale) {
					zoomScale = zoomOriginalScale;
				}
			} else if (zoomScale > zoomOriginalScale) {
				zoomScale = zoomScale * (1 - zoomSpeed * Time.deltaTime);
				if (zoomScale <= zoomOriginalScale) {
					zoomScale = zoomOriginalScale;
				}
			}
			
			if (angle == 0 && zoomScale == zoomOriginalScale) {
				isEventEnable = 3;
			}
		}
	}
	/// <summary>
	/// Outside the central 0.45–0.55 box on an axis, the step on that axis is replaced by
	/// ±cameraSpeed·dt. For example, viewport x 0.3 gives hor = −5·dt. With the player inside the
	/// box on both axes, the mode drops to 0 unless it is 4.
	/// </summary>
	void AdjustToCenter()
    {
        Vector2 viewportPoint = (Vector2)GetComponent<Camera>().WorldToViewportPoint(playerPos);
		Vector2 adjustVec = viewportPoint;
		adjustVec.x -= 0.5f;
		adjustVec.y -= 0.5f;
		if (viewportPoint.x < 0.55f && viewportPoint.x > 0.45f && viewportPoint.y < 0.55f && viewportPoint.y > 0.45f) {
						if (isEventEnable != 4) {
								isEventEnable = 0;
						}
				}
		

		if (viewportPoint.x < 0.45) {
            hor = -cameraSpeed * Time.deltaTime;
		} else if (viewportPoint.x > 0.55) {
            hor = cameraSpeed * Time.deltaTime;
		} else {
			hor = 0;
		}

		if (viewportPoint.y < 0.45) {
            ver = -cameraSpeed * Time.deltaTime;
		} else if (viewportPoint.y > 0.55) {
            ver = cameraSpeed * Time.deltaTime;
		} else {
			ver = 0;
		}
	}
	// Update is called once per frame
	void Update()
    {
		// Re-finds the Player-tagged object every frame, so target follows whichever object has
		// that tag now.
		target = GameObject.FindGameObjectWithTag("Player");
	}
	void LateUpdate()
    {
		if (!GameManager.instance.IsLevelStarted())
			return;
		
		if (GameManager.instance.IsGameLevelEnded())
			return;
	
		var cmov = GetComponent<CinematicMovement>();

		// An animated camera with CinematicMovement waits until IsPreL returns 4.
		if (cmov != null && isAnimated && GetComponent<CinematicMovement>().IsPreL() != 4)
			return;
			
		
		// Once zoomScale reaches 3, the cap of BossCamera's zoom-out, the camera stops being
		// updated.
		if (zoomScale >= 3)
			return;


		if (target)
        {
			playerPos = target.transform.position;
		}


		if (target)
        {
			BossCamera();
			if (target.GetComponent<Character_Controls>())
				playerVelocity = target.GetComponent<Character_Controls>().GetVelocity();
			else
            {
				// Without Character_Controls, velocity is the direction from the last look point
				// (camera minus the previous frame's offset) to the player. Parts under 0.01 are
				// zeroed, and the result is scaled to 10 units/s.
				float dx = playerPos.x - this.transform.position.x + offset.x;
				float dz = playerPos.z - this.transform.position.z + offset.z;
				
				playerVelocity.x = (dx < 0.01f && dx > -0.01f) ? 0 : dx;
				playerVelocity.y = (dz < 0.01f && dz > -0.01f) ? 0 : dz;
				
				playerVelocity = playerVelocity.normalized * (Time.deltaTime) * 10;
			}
		}
		hor = playerVelocity.x;
		ver = playerVelocity.y;

		UpdateEventLock();
        // In every mode but 1, AdjustToCenter runs last, so its steps replace those from wall
        // locks and mode 4 steering.
        if (isEventEnable != 1)
        {
            AdjustToCenter();

        }
		float l = distance * zoomScale;
		float h = height * zoomScale;
		float nz = l * Mathf.Cos(angle);
		float nx = l * Mathf.Sin(angle);
		
		offset = new Vector3(nx, h, nz); //z:distance & y:height

			// While an EventCamera reports a state other than 0 or 5, this only keeps the look
			// point on the player.
			if (ecam != null && ecam.isEventCam() != 0 && ecam.isEventCam() != 5)
			{
				lookAtPoint = playerPos;
				return;
			}

		
		// On a boss level BossCamera has already moved the look point and placed the camera;
		// the offset above is what it uses next frame.
		if (isBossLevel)
			return;
		Vector3 newPos = new Vector3(hor, 0, ver);
		if (target)
        {
			lookAtPoint += newPos;
			
			// Only a target with Character_Controls can be hit. cos(stunTime·12π) makes 6 swings per
			// second, 12 over the 2 s stun. The return skips the normal placement while shaking.
			if(target.gameObject.GetComponent<Character_Controls>() && target.gameObject.GetComponent<Character_Controls>().GetIsHit()){
				if(stunTime > 0){
					float shakeParam = Mathf.Cos(stunTime*4*3*Mathf.PI);
					transform.Translate(shakeParam*.25f, 0, 0);
					stunTime -= Time.deltaTime;
					return;
				}else{
					stunTime = 2;
				}
			}

			// Placement reuses the offset computed above this frame.
			this.transform.position = lookAtPoint + offset;
		}
        transform.LookAt (lookAtPoint);
	}
	
	/// <summary>
	/// The same hit shake as in LateUpdate: 0.25 units on local x, six swings per second, sharing
	/// stunTime. The target must carry Character_Controls.
	/// </summary>
	void ShakeCamera()
	{
		if (target.gameObject.GetComponent<Character_Controls>().GetIsHit())
		{
			if(stunTime > 0){
				float shakeParam = Mathf.Cos(stunTime*4*3*Mathf.PI);
				transform.Translate(shakeParam*.25f, 0, 0);
				stunTime -= Time.deltaTime;
				return;
			}else{
				stunTime = 2;
			}
		}
	}

	/// <summary>
	/// On boss levels, every event must carry BossLevel. Once the boss state is 2, the view freezes
	/// at m_fixedLoc and zooms out at 2.5× speed up to 3.
	/// </summary>
	void BossCamera()
    {
		if(isBossLevel)
		{
			if (target)
			{
				// The same velocity logic as LateUpdate, so on boss levels it runs twice per
				// frame.
				if (target.GetComponent<Character_Controls>())
					playerVelocity = target.GetComponent<Character_Controls>().GetVelocity();
				else
				{
					float dx = playerPos.x - this.transform.position.x + offset.x;
					float dz = playerPos.z - this.transform.position.z + offset.z;
					
					playerVelocity.x = (dx < 0.01f && dx > -0.01f) ? 0 : dx;
					playerVelocity.y = (dz < 0.01f && dz > -0.01f) ? 0 : dz;
					
					playerVelocity = playerVelocity.normalized * (Time.deltaTime) * 10;
				}
			}
			hor = playerVelocity.x;
			ver = playerVelocity.y;
			UpdateEventLock();
			AdjustToCenter();
			// The loop breaks at the first event not in state 2. Each event before it that is in
			// state 2 adds one zoom step, so several such events zoom out that many times a frame.
			foreach (GameObject go in events)
			{
				if( go.GetComponent<BossLevel>().isTriggered() != 2)
				{
					Vector3 newPos = new Vector3(hor, 0, ver);
					lookAtPoint += newPos;
					this.transform.position = lookAtPoint + offset;
					
					transform.LookAt (lookAtPoint);
					m_fixedLoc = lookAtPoint;
					break;
				}
				else
				{
					if (zoomScale < 3){
						// With zoomSpeed 0.0035 the rate is 0.00875 per second, so going from 1.2
						// to 3 takes about ln(2.5)/0.00875 ≈ 105 s.
						zoomScale = zoomScale *  (1 + zoomSpeed * 2.5f * Time.deltaTime);
						if (zoomScale >= 3) {
							zoomScale = 3;
						}
					}
					float l = distance * zoomScale;
					float h = height * zoomScale;
					float nz = l * Mathf.Cos(angle);
					float nx = l * Mathf.Sin(angle);
					
					offset = new Vector3(nx, h, nz);
					this.transform.position = m_fixedLoc + offset;
					transform.LookAt (m_fixedLoc);
				}
			}
			// Q starts a circular shake, cos on x and sin on y, scaled by shakeFactor. It uses the
			// stunTime shared with the hit shake, so the first Q shake lasts its current value and
			// later ones last 5 s.
			if (InputController.GetKeyDown(KeyCode.Q)) {
				shakeState = 2;
			}
			
			if (shakeState == 2) {
				if (stunTime > 0) {
					float horShakeParam = Mathf.Cos (stunTime*4*3*Mathf.PI);
					float verShakeParam = Mathf.Sin (stunTime*4*3*Mathf.PI);
					transform.Translate (horShakeParam*shakeFactor, verShakeParam*shakeFactor, 0);
					stunTime -= Time.deltaTime;
					// This return leaves only BossCamera. LateUpdate still recomputes the steps
					// and offset, then stops at its boss-level check, so the shake displacement
					// stays until the next placement.
					return;
				}else {
					stunTime = 5;
					shakeState = 1;
				}
			}
		}
	}
}
