using UnityEngine;

public class Laser_Damage : MonoBehaviour
{
	public float	dis;
	public float	cd;

	private bool	m_isFire = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//to disable the damage
		if(GetComponent<LaserEmitterSwitch>() && !GetComponent<LaserEmitterSwitch>().IsAcetive())
		{
			return;	
		}
		
		GameObject	go = GameObject.FindGameObjectWithTag("Player");
		if(go != null)
		{
			// Works in the horizontal plane, so the player's height does not affect whether the
			// beam hits.
			Vector3 pos		=  go.transform.position - transform.position;
			Vector3 forward	= transform.forward;
			//ignore distance as y-axis
			pos.y	= 0;
			dis		= Vector3.Dot(pos, forward.normalized);
			//Distance formular
			//dis^2 = (a^2 + b^2)-(a^2cos+b^2cos)
			dis		= (pos.magnitude * pos.magnitude) - (dis * dis);
			float cosAngle	= Vector3.Dot(pos.normalized, forward.normalized);
			
			// A player behind the emitter is never hit.
			if(cosAngle < 0)
				return;
			// Damage is applied every frame while firing, so total damage grows with frame rate.
			if(dis < 1.0f && m_isFire == true)
			{
				//produce damage every frame
				go.BroadcastMessage("Hit", 5.0f, SendMessageOptions.DontRequireReceiver);
			}
		}
		
	}
	
	void SetIsFire(bool isF)
	{
		m_isFire = isF;
	}
}
