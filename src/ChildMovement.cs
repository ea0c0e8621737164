/*
 * Keeps the object at the position and rotation it had at Start, restoring both in LateUpdate
 * after other scripts or physics have moved it. It also drops a bomb when the player is within 15
 * units, at most once every m_delayTime1 seconds.
 */
using UnityEngine;

public class ChildMovement : MonoBehaviour {
	private Quaternion ro;
	private Vector3 loc = Vector3.zero;
	private Vector3 m_dir = Vector3.zero;
	public Vector3 m_dir2 = Vector3.zero;
	public GameObject m_Bomb;
	public float m_delayTime1;
	public float m_delayTime2;
	private float m_fTime1;
	private float m_fTime2;
	private int m_numBomb;
	private int m_bombLimit = 2;
	public GameObject m_beamDamage;
	public float range;

	// Use this for initialization
	void Start () {
		ro = transform.rotation;
		loc = transform.position;
        range = 9999f;
	}
	
	// Update is called once per frame
	void Update () {
        m_fTime1 += Time.deltaTime;
		//Cannon shooting bombs
		GameObject threat = GameObject.FindGameObjectWithTag("Player");
		if(threat)
		{
			range = Vector3.Distance(transform.position, threat.transform.position);
			// m_numBomb is only ever incremented and never reset, so once two bombs have been
			// dropped this object never spawns another.
			if(range < 15 && m_fTime1 > m_delayTime1 && m_numBomb < m_bombLimit)
			{
				GameObject tempBomb = Instantiate(m_Bomb, transform.position, Quaternion.LookRotation(m_dir2)) as GameObject;
				m_numBomb++;
				tempBomb.rigidbody.velocity = Vector3.zero;
				m_fTime1 = 0;
			}
		}
        m_fTime2 += Time.deltaTime;
        if (m_fTime2 > m_delayTime2)
        {
            m_fTime2 = 0;
        }
	}
	void LateUpdate()
	{
		transform.position = loc;
		transform.rotation = ro;
	}
}
