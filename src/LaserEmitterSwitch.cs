/*
 * Drives this object's ParticleSystem from a flag set by SetActive messages. Awake pauses it, then
 * each Update calls Play or Stop to match the flag, and every helper returns quietly if no
 * ParticleSystem is found.
 */
using UnityEngine;

public class LaserEmitterSwitch : MonoBehaviour
{
	private bool m_isActive;
	
	void Awake()
	{
		ParticleSystem particles = (ParticleSystem)gameObject.GetComponent("ParticleSystem");
		
		if (particles == null)
		{
			return;
		}
		particles.Pause();
		
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		if (m_isActive)
		{
			EmitterOn();
		}
		else
		{
			EmitterOff();
		}
		
	}
	
	void EmitterOn()
	{
		ParticleSystem particles = (ParticleSystem)gameObject.GetComponent("ParticleSystem");
		
		if (particles == null)
		{
			return;
		}
		particles.Play();
	}
	
	void EmitterOff()
	{
		ParticleSystem particles = (ParticleSystem)gameObject.GetComponent("ParticleSystem");
		
		if (particles == null)
		{
			return;
		}
		particles.Stop();
		
	}
	
	void SetActive(bool isActive)
	{
		m_isActive = isActive;
	}
	
	public bool IsAcetive()
	{
		return m_isActive;
	}
	
}
