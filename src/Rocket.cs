/*
 * Moves a fired rocket outward until it hits something or covers its range, speeding up partway
 * there. RocketPod sets the starting velocity and calls Boost before Start runs. Boost broadcasts
 * scale its damage, acceleration and trail, and Unboost reverts them.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {

	public GameObject explosion;
	public AudioClip hit;

	public float range;
	public float speed;
	public int damage;

	private float stage2 = 4f;
	private float multiplier = 1f;

	float rangeSq;
	Vector3 initialPosition;
	Vector3 direction;
	bool accelerated;
		
	// Use this for initialization
	void Start () 
	{
		rangeSq = range * range;
		initialPosition =  transform.position;
		
		direction = rigidbody.velocity.normalized;
		// The velocity is divided by stage2 for the first stretch; e.g. a unit velocity with speed
		// 20 becomes 5.
		rigidbody.velocity *= speed/stage2;
		accelerated = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	
		this.transform.position += direction*speed*Time.deltaTime;
		float disp = (this.transform.position - initialPosition).sqrMagnitude;
		// Squared distances are compared, so the switch comes past range/√3 (about 0.58 of range);
		// velocity then grows by stage2 times the boost multiplier, e.g. 5 to 20 unboosted.
		if(disp > rangeSq/3.0f && accelerated == false)
		{
			accelerated = true;
			rigidbody.velocity *= stage2 * multiplier;
		}

		if(disp >= rangeSq)
		{
			Destroy(gameObject);
		}
	}
	
	bool enter;
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "Probe" || collider.tag == "WallH" || collider.tag == "WallV")
		   return;

		// Destroy takes effect at frame end, so this flag stops a second overlapping collider from
		// also being hit in the same frame.
		if(enter) return;
		enter = true;

		
		collider.gameObject.SendMessage("Hit",damage*multiplier, SendMessageOptions.DontRequireReceiver);
		doExplosion();
		Destroy(gameObject);
	}

	void doExplosion()
	{
		AudioSource.PlayClipAtPoint(hit, transform.position);
		var ExplosionInstance = Instantiate(explosion, this.transform.position, this.transform.rotation);
		Destroy(ExplosionInstance, 3.0f);
	}

	void OnEnable()
	{
	    Messenger<float, float>.AddListener("rocket boost", new Callback<float,float>(Boost));
	    Messenger.AddListener("rocket unboost", new Callback( Unboost) );  
	    Messenger.AddListener("unboost all", new Callback( Unboost) );  

	}

	void OnDisable()
	{
	    Messenger<float, float>.RemoveListener("rocket boost", new Callback<float,float>(Boost));
	    Messenger.RemoveListener("rocket unboost", new Callback(Unboost));
	    Messenger.RemoveListener("unboost all", new Callback(Unboost));
	}

	
	public void Boost(float multiply)
	{
		// An earlier boost's trail is undone first, so Unboost's one division restores it.
		Unboost();
		multiplier = multiply;

		// increase range/trail time
		TrailRenderer trail = GetComponent<TrailRenderer>();
		trail.time *=multiply;
		trail.startWidth *= multiply;

		//recolor rocket
		renderer.material.color = Color.red;
	}

	private void Boost(float multiply, float boostDuration)
	{
		Boost(multiply);
	} 

	void Unboost()
	{
		// Unity's equality treats a destroyed component as null, so a broadcast reaching a
		// destroyed rocket stops here.
		if(this == null)
		{
			return;
		}

	    TrailRenderer trail = GetComponent<TrailRenderer>();
		trail.time /=multiplier;
		trail.startWidth /= multiplier;
		
		//recolor rocket
		renderer.material.color = new Color(.5f,.5f,.5f);

		// With the multiplier back at 1, a repeated Unboost divides by 1 and leaves the trail as
		// it is.
		multiplier = 1;
	}
	
}
