using UnityEngine;

/// <summary>
/// Beam weapon that deals damage every frame while the player stands inside a rectangle in front of
/// the emitter.
/// </summary>
public class Boss_Laser_Gun : MonoBehaviour
{
	public float m_range;
	public ParticleSystem m_impact;
	
	// Internal state
	private bool m_isInRange; // True when the player is in range of the gun
	private bool m_isBlocked; // True when the gun has no line of fire to the player
	private float m_timer; // Counter used to flag when we can fire.
	private bool m_firingNow;
	private bool m_isActive;
	
	private float m_hitDelay = 0;
	private ParticleSystem impact;
	
	// Sound effects
	public AudioSource m_shootSound;
	public AudioSource m_impactSound;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{		
		GameObject threat = GameObject.FindGameObjectWithTag("Player");
		
		// Nothing to shoot at
		if (!threat)
		{	
			return;
		}
		
		Vector3 direction = -transform.forward;
	
		// Firing is driven by m_isActive, which arrives through the SetActive message, rather than
		// by distance.
		if ((m_isActive && !m_isBlocked) || m_firingNow)
		{
			if (m_shootSound && !m_shootSound.isPlaying)
			{
				m_shootSound.Play();
			}
			m_isInRange = true;
			// Send message to movement script to stop
			// Send message to gun script to start firing
			gameObject.SendMessage("Move", false, SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("SetInRange", m_isInRange, SendMessageOptions.DontRequireReceiver);	
			gameObject.BroadcastMessage("SetFiring", m_firingNow, SendMessageOptions.DontRequireReceiver);
			// This broadcast also reaches this component's own SetActive with the same value.
			// Child LaserEmitterSwitch objects use it to play or stop their particles.
			gameObject.BroadcastMessage("SetActive", m_isActive, SendMessageOptions.DontRequireReceiver);
			
			Shoot(direction, threat);
		}
		else
		{
			if (m_shootSound)
			{
				m_shootSound.Stop();
			}
			m_isInRange = false;
			// Send message to movement script to run
			// Send message to gun script to stop firing
			gameObject.SendMessage("Move", true, SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("SetInRange", m_isInRange, SendMessageOptions.DontRequireReceiver);			
			gameObject.BroadcastMessage("SetFiring", m_firingNow, SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("SetActive", m_isActive, SendMessageOptions.DontRequireReceiver);	
		}
	}
	
	void Shoot (Vector3 direction, GameObject player)
	{
		// Check that the player is in the range of the laser
		
		// Points of the laser 
		Vector3 botLeftNear = this.transform.position + -this.transform.right * 2.5f;
		Vector3 botRightNear = this.transform.position + this.transform.right * 2.5f;
		Vector3 botRightFar = botRightNear + this.transform.up * m_range;
		Vector3 botLeftFar = botLeftNear + this.transform.up * m_range;
		
		// The test uses world x and z against corner coordinates. It only matches the beam while
		// the far edge lies at lower z and the right edge at higher x than the near-left corner.
		if (player.transform.position.z > botRightFar.z &&
		player.transform.position.z < botLeftNear.z &&
		player.transform.position.x > botLeftNear.x &&
		player.transform.position.x < botRightFar.x)
		{
			// Player is within range
			player.BroadcastMessage("Hit", 5f, SendMessageOptions.DontRequireReceiver);
			
			if (!m_impactSound.isPlaying)
				m_impactSound.Play();
			
			// Only one impact effect exists at a time.
			if (impact == null)
			{
				impact = (ParticleSystem)Instantiate(m_impact, player.transform.position, Quaternion.LookRotation(-this.transform.forward));
			}
		}
		else
		{
			// Players is out of range
			
			// Points of the laser beam
			
			Vector3 botLeftNear2 = this.transform.position + -this.transform.right * 3f;
			Vector3 botRightNear2 = this.transform.position + this.transform.right * 3f;
			Vector3 botRightFar2 = botRightNear2 + this.transform.up * m_range;
			Vector3 botLeftFar2 = botLeftNear2 + this.transform.up * m_range;
			
			if (player.transform.position.z < botRightFar2.z ||
			player.transform.position.z > botLeftNear2.z ||
			player.transform.position.x < botLeftNear2.x ||
			player.transform.position.x > botRightFar2.x)
			{
				if (impact != null)
				{
					impact.Stop();
					Destroy(impact.gameObject);
					m_impactSound.Stop();
				}
			}
		}
		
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
		m_isActive = isActive;
		if(!isActive)
		{
			if (impact != null)
			{
				impact.Stop();
				Destroy(impact.gameObject);
			}
		}
		
	}
}
