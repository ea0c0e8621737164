using UnityEngine;

public class HealthPack : MonoBehaviour {
	
	public int HealAmount;
	public AudioClip sound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// rotate the box by 100 degrees per second
		transform.Rotate(Vector3.forward * Time.deltaTime * 100);
	}
	
	/// <summary>
	/// The message goes to whatever enters the trigger, and receivers without a Heal method are
	/// ignored.
	/// </summary>
	void OnTriggerEnter(Collider collider){
		// destory the box
		Destroy(gameObject);
		  // PlayClipAtPoint uses its own temporary source, so the sound outlives this object even
		  // though it is destroyed.
		  AudioSource.PlayClipAtPoint(sound,transform.position);
		// tell any collider who come in 
		collider.gameObject.SendMessage("Heal", HealAmount, SendMessageOptions.DontRequireReceiver);
	}
}
