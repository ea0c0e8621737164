using UnityEngine;

public class Line_DamageBoss : MonoBehaviour
{
	public float	dis;
	public float	cd;

	private bool	m_isFire = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		GameObject	go = GameObject.FindGameObjectWithTag("Player");
		if(go != null)
		{
			Vector3 pos		=  go.transform.position - transform.position;
			// The beam runs from this object toward its grandparent's position, so this object
			// must have a grandparent.
			Vector3 forward	= transform.parent.parent.position - transform.position;
			pos.y	= 0;
			dis		= Vector3.Dot(pos, forward.normalized);
			dis		= (pos.magnitude * pos.magnitude) - (dis * dis);
			float cosAngle	= Vector3.Dot(pos.normalized, forward.normalized);
			if(cosAngle < 0)
				return;
			// The value is a squared distance and is never negative, so only the upper bound
			// matters. Only a firing beam does damage.
			if(m_isFire && dis > -1.0f && dis < 1.0f)
			{
				//produce damage every frame
				go.BroadcastMessage("Hit", 5.0f, SendMessageOptions.DontRequireReceiver);
			}
		}
		
	}
	
	void SetIsFire(bool isFire)
	{
		m_isFire = isFire;
	}
}
