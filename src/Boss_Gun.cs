using UnityEngine;
using System.Collections;

/// <summary>
/// Aims at the player and fires volleys with a symmetric spread. Below 1500 hp it switches from
/// m_bullet1 to m_bullet2.
/// </summary>
public class Boss_Gun : MonoBehaviour {

	public GameObject m_bullet1; // The bullet that will be fired by us.
	public GameObject m_bullet2;

	// Who and when will the gun fire?
	public float m_fireRange; // Flowery name to indicate what distance the gun will fire from
	public float m_fireDelay; // How long before we can fire again?

    public int m_vollysize; // How many times do we shoot in a volly? E.g 3 means 3 shoots apart
	public float m_vollyInterval; // Time between shots in a volley

	// Spread. How many/under what angle of the shoots will spread from the main beam
	public int m_spreadsize;
	public float m_spreadangle; // Measured in degrees
	
	public float height;
	
	// Internal state
	private bool m_isInRange; // True when the player is in range of the gun
	private bool m_isBlocked; // True when the gun has no line of fire to the player
	private float m_timer; // Counter used to flag when we can fire.
	private bool m_firingNow;
	
	private float m_tAngle;

    public GameObject ThingToSpawn;
    public int NumberToSpawn;
	public Vector3 offset = Vector3.zero;
	private ArrayList rotationbuffer1 = new ArrayList();
	private ArrayList rotationbuffer2 = new ArrayList();

	void Start () 
	{
		// Ensures each volley has at least one round.
		if (m_vollysize<1)
		{
			m_vollysize = 1;
		}
		for (int i=0; i<m_spreadsize; i++)
		{	
			Quaternion right = Quaternion.Euler(0, (i+1)*m_spreadangle ,0 );
			Quaternion left = Quaternion.Euler(0, -(i+1)*m_spreadangle, 0 );
			
			rotationbuffer1.Add(right);			
			rotationbuffer2.Add(left);
		}
	}
	
	void Update ()
	{
		if (MonoSingleton<GameManager>.instance.IsGameLevelEnded()) {
			return;
		}
	    if (GetComponent<BossHealth>().hp < 2000 && ThingToSpawn != null)
        {
	        Vector3 currentSpawnLocation = transform.position;
	        for (int i = 0; i < NumberToSpawn; i++)
	        {
	            Instantiate(ThingToSpawn, currentSpawnLocation, Quaternion.Euler(0, 0, 0));
	            currentSpawnLocation += offset;
             }
	        // One batch only: the prefab is let go once it has spawned.
	        ThingToSpawn = null;
        }
	    if (m_timer > 0.0f) {
	        m_timer -= Time.deltaTime;
        }
		
		
		GameObject threat = GameObject.FindGameObjectWithTag("Player");
		
		// Nothing to shoot at
		if (threat == null)
		{	
			return;
		}

		
		m_tAngle += Time.deltaTime;
		
		Vector3 direction = threat.transform.position - this.transform.position;
	
		float dist = (threat.transform.position - this.transform.position).sqrMagnitude;
		// Both distance values are squared, so no square root is taken. The viewport check keeps
		// the boss from firing while it is near a screen edge or off screen.
		if ( dist <= m_fireRange && InViewport() && !m_isBlocked)
		{
			m_isInRange = true;
			// Send message to movement script to stop
			// Send message to gun script to start firing
			this.gameObject.SendMessage("Move", false, SendMessageOptions.DontRequireReceiver);
			// BroadcastMessage also reaches child objects, so child guns and emitters get the same
			// in-range state as this object.
			this.gameObject.BroadcastMessage("SetInRange", m_isInRange, SendMessageOptions.DontRequireReceiver);	
            for (int i = 0; i < 3; i++)
			{
				// The first call starts the volley at the player; the others come while it runs.
				Shoot( direction);
				direction.x = direction.x + 10;
				direction.z = direction.z + 10;
			}
		}
		else
		{
			m_isInRange = false;
			// Send message to movement script to run
			// Send message to gun script to stop firing
			this.gameObject.SendMessage("Move", true, SendMessageOptions.DontRequireReceiver);
			this.gameObject.BroadcastMessage("SetInRange", m_isInRange, SendMessageOptions.DontRequireReceiver);			
		}
	}
	
	
	/// <summary>
	/// Only one volley runs at a time. Further calls are ignored while a volley is in progress or
	/// the cooldown timer is still above zero.
	/// </summary>
	void Shoot(Vector3 direction)
	{
		if (m_firingNow)
		{
			// If we are already emitting bullets, do not interfere with volly
			return;
		}
		
		// We need to sleep for a sec in between volleys
		if (m_timer > 0.0f)
		{
			return;
		}
		
		m_firingNow = true;

		StartCoroutine(VollyRoutine(direction));
	}
	
	/*
	   The VollyRoutine! This will be the loop that sends of the bullets. My gun is so big that it is independent from the threat,
	   unless it is inside the isInRange statement. 
	   
	   Basic principles:
		* Fire a specific amount off bullets with volly size
		* Fire a sped of bullets on each side of the main gun, depending on spread size
		* Fire off each spread bullet off with a spread angle
		* Sleep between firings, VollyInterval
		* After x loops, stop and sleep for a spell
	*/
	
	IEnumerator VollyRoutine (Vector3 direction)
	{	
		// The direction is fixed when the volley starts, so later rounds do not follow the player.
		// Each round fires 1 + 2 * m_spreadsize bullets. For example, spread 2 at 10 degrees gives
		// yaw offsets of -20, -10, 0, 10 and 20.
		for (int i=0; i<m_vollysize; i++)
		{
			Fire(direction);
			for( int k = 0; k< m_spreadsize; k++)
			{
			
				Quaternion spreadRotationRight = Quaternion.Euler(0, (1+k)*m_spreadangle ,0 );
				Quaternion spreadRotationLeft = Quaternion.Euler(0, -(1+k)*m_spreadangle, 0 );
			
				Vector3 spreadGoOneRight = spreadRotationRight * direction;
				Vector3 spreadGoTwoLeft = spreadRotationLeft * direction;

				Fire(spreadGoOneRight);
				Fire(spreadGoTwoLeft);		
			}
			yield return new WaitForSeconds(m_vollyInterval);
		}
	
		// The cooldown only starts after the last interval has elapsed. Consecutive volleys are
		// therefore at least m_vollysize * m_vollyInterval + m_fireDelay seconds apart.
		m_firingNow = false;
		m_timer = m_fireDelay;
	}
	
	void Fire (Vector3 direction)
	{
		// Make sure no vertical component of direction
		direction.y = 0;
		// Flattening then normalising gives a unit velocity on the XZ plane. If the target is
		// directly above or below, this leaves a zero vector.
		direction.Normalize();
		// Spawn the bullet
		if (GetComponent<BossHealth>().hp > 1500)
		{
			Vector3 adjust = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			// Bullets spawn height units above the pivot.
			adjust.y += height; 
			GameObject tempBullet = Instantiate(m_bullet1, adjust, Quaternion.LookRotation(direction)) as GameObject;
    		tempBullet.rigidbody.velocity = direction;
		}
		else
		{
			Vector3 adjust = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			adjust.y += height; 
			GameObject tempBullet = Instantiate(m_bullet2, adjust, Quaternion.LookRotation(direction)) as GameObject;
    		tempBullet.rigidbody.velocity = direction;
		}
	}

	bool InViewport()
	{
		// Viewport coordinates run from 0 to 1, so only the central 80% of the screen in each axis
		// counts as visible.
		Vector3 viewport = Camera.main.WorldToViewportPoint(transform.position);

		// Hard coded greyzone on the edges of the screen
		if (viewport.x < 0.1f || viewport.x > 0.9f || viewport.y < 0.1f || viewport.y > 0.9f)
		{
			return false;
		}

		return true;
	}
	
	public bool IsInRange()
	{
		return m_isInRange;
	}
	
	public void SetBlocked(bool isBlocked)
	{
		m_isBlocked = isBlocked;
	}
}
