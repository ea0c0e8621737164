/*
 * Tracks a boss's total health: its own hp plus the current hp of every BossChildHealth beneath
 * it, summed again each frame. Own hp takes damage only after four CountUpDeath calls, which
 * children send as they die. At zero it broadcasts HealthZero and SetIsSpawning, wakes m_boss and
 * clears its invulnerability, and, if destroyObject is set, gives the player 500 score and
 * destroys itself.
 */
using UnityEngine;

public class BossHealth : MonoBehaviour
{
	float maxHp;
	
	public float hp;
	float childrenHp;
	public GameObject m_boss;
	int count = 0;
	
	public GameObject m_Bomb;
	
	public float m_rSpeed;
	float m_time;
	float m_delay;
	
	public bool destroyObject = true;
	float m_tDelay = 2.0f;
	
	public float GetMaxHp()
	{
		return maxHp;
	}
	
	public float GetHp()
	{
		return hp + childrenHp;
	}
	
	void Start()
	{
		// maxHp keeps the inspector value from before the clamp below, then gains the children's
		// starting hp.
		maxHp = hp;
		if(hp <= 0)
		{
			hp = 1;
		}
		foreach(BossChildHealth child in GetComponentsInChildren<BossChildHealth>())
		{
			childrenHp += child.GetHp();
		}
		
		maxHp += childrenHp;
		
		m_delay = 5;
	}
	
	void Update()
	{
		childrenHp = 0;	
		
		foreach(BossChildHealth child in GetComponentsInChildren<BossChildHealth>())
		{
			childrenHp += child.GetHp();
		}		
		
		if(hp <= 0)
		{
			gameObject.BroadcastMessage("HealthZero", SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("SetIsSpawning", true, SendMessageOptions.DontRequireReceiver);
			m_boss.SendMessage("SetAwake", true, SendMessageOptions.DontRequireReceiver);
			m_boss.SendMessage("SetInvul", false, SendMessageOptions.DontRequireReceiver);
			
			if(destroyObject)
			{
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				if(player)
				{
					player.SendMessage("AddScore", 500);
				}
				Destroy(gameObject);
			}
		}
		
		if(count >=4 && m_tDelay > 0)
		{
			m_tDelay -= Time.deltaTime;
		}
		
		if(m_tDelay <= 0)
		{
			m_time += Time.deltaTime;
			transform.Rotate(Vector3.up * Time.deltaTime * m_rSpeed);
			gameObject.BroadcastMessage("SetIsFire", true, SendMessageOptions.DontRequireReceiver);

			if(m_time > m_delay)
			{
				// The integer overload gives 3 to 7 seconds until the next spin reversal.
				m_delay = Random.Range(3, 8);
				m_rSpeed = -m_rSpeed;
				m_time = 0;
			}
		}
	}
	
	public void Hit (int damage)
	{
		if(count >= 4)
		{
			hp -= damage;
		}
		if(hp < 0)
		{
			hp = 0;
		}
		
		gameObject.BroadcastMessage("StartFlashing", SendMessageOptions.DontRequireReceiver);
	}
	void CountUpDeath() 
	{
		count++;
	}
}
