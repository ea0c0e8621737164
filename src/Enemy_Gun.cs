using UnityEngine;
using System.Collections;

public class Enemy_Gun : MonoBehaviour {

	public GameObject m_bullet; // The bullet that will be fired by us.
	
	// Who and when will the gun fire?
	public float m_fireRange; // Flowery name to indicate what distance the gun will fire from
	public float m_fireDelay; // How long before we can fire again?

    public int m_vollysize; // How many times do we shoot in a volly? E.g 3 means 3 shoots apart
	public float m_vollyInterval; // Time between shots in a volley

	// Spread. How many/under what angle of the shoots will spread from the main beam
	public int m_spreadsize;
	public float m_spreadangle; // Measured in degrees
	
	// Internal state
	private bool m_isInRange; // True when the player is in range of the gun
	private bool m_isBlocked; // True when the gun has no line of fire to the player
	private float m_timer; // Counter used to flag when we can fire.
	private bool m_firingNow;
	private bool m_isSpawning;

	private ArrayList rotationbuffer1 = new ArrayList();
	private ArrayList rotationbuffer2 = new ArrayList();
	
	void Start () 
	{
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
		if (MonoSingleton<GameManager>.instance.IsGameLevelEnded())
		{
			return;
		}
		if (m_timer > 0.0f)
		{
			m_timer -= Time.deltaTime;
		}
		
		
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		// Nothing to shoot at
		if (player == null)
		{	
			return;
		}
		
		Vector3 direction = player.transform.position - this.transform.position;
	
		float dist = (player.transform.position - this.transform.position).sqrMagnitude;
		// Keeps the in-range state while a volley is running, so movement stays stopped until the
		// volley ends.
		if ((dist <= m_fireRange && InViewport() && !m_isBlocked && !m_isSpawning) || m_firingNow)
		{
			m_isInRange = true;
			// Send message to movement script to stop
			// Send message to gun script to start firing
			this.gameObject.SendMessage("Move", false, SendMessageOptions.DontRequireReceiver);
			this.gameObject.BroadcastMessage("SetInRange", m_isInRange, SendMessageOptions.DontRequireReceiver);
			this.gameObject.BroadcastMessage("SetFiring", m_firingNow, SendMessageOptions.DontRequireReceiver);
						
			Shoot(direction);
		}
		else
		{
			m_isInRange = false;
			// Send message to movement script to run
			// Send message to gun script to stop firing
			this.gameObject.SendMessage("Move", true, SendMessageOptions.DontRequireReceiver);
			this.gameObject.BroadcastMessage("SetInRange", m_isInRange, SendMessageOptions.DontRequireReceiver);	
			this.gameObject.BroadcastMessage("SetFiring", m_firingNow, SendMessageOptions.DontRequireReceiver);	
		}
	}
	
	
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
	   The VollyRoutine! This will be the loop that sends of the bullets. My gun is so big that it is independent from the player,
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
	
		m_firingNow = false;
		m_timer = m_fireDelay;
	}
	
	void Fire (Vector3 direction)
	{
		// Make sure no vertical component of direction
		direction.y = 0;
		direction.Normalize();
		// Spawn the bullet
		GameObject tempBullet = Instantiate(m_bullet, transform.position, Quaternion.LookRotation(direction)) as GameObject;
    	tempBullet.rigidbody.velocity = direction;
	}

	bool InViewport()
	{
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
	
	/// <summary>
	/// Private, but SendMessage can still call it. While true, the gun will not start a new volley.
	/// </summary>
	private void SetIsSpawning(bool isSpawning)
	{
		m_isSpawning = isSpawning;
	}
}
