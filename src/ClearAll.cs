/*
 * Runs a clear-the-area event: it waits for the player to step inside this object's footprint on
 * the x-z plane, then, after a delay, waits until no enemies remain in play near the camera view.
 * isActive tracks the state: 0 means waiting for the player, 1 means running and 2 means finished.
 * Update does all the work each frame, looking up the player and the FollowPlayer camera. When it
 * finishes and isWinningEvent is set, it broadcasts "game state level won".
 */
using UnityEngine;

public class ClearAll : MonoBehaviour {
	
	FollowPlayer cam;
	private Vector2 playerPos = Vector2.zero;
	private GameObject player;
	
	private float eventTriggerRange = 13;
	public int isActive;
	private GameObject[] gos;
	private GameObject[] gos2;
	private GameObject[] ebs;
	private int numberGos;
	private int numEbs;
	private float eventTimer;
	public bool isWinningEvent;
	private float delayTime = 3f;
	
	public float angle;
	public float m_zoomValue;

	bool IsCloseToEventPoint(Vector2 pp){
		// A y rotation component near zero means little turn about the vertical axis, so scale x
		// spans world x and scale z spans world z; in the other branch the two scales are swapped.
		if(transform.rotation.y > -0.1f  && transform.rotation.y < 0.1f  )
		{
			// pp.y holds the world z. For example, a position x of 5 with scale x of 4 accepts a
			// player x strictly between 3 and 7.
			if (pp.y < transform.position.z + transform.localScale.z / 2.0f) {
				if (pp.y > transform.position.z - transform.localScale.z / 2.0f) {
					if(pp.x < transform.position.x + transform.localScale.x / 2.0f){
						if (pp.x > transform.position.x - transform.localScale.x / 2.0f) {
							return true;
						}
					}
				}
			}
			return false;
		}
		else
		{
			if (pp.y < transform.position.z + transform.localScale.x / 2.0f) {
				if (pp.y > transform.position.z - transform.localScale.x / 2.0f) {
					if(pp.x < transform.position.x + transform.localScale.z / 2.0f){
						if (pp.x > transform.position.x - transform.localScale.z / 2.0f) {
							return true;
						}
					}
				}
			}
			return false;
		}
	}
	
	public int isTriggered()
	{
		return isActive;
	}

	// Use this for initialization
	void Start () {
		cam = (FollowPlayer)GameObject.FindObjectOfType(typeof(FollowPlayer));
		player = GameObject.FindGameObjectWithTag ("Player");
		if(player != null)
		{
			playerPos = new Vector2 (player.transform.position.x, player.transform.position.z);
		}
		isActive = 0;
	}
	
	// Update is called once per frame
	void Update () {
		player = GameObject.FindGameObjectWithTag ("Player");
		if(player != null)
		{
			playerPos.x = player.transform.position.x;
			playerPos.y = player.transform.position.z;
		}
		
		if(IsCloseToEventPoint(playerPos) && isActive == 0)
		{
			isActive = 1;
		}
		
		if(isActive == 1)
		{
			eventTimer += Time.deltaTime;
			// Enemy checks start only after 3 seconds inside the event. The timer is not reset
			// until the event finishes, so after that the count runs every frame.
			if(eventTimer > delayTime){
				gos = GameObject.FindGameObjectsWithTag("Enemy");
				
				//if there is still an enemy, just wait
				Vector2 viewport;
				
				numberGos = 0;
				
				foreach (GameObject go in gos) {
					viewport = cam.camera.WorldToViewportPoint(go.transform.position);
					
					// Viewport coordinates from 0 to 1 mean the enemy is on screen. Enemies off
					// screen or outside heights 0 to 10 are ignored.
					if((viewport.x <= 1.0f)&&(viewport.x >= 0f)&&(viewport.y >= 0f)&&(viewport.y <= 1.0f))
					{
						if(go.transform.position.y >= 0.0f)
						{
							if(go.transform.position.y <= 10.0f)
							{
								numberGos++;
							}
						}
					}
				}
				
				if(numberGos == 0){
					isActive = 2;
					eventTimer = 0f;
					if(isWinningEvent)
					{
						Messenger.Broadcast("game state level won");
					}
				}
				
			}
		}
		
		
	}
	
	void LateUpdate()
	{
		
	}
}
