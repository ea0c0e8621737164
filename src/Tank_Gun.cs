/*
 * Aims a turret at the player and fires spread volleys while the player is close and well on
 * screen; otherwise it swings back to the hull's rotation. Each frame it reports MoveTank and
 * InRange up the hierarchy. Shoot starts VollyRoutine only when no volley is running and the
 * cooldown has expired, and the cooldown is set after the last volley.
 */
using UnityEngine;
using System.Collections;

public class Tank_Gun : MonoBehaviour {

	Quaternion m_originalRot;

	public GameObject m_bullet;
	public float m_rotSpeed = 100.0f;
	public float m_fireRange;
	float m_timer;

	public float m_fireDelay;
	public int m_vollysize;
	public float m_vollyInterval;

	public int m_spreadsize;
	public float m_spreadangle;

	ArrayList rotationbuffer1 = new ArrayList();
	ArrayList rotationbuffer2 = new ArrayList();

	bool m_isInRange;
	bool m_firingNow;
	bool m_isSpawning;

	GameObject player;
	void Start () {

		m_originalRot = transform.rotation;

		if(m_vollysize < 1)	m_vollysize = 1;
		// The spread rotations are precomputed in pairs about y: spreadsize 2 with angle 10 gives
		// plus and minus 10 and 20 degrees, so each shot fires 5 bullets.
		for(int i = 0; i < m_spreadsize; i++)
		{
			Quaternion q1 = Quaternion.Euler(0f , (i+1) * m_spreadangle, 0f);
			Quaternion q2 = Quaternion.Euler(0f , -(i+1) * m_spreadangle, 0f);

			rotationbuffer1.Add(q1);
			rotationbuffer2.Add(q2);
		}

		player = GameObject.FindGameObjectWithTag("Player");
	}

	void Update () {

		// The cooldown keeps running even before the level starts or after it ends.
		if(m_timer > 0)
		{
			m_timer -= Time.deltaTime;
		}

		if(!GameManager.instance.IsLevelStarted()
		   || GameManager.instance.IsGameLevelEnded())	return;

		
		if(!player)			return;

		
		// The rest rotation follows the root every frame, so when the player is out of range the
		// turret returns to the hull's heading.
		m_originalRot = 
			transform.root.rotation;


		Vector3 direction = player.transform.position - transform.position;
		
		// The distance is squared, so m_fireRange is a squared range: a reach of 20 units needs a
		// value of 400.
		float distance = (player.transform.position - transform.position).sqrMagnitude;

		Transform parent = transform.parent;

		AIMovement_Turret ai = null;

		if(!parent)
		{
			ai =
				gameObject.GetComponent<AIMovement_Turret>();
			
			if(!ai)
			{
				Debug.Log("AI movement for stationary objects missing! This should not be the case!");
				return;
			}
		}
		else
		{
			ai = parent.GetComponent<AIMovement_Turret>();
			
			if(!ai)
			{
				Debug.Log("AI movement for stationary objects missing! This should not be the case!");
				return;
			}
		}
		
		if(distance <= m_fireRange
		   && InViewport() && !m_isSpawning)
		{
			//rotate towards player
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), m_rotSpeed * Time.deltaTime);
			
			m_isInRange = true;
			
			gameObject.SendMessageUpwards("MoveTank", false, SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessageUpwards("InRange", m_isInRange, SendMessageOptions.DontRequireReceiver);
			Shoot(direction);
		}
		else
		{
			// While spawning, the turret neither turns nor sends anything upward.
			if(!m_isSpawning)
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, m_originalRot, m_rotSpeed * Time.deltaTime);
				
				
				m_isInRange = false;
				
				gameObject.SendMessageUpwards("MoveTank", true, SendMessageOptions.DontRequireReceiver);
				gameObject.SendMessageUpwards("InRange", m_isInRange, SendMessageOptions.DontRequireReceiver);
			}
		}
	
	}

	void Shoot(Vector3 direction)
	{
		if(m_firingNow)	
			return;

		if(m_timer > 0f)	
			return;

		m_firingNow = true;

		StartCoroutine(VollyRoutine(direction));
	
	}

	IEnumerator VollyRoutine(Vector3 direction)
	{
		// The direction is fixed when the routine starts, and a wait also follows the last volley
		// before the cooldown is set.
		for(int i = 0; i < m_vollysize; i++)
		{
			Fire(direction);
			
			for(int j = 0; j < m_spreadsize; j++)
			{
				Vector3 d1 = (Quaternion)rotationbuffer1[j] * direction;
				Vector3 d2 = (Quaternion)rotationbuffer2[j] * direction;
				
				Fire(d1);
				Fire(d2);
			}
			
			yield return new WaitForSeconds(m_vollyInterval);
		}
		
		m_firingNow = false;
		
		m_timer = m_fireDelay;
	}


	void Fire(Vector3 direction)
	{
		// Flattening and then normalizing gives every bullet a speed of one unit per second in the
		// horizontal plane.
		direction.y = 0f;
		direction.Normalize();
		
		GameObject bullet = Instantiate(m_bullet,
		                                transform.position,
		                                Quaternion.LookRotation(direction)) as GameObject;
		
		bullet.rigidbody.velocity = direction;
	}

	public bool IsInRange()
	{
		return m_isInRange;
	}


	void SetIsSpawning(bool isSpawning)
	{
		m_isSpawning = isSpawning;
	}

	bool InViewport()
	{
		// Only the middle 80 percent of the viewport on each axis counts as visible.
		Vector3 p = Camera.main.WorldToViewportPoint(transform.position);
		
		return !(p.x < 0.1f || p.x > 0.9f ||
		         p.y < 0.1f || p.y > 0.9f);
	}
}
