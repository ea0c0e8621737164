/*
 * Runs a tutorial trigger zone as a three-state machine held in isActive: 0 waiting, 1 triggered,
 * 2 done. Each frame the player's x and z position is tested against this object's footprint. Once
 * the player is inside, and delayTime seconds have passed, both bridges are sent MoveBridgeAway
 * and the enemies visible to the follow camera are counted. When none are counted the state
 * becomes 2 and the bridges are sent MoveBridgeBack.
 */
using UnityEngine;

public class MGTutEvent : MonoBehaviour {
	
	FollowPlayer	cam;
	GameObject		player;

	public  int			isActive = 0;
	
	Vector2				playerPos = Vector2.zero;

	float				eventTriggerRange	= 13;
	
	public GameObject[]	bridges;
	GameObject[]		gos;
	GameObject[]		ebs;
	int					numberGos=0;
	int					numEbs=0;
	
	public float		delayTime			= 3.0f;
	float				eventTimer			= 0.0f;
	
	private bool IsCloseToEventPoint(Vector2 pp)
	{
		// rotation.y is the quaternion component, not an angle; near zero the footprint uses scale
		// x along x and scale z along z, otherwise the two are swapped, which fits a quarter turn.
		if(transform.rotation.y > -0.1 && transform.rotation.y < 0.1)
		{
			
			// pp.y holds world z, and the bounds are strict, so a point exactly on an edge counts
			// as outside.
			if(pp.y < transform.position.z + transform.localScale.z/2)
				if(pp.y > transform.position.z - transform.localScale.z/2)
					if(pp.x < transform.position.x + transform.localScale.x/2)
						if(pp.x > transform.position.x - transform.localScale.x/2)
							return true;

			return false;

		}
		else
		{
			if(pp.y < transform.position.z + transform.localScale.x/2)
				if(pp.y > transform.position.z - transform.localScale.x/2)
					if(pp.x < transform.position.x + transform.localScale.z/2)
						if(pp.x > transform.position.x - transform.localScale.z/2)
							return true;
		}
		
		return false;
	}
	
	public int isTriggered(){
		return isActive;
	}
	
	// Use this for initialization
	void Start () {
		cam		= (FollowPlayer)FindObjectOfType(typeof(FollowPlayer));
		player	= GameObject.FindGameObjectWithTag("Player");
		if(player != null)
			playerPos = new Vector2(player.transform.position.x, player.transform.position.z);
		
		isActive		= 0;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(player != null)
		{
			playerPos.x = player.transform.position.x;
			playerPos.y = player.transform.position.z;
		}
		if(IsCloseToEventPoint(playerPos) && isActive == 0)
			isActive = 1;
		
		if(isActive == 1)//Event is triggered,
		{
			eventTimer += Time.deltaTime;
			
			// After the delay this block runs every frame, resending MoveBridgeAway and recounting
			// enemies until none are left.
			if(eventTimer > delayTime){//we trigger bridges movement after the delay
				Debug.Log("move bridge away");
				bridges[0].SendMessage("MoveBridgeAway", SendMessageOptions.DontRequireReceiver);
				bridges[1].SendMessage("MoveBridgeAway", SendMessageOptions.DontRequireReceiver);
				
				
				// we wait for the tutorial killing mission to complete....
				gos = GameObject.FindGameObjectsWithTag("Enemy");
				numberGos = 0;
				foreach (GameObject go in gos)
				{
					Vector2 viewport = cam.camera.WorldToViewportPoint(go.transform.position);
					// An enemy counts only if its viewport position is within 0 to 1 on both axes
					// and its world height is between 0 and 10.
					if(!(viewport.x > 1 || viewport.x < 0 || viewport.y < 0 || viewport.y > 1))
						if(go.transform.position.y >= 0 && go.transform.position.y <= 10)
							numberGos++;
				}
				
				if(numberGos == 0){
					Debug.Log("MG Tutorial Over");
					isActive = 2;
				}
					
				
			}
		}
		
		
		
		// State 2 is never left, so MoveBridgeBack is sent again every frame from here on.
		if(isActive == 2)//Task Complete,
		{Debug.Log("move bridge back");
				bridges[0].SendMessage("MoveBridgeBack", SendMessageOptions.DontRequireReceiver);
				bridges[1].SendMessage("MoveBridgeBack", SendMessageOptions.DontRequireReceiver);
				
		}
		
		
		
	}
}
