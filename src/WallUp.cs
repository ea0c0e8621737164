/*
 * Raises this wall along the named iTween path when the Spawner with a matching triggerID turns
 * active, and lowers it along the reversed path when that spawner is inactive, using isTween steps
 * 0, 1, 2 as in a one-shot sequence. While raised, it also counts enemies near the camera view and
 * times how long the wall has been up. Once at least 10 seconds have passed and no enemy is
 * counted, it switches the spawner off, which lets the lowering branch act.
 */
using UnityEngine;

public class WallUp : MonoBehaviour {
	
	int isTween = 0;
	public int triggerID;
	public string pathname;
	FollowPlayer cam;
	private Vector2 playerPos = Vector2.zero;
	private GameObject player;
	private int numberGos;
	private float eventTimer;
	private float delayTime = 10f;
	public float stunTime = 2.5f;

	// Use this for initialization
	void Start () {
		cam = (FollowPlayer)GameObject.FindObjectOfType(typeof(FollowPlayer));
		player = GameObject.FindGameObjectWithTag ("Player");
		if(player != null){
			playerPos = new Vector2 (player.transform.position.x, player.transform.position.z);
		}
	}
	
	// Update is called once per frame
	void Update () {
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
		//if there is still an enemy, just wait
		Vector2 viewport;
		numberGos = 0;
		foreach (GameObject go in gos) {
			viewport = cam.camera.WorldToViewportPoint(go.transform.position);
			// Viewport bounds of -1 to 2 reach a full screen beyond each edge, so enemies just off
			// screen still hold the wall up.
			if((viewport.x <= 2.0f)&&(viewport.x >= -1f)&&(viewport.y >= -1f)&&(viewport.y <= 2.0f))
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
		// The timer runs only while the wall is up and is never reset, so the 10 second minimum
		// counts from the raise.
		if(isTween == 1){
			eventTimer += Time.deltaTime;
		}
		GameObject[] gos2 = GameObject.FindGameObjectsWithTag("Spawn");
		foreach (GameObject go in gos2) {
			// This check comes before the lowering check below, so a spawner switched off here can
			// already trigger the reverse move in the same iteration.
			if( numberGos <= 0 && go.GetComponent<Spawner>().m_spawnerID == triggerID && isTween == 1 && eventTimer >= delayTime)
			{
				go.GetComponent<Spawner>().SetActive (false);
			}
			if(go.GetComponent<Spawner>().m_spawnerID == triggerID && go.GetComponent<Spawner>().IsActive() && isTween == 0)
			{
				iTween.MoveTo(gameObject,iTween.Hash("path",iTweenPath.GetPath(pathname),"time",2.0f,"easeType",iTween.EaseType.linear) );
				isTween = 1;
				
			}

			if(go.GetComponent<Spawner>().m_spawnerID == triggerID && !go.GetComponent<Spawner>().IsActive() && isTween == 1)
			{
				iTween.MoveTo(gameObject,iTween.Hash("path",iTweenPath.GetPathReversed(pathname),"time",2.0f,"easeType",iTween.EaseType.linear) );
				isTween = 2;
			}
			

		}



	}
	
}
