/*
 * Every time seconds, spawns obj at a random point in a flat disc of radius range around this
 * object, 5 units up.
 */
using UnityEngine;

public class SpawnInCircle : MonoBehaviour {
	float timer;
	public GameObject obj;
	public float time;
	public float range;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;

		// The loop spawns several objects when one frame spans more than one interval.
		while (timer > time)
		{
			timer -= time;
			Vector3 offset = Vector3.zero;
			Vector2 point = Random.insideUnitCircle;
			offset.x = point.x;
			offset.z = point.y;

			offset *= range;
			offset.y = 5;
			Instantiate(obj, transform.position + offset, transform.rotation);
		}
	}
}
