using UnityEngine;

/// <summary>
/// Once hp drops below zero, turns off spawner 1 and spawns the target and particles 10 right and 4
/// up from the glass.
/// </summary>
public class GlassDestory : MonoBehaviour {
	public GameObject target;
	public GameObject particles;
	GameObject myTarget;
	
	private int ct = 1;
	private int ct2 = 1;
	private bool isDeleteEnemy;
	
	private Vector3 offset;
	// Use this for initialization
	void Start () {
		offset = new Vector3(10.0f, 4.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		// This runs once, on the first frame hp is below zero.
		if(this.GetComponent<BasicHealth>().hp < 0 && !isDeleteEnemy)
		{
			isDeleteEnemy = true;
			
			GameObject[] gos = GameObject.FindGameObjectsWithTag("Spawn");
			foreach (GameObject go in gos) {
				if(go.GetComponent<Spawner>().m_spawnerID == 1)
				{
					go.GetComponent<Spawner>().SetActive (false);
				}
			}
			
			myTarget = (GameObject)Instantiate (target, transform.position + offset, Quaternion.Euler (0, 0, 0));
			myTarget = (GameObject) Instantiate (particles, transform.position + offset, Quaternion.Euler (0, 0, 0));
		}
	}
	
}
