using UnityEngine;

public class BossChildHealth : MonoBehaviour 
{
	public int hp;
	public bool flashIfHPBelowZero;
	public GameObject m_Booster;
	
	bool isDead = false;
	public bool destroyObject = true;
	
	
	public int GetHp()
	{
		return hp;
	}
	
	void Start()
	{
		// A part set to 0 or less starts at 1, so it does not die on its first frame.
		if(hp <= 0)
		{
			hp = 1;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if(hp <= 0)
		{
			if(!isDead)
			{
				if(m_Booster)
				{
					Instantiate(m_Booster, transform.position, Quaternion.Euler(0, 0, 0));
				}
				// The root must handle CountUpDeath, since this send requires a receiver.
				transform.root.SendMessage("CountUpDeath");
				gameObject.BroadcastMessage("HealthZero", SendMessageOptions.DontRequireReceiver);
				// isDead keeps this block to one run, whether or not the object is destroyed.
				if(destroyObject)
				{
				Destroy(gameObject, 0.3f); 
				}
				isDead = true;
			}
		}
	}
	
	public void Hit (int damage)
	{

		if(isDead)
			return;
		
		hp -= damage;
		
		if(hp < 0)
		{
			hp = 0;
		}
		
		if(hp > 0 || flashIfHPBelowZero)
		{
			gameObject.BroadcastMessage("StartFlashing", SendMessageOptions.DontRequireReceiver);
		}
	}
}
