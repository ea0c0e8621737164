/*
 * Pauses this object's particle system on wake, then drives it from the hp of the root object's
 * BasicHealth: it plays below 1750 and is stopped and removed at 0 or below.
 */
using UnityEngine;

public class EmitterSwitch : MonoBehaviour {
	
	private int m_originalHP;
	
	private void Awake() {
		ParticleSystem particles = (ParticleSystem) gameObject.GetComponent("ParticleSystem");
		
		if (particles == null) return;
		
		particles.Pause();
	}
	
	private void Start() {
		m_originalHP = this.transform.root.GetComponent<BasicHealth>().hp;
	}
	
	// Update is called once per frame
	void Update() {
		// At 0 or below both checks run in the same frame, Play first and then Stop and Destroy.
		if (this.transform.root.GetComponent<BasicHealth>().hp < 1750)
		{
			EmitterOn();
		}
		if (this.transform.root.GetComponent<BasicHealth>().hp <= 0)
		{
			EmitterOff();
		}
	}
	
	private void EmitterOn() {
		ParticleSystem particles = (ParticleSystem) gameObject.GetComponent("ParticleSystem");
		
		if (particles == null) return;
		
		particles.Play();
	}
	
	private void EmitterOff() {
		ParticleSystem particles = (ParticleSystem) gameObject.GetComponent("ParticleSystem");
		
		if (particles == null) return;
		
		particles.Stop();
		Destroy(particles);
	}
}
