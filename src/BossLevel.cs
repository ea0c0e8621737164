using UnityEngine;

public class BossLevel : MonoBehaviour {
    FollowPlayer cam;
	GameObject player;
	Vector2 playerPos;
	public float eventTriggerRange = 45f;
	public int isActive = 0;
	float delayTime = 1f;
	public float m_zoomValue = 1f;
    GameObject[] gos;
	GameObject[] ebs;
	int numberGos = 0;
	int numEbs = 0;
	float eventTimer = 0f;
	public bool isWinningEvent = false;
	public float m_winningDelay = 15f;

	float stunTime = 2f;
	int beaconFlag = 1;

    /// <summary>
    /// Distance is measured in the X/Z plane against eventTriggerRange.
    /// </summary>
    bool IsCloseToEventPoint(Vector2 pp)
    {
        Vector2 eventPos = new Vector2(
			this.transform.position.x, 
			this.transform.position.z);
        float dist = Vector2.Distance (pp, eventPos);
		return (dist < eventTriggerRange);
    }
	
	/// <summary>
	/// States: 0 waiting, 1 triggered, 2 no Boss-tagged objects left. 3 is set only through
	/// SetActive, and becomes 4 once its win is broadcast.
	/// </summary>
	public int isTriggered()
	{
		return isActive;
	}
	void SetActive(int active)
	{
		isActive = active;
	}

	// Use this for initialization
	void Start () {
		cam = (FollowPlayer)FindObjectOfType(typeof(FollowPlayer));

		player = GameObject.FindGameObjectWithTag("Player");
		// A Player must exist when this starts, or this line throws.
		playerPos = new Vector2(player.transform.position.x, player.transform.position.z);

		//trigger will be triggerd when entered the boss level(CaSTLE).
		isActive = 0;	
	}
	

	// Update is called once per frame 
	void Update () {
		
		if(player != null)
		{
			playerPos.x = player.transform.position.x;
			playerPos.y = player.transform.position.z;
		}
		
		if(IsCloseToEventPoint(playerPos) && isActive == 0)
		{
			isActive = 1;
			// beaconFlag goes 1, 2, 3, so alarms start once. Every Beacon needs BeaconLight.
			beaconFlag = 2;

		}

		if(beaconFlag == 2)
		{
			Debug.Log ("CALLBEACONFLAG");
			GameObject[] beacons = GameObject.FindGameObjectsWithTag("Beacon");
			foreach (GameObject beacon in beacons)
			{
				beacon.GetComponent<BeaconLight>().AlarmStart();
			}
			beaconFlag = 3;
		}
	
		if (isActive == 1)
		{
			eventTimer += Time.deltaTime;
			// After the first second, Boss-tagged objects are counted every frame until none
			// remain.
			if(eventTimer > delayTime)
			{
				
				gos = GameObject.FindGameObjectsWithTag("Boss");
				
				numberGos = 0;
				foreach (GameObject go in gos) 
				{
					numberGos++;
				}
				if(numberGos == 0)
				{
					isActive = 2;
					eventTimer = 0f;
				}
			}
		}
	}
	
	void LateUpdate()
    {
		// Broadcasts once: the state then moves on to 4.
		if (isActive == 3)
		{
			isActive = 4;
			if (isWinningEvent) {
				Messenger.Broadcast("game state level won");
			}
		}
	}
}
