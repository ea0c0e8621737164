using UnityEngine;
using System.Collections;

/// <summary>
/// Shared by the boss cannon and the turrets. Muzzle direction and position depend on the object's
/// exact name.
/// </summary>
public class Boss_Turret_Gun : MonoBehaviour {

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
	private bool m_isActive;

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
		
		if (MonoSingleton<GameManager>.instance.IsGameLevelEnded()) {
			return;
		}
        if (m_timer > 0.0f)
		{
			m_timer -= Time.deltaTime;
		}

        GameObject threat = GameObject.FindGameObjectWithTag("Player");
		
		// Nothing to shoot at
		if (threat == null)
		{	
			return;
		}
		
		Vector3 direction;
		// The name must match exactly. Spawned copies named "Cannon(Clone)" take the forward
		// direction instead.
		if (this.gameObject.name == "Cannon")
		{
			direction = -this.transform.forward;
		}
		else
		{
			direction = this.transform.forward;
		}
	
		float dist = (threat.transform.position - this.transform.position).sqrMagnitude;
		if ((m_isActive && !m_isBlocked) || m_firingNow)// * This could have simple range check in update, because OnTriggerEnter on rangemesh does not
														// * allways catch fast movements! The range check must be based on direction because
														// * particles do not emit from the transforms position! If better system is added
														// * please update the gun.
														// * Update:
														// * Added an OR check with the boolean of firing now, because the gun would shoot one second and stop the next
														// * due to check by direction. This update is added anyway and can be used in conjunction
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
		Vector3 gunPosition = transform.position;
		// Names other than these three fire from the pivot itself.
		if (this.gameObject.name == "Cannon")
		{
			gunPosition = transform.position;
		}
		else if (this.gameObject.name == "Turret 1")
		{
			// Muzzle offset, 7 units forward and 4.5 units up from the pivot.
			gunPosition = (transform.position + transform.forward * 7f + transform.up * 4.5f);
		}
		else if (this.gameObject.name == "Turret 2")
		{
			gunPosition = (transform.position + transform.forward * 5f + transform.up * 3f);
		}
		
		GameObject tempBullet = Instantiate(m_bullet, gunPosition, Quaternion.LookRotation(direction)) as GameObject;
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
	
	public void SetActive(bool isActive)
	{
		// This is the only place m_isActive changes, so the gun stays idle until something sends
		// SetActive(true).
		m_isActive = isActive;
	}
}
