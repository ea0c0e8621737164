using UnityEngine;

public class BH_BombSwitch : MonoBehaviour {

	//the hp boss needs to explode bomb	
	public int m_hp;
	//the switch's id, must be unique.
	public int m_switchID = 0;
	//if the object should get destroyed after being hit
	//when m_hp reaches zero
	public bool m_destroyObject = true;
	//set this to true to disable flashing when hit
	public bool m_flashIfHPBelowZero = false;
	
	bool m_isDead;
	bool m_isEnabled;

	void Start ()
	{
		// Keeps hp at least 1, so the switch does not report zero health on its first frame.
		if(m_hp <= 0)	m_hp = 1;

		// Hits are ignored until SetEnabled(true) is called.
		m_isEnabled = false;
	}

	void Update ()
	{
		// HealthZero is broadcast once, whether or not m_destroyObject is set.
		if(m_hp <= 0 && !m_isDead)
		{
			gameObject.BroadcastMessage("HealthZero", SendMessageOptions.DontRequireReceiver);

			if(m_destroyObject)
			{
				Destroy(this.gameObject, 0.3f);
			}
			m_isDead = true;
		}
	}

	public void Hit(int damage)
	{

		if(m_isDead || !m_isEnabled)	return;

		m_hp -= damage;

		// Flashing happens while hp remains above zero, or at any hp with m_flashIfHPBelowZero set.
		if(m_hp > 0 || m_flashIfHPBelowZero)
		{
			//send it to all childrens
			gameObject.BroadcastMessage("StartFlashing", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetEnabled(bool isEnabled)
	{
		m_isEnabled = isEnabled;
	}

	public int GetID()
	{
		return m_switchID;
	}
}
