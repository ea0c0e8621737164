/*
 * Plays a chain of explosions once StartExploding is called. Start hides every explosion. Update
 * then shows them in array order, 0.25 seconds apart, and hides each one after its 3 seconds run
 * out. While the last explosion is showing, SetRealDead(true) is broadcast every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss_Detonation : MonoBehaviour {


	public GameObject[] m_explosions;
	float m_explosionTime = 3f;
	
	List<float> m_explosionTimes = new List<float>();

	public AudioClip m_explodeSound;
	
	float m_nextExplosionDelay;
	int m_explosionLimit;
	int m_numExploded;
	bool m_isExploding;
	
	void Start ()
	{
		m_explosionLimit = m_explosions.Length;
	
		for(int i = 0; i < m_explosions.Length; i++)
		{
			m_explosions[i].SetActive(false);
			m_explosionTimes.Add(m_explosionTime);
		}
	}
	
	void Update ()
	{
		if(m_isExploding)
		{
			//RIP!
			if(m_explosions[m_explosionLimit - 1].activeInHierarchy
			   || m_explosions[m_explosionLimit - 1].activeSelf)
			{
				gameObject.BroadcastMessage("SetRealDead", true, SendMessageOptions.DontRequireReceiver);
			}
	
			if(m_numExploded >= m_explosionLimit)	
			{
				return;
			}
	
			m_nextExplosionDelay -= Time.deltaTime;
	
			// The delay starts at zero, so the first explosion appears on the first exploding
			// frame; with 4 explosions the last one appears about 0.75 seconds later.
			if(m_nextExplosionDelay < 0)
			{
				
				if(m_explodeSound)
				{
					AudioSource.PlayClipAtPoint(m_explodeSound, m_explosions[m_numExploded].transform.position);
				}
				
				m_explosions[m_numExploded].SetActive(true);
				
				m_numExploded++;
				
				m_nextExplosionDelay = 0.25f;
			}
			
			for(int i = 0; i < m_explosionTimes.Count; i++)
			{
				if(m_explosions[i].activeInHierarchy 
				   || m_explosions[i].activeSelf)
				{
					m_explosionTimes[i] -= Time.deltaTime;
				}
				
				if(m_explosionTimes[i] < 0)
				{
					m_explosions[i].SetActive(false);
				}
			}
		}
	}
	
	public void StartExploding()
	{
		m_isExploding = true;
	}
}
