/*
 * Drives a tank toward a waypoint set by SetTarget at a constant speed, turning gradually toward
 * it while always moving along its own forward axis, so it follows curved paths rather than
 * sliding. Nothing runs until the GameManager reports the level started, and it stops when the
 * level ends. Each frame it reports arrival through SetIsReached and starts or stops the object's
 * engine AudioSource to match.
 */
using UnityEngine;

public class AIMovement_Tank : MonoBehaviour 
{

    private Transform m_target;
    private Vector3 m_targetPos;

    public float m_moveSpeed;
    private bool m_isReached;
    private bool m_onTarget;
    private bool m_isMoving;
    private bool m_isBlocked;

    private Transform m_trans;

    public int m_rotSpeed = 5;

	void Awake () 
    {
        m_trans = transform;

        GameObject goTarget = GameObject.FindGameObjectWithTag("Player");
        if (goTarget)
            m_target = goTarget.transform;

        m_isReached = false;
        m_isMoving = true;

        // Passes the inspector move speed to this object and its children once at wake-up; later
        // SetMoveSpeed calls are not rebroadcast.
        gameObject.BroadcastMessage("SetVelocity", m_moveSpeed, SendMessageOptions.DontRequireReceiver);
	}
	
	void Start () 
    {
	}
	
	void Update () 
    {
        if (!MonoSingleton<GameManager>.instance.IsLevelStarted() || MonoSingleton<GameManager>.instance.IsGameLevelEnded())
            return;

        // Unlike the steering target below, this distance keeps the vertical offset, so a waypoint
        // above or below the tank counts as reached only within 1 unit of straight-line distance.
        Vector3 vDist = new Vector3(m_targetPos.x - m_trans.position.x, m_targetPos.y - m_trans.position.y, m_targetPos.z - m_trans.position.z);
        float fDist = vDist.magnitude;

        if (fDist < 1.0f)
        {
            m_isReached = true;
            SendMessage("SetIsReached", m_isReached, SendMessageOptions.DontRequireReceiver);

            // An AudioSource must be on this object; it is looked up by type name every frame.
            AudioSource engine = (AudioSource)gameObject.GetComponent("AudioSource");
            engine.Stop();
        }
        else
        {
            m_isReached = false;
            SendMessage("SetIsReached", m_isReached, SendMessageOptions.DontRequireReceiver);

            AudioSource engine = (AudioSource)gameObject.GetComponent("AudioSource");
            if(!engine.isPlaying)
                engine.Play();
        }

        //SLERP: Smoothly interpolates between the tank's current rotation and the rotation direction spherically.
        Vector3 flatTarget = m_targetPos;
        Vector3 pos = m_trans.position;

        // Only the heading is steered: the look direction ignores height, so the tank never
        // pitches toward a raised waypoint.
        flatTarget.y = pos.y;
        

        //-----SEEK WAYPOINT MOVEMENT-----
        if (!m_isReached && m_isMoving)
        {
            if (!m_isBlocked)
                m_trans.rotation = Quaternion.Slerp(m_trans.rotation, Quaternion.LookRotation(flatTarget - pos), m_rotSpeed * Time.deltaTime);

            // Motion follows forward, not the waypoint direction, so while blocked the tank keeps
            // driving straight on its current heading.
            m_trans.position += m_trans.forward * m_moveSpeed * Time.deltaTime;
        }
	}

    public void SetTarget(Vector3 targetPos)
    {
        m_targetPos = targetPos;
    }
    
    public void SteerLeft(float vel)
    {
        transform.Rotate(Vector3.up, -vel);
    }

    public void SteerRight(float vel)
    {
        transform.Rotate(Vector3.up, vel);
    }

    public void SetMoveSpeed(float moveSpeed)
    {
        m_moveSpeed = moveSpeed;

    }

    public float GetMoveSpeed()
    {
        return m_moveSpeed;
    }

    public void SetRotSpeed(int rotSpeed)
    {
        m_rotSpeed = rotSpeed;
    }

    public void MoveTank(bool isMoving)
    {
        m_isMoving = isMoving;
    }

    public void SetBlocked(bool isBlocked)
    {
        m_isBlocked = isBlocked;
    }

    public bool IsReached()
    {
        return m_isReached;
    }

    public bool IsMoving()
    {
        return m_isMoving;
    }
}
