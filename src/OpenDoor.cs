/*
 * Moves this object along the "openDoor" iTween path when the Spawner with a matching triggerID
 * turns active, and back along the reversed path once it is inactive. isTween only steps 0, 1, 2,
 * so each move starts at most once and nothing happens after state 2.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour {

	int isTween = 0;
	public int triggerID;
	GameObject cam;
	public float stunTime = 2.5f;

	// Use this for initialization
	void Start () {
		cam = GameObject.FindGameObjectWithTag("MainCamera");
	}

	// Update is called once per frame
	void Update () {
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Spawn");
		foreach (GameObject go in gos) {
			if(go.GetComponent<Spawner>().m_spawnerID == triggerID && go.GetComponent<Spawner>().IsActive() && isTween == 0)
			{
				iTween.MoveTo(gameObject,iTween.Hash("path",iTweenPath.GetPath("openDoor"),"time",2.0f,"easeType",iTween.EaseType.linear) );
				isTween = 1;
				
			}
			
			if(go.GetComponent<Spawner>().m_spawnerID == triggerID && !go.GetComponent<Spawner>().IsActive() && isTween == 1)
			{
				iTween.MoveTo(gameObject,iTween.Hash("path",iTweenPath.GetPathReversed("openDoor"),"time",2.0f,"easeType",iTween.EaseType.linear) );
				isTween = 2;
			}
			
			
		}
		
		
		
	}
	
	
}
