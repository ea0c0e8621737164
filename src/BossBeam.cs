/*
 * Every m_delayTime seconds, fires a projectile along m_dir with velocity ten times m_dir, so the
 * speed grows with the length of m_dir.
 */
using UnityEngine;

public class BossBeam : MonoBehaviour {

	public GameObject m_beamDamage;

	public float m_delayTime;
	float m_fTime;
	
	#region Ray
	//ray stuff
	public Vector3 m_dir = Vector3.zero;

	#endregion

	void Start () {

	}

	void Update () {

		m_fTime += Time.deltaTime;
		if(m_fTime > m_delayTime)
		{
			Fire(m_dir);
			m_fTime = 0;
		}

	}

	void Fire(Vector3 direction)
	{
		GameObject bullet = Instantiate(m_beamDamage, 
		                                transform.position, 
		                                Quaternion.LookRotation(direction)) as GameObject;
		
		bullet.rigidbody.velocity = direction * 10f;
	}
}
