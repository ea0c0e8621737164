using UnityEngine;

public class TimedLife : MonoBehaviour {
	float timer;
	public float lifetime;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// Destroyed after lifetime seconds; zero or less destroys on the first Update.
		if(timer >= lifetime)
		{
			Destroy(gameObject);
		}
	}
}
