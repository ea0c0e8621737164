/*
 * Moves a boss straight toward a waypoint given by SetTarget, ramping its speed up and down frame
 * by frame, and reports arrival to sibling components through a SetIsReached message. Speed limit,
 * acceleration and deceleration arrive through the SetBoss setters, which AI_StateManager_Boss
 * calls by message name for each phase, and the node distance sets where slowing begins. Move,
 * SetBlocked and SetFiring gate movement and turning.
 */
using UnityEngine;

public class AIMovement_Boss : MonoBehaviour {

    private Transform m_target;
    private Vector3 m_targetPos;

    public float m_moveSpeed;
    private bool m_isReached;
    private bool m_onTarget;
    private bool m_isMoving;
    private bool m_isBlocked;
    private bool m_isFiring;

    private float m_currentSpeed;
    private float m_acceleration;
    private float m_deceleration;
    private float m_nodeDist;

    private Transform m_trans;

    public int m_rotSpeed = 5;

	void Awake() 
    {
        m_trans = transform;

        GameObject goTarget = GameObject.FindGameObjectWithTag("Player");
        if (goTarget)
            m_target = goTarget.transform;

        m_isReached = false;
        m_isMoving = true;
        m_isFiring = false;
        // Overrides any inspector value for the turn rate.
        m_rotSpeed = 5;

        m_currentSpeed = 0;


        if (audio)
            audio.enabled = false;
	}
	
	void Start () 
    {
	}
	
	void Update () 
    {
        if (MonoSingleton<GameManager>.instance.IsGameLevelEnded())
            return;

        // Flattening the target to this object's height makes the 1-unit reach test, the facing
        // and the step below all ignore vertical offset.
        m_targetPos.y = m_trans.position.y;

        Vector3 vDist = m_targetPos - m_trans.position;
        float fDist = vDist.magnitude;

        if (fDist < 1.0f)
        {
            m_isReached = true;
            SendMessage("SetIsReached", m_isReached, SendMessageOptions.DontRequireReceiver);
            // Zeroing the speed on arrival makes each run to a new waypoint start from rest.
            m_currentSpeed = 0.0f;
        }
        else
        {
            m_isReached = false;
            SendMessage("SetIsReached", m_isReached, SendMessageOptions.DontRequireReceiver);
        }

        // Objects tagged Boss never turn here, yet they still travel, since the step below follows
        // vDist rather than their facing.
        if (!m_isBlocked && !m_isFiring && gameObject.tag != "Boss")
            m_trans.rotation = Quaternion.Slerp(m_trans.rotation, Quaternion.LookRotation(vDist), m_rotSpeed * Time.deltaTime);

        //-----SEEK WAYPOINT MOVEMENT-----
        if (!m_isReached && m_isMoving)
        {
            // Acceleration is added once per frame, not scaled by frame time: with the
            // turret-phase values 5 and 0.05 the ramp from rest to full speed takes 100 frames.
            if (m_currentSpeed < m_moveSpeed)
                m_currentSpeed += m_acceleration;
            
            // Slowing starts inside a tenth of the node distance; with a node distance of 50 that
            // is the last 5 units, losing the deceleration per frame.
            if (vDist.magnitude < ((m_nodeDist) * 0.1f) && m_currentSpeed > 0.0f)
                m_currentSpeed -= m_deceleration;

            m_trans.position += vDist.normalized * m_currentSpeed * Time.deltaTime;

            if (audio)
                audio.enabled = true;
        }
        else
        {
            if (audio)
                audio.enabled = false;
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

    public void SetBossMoveSpeed(float moveSpeed)
    {
        m_moveSpeed = moveSpeed;

    }

    public void SetBossAcceleration(float accel)
    {
        m_acceleration = accel;
    }

    public void SetBossDeceleration(float decel)
    {
        m_deceleration = decel;
    }

    public float GetMoveSpeed()
    {
        return m_moveSpeed;
    }

    public void SetRotSpeed(int rotSpeed)
    {
        m_rotSpeed = rotSpeed;
    }

    public void Move(bool isMoving)
    {
        m_isMoving = isMoving;
    }

    public void SetBlocked(bool isBlocked)
    {
        m_isBlocked = isBlocked;
    }

    public void SetFiring(bool isFiring)
    {
        m_isFiring = isFiring;
    }

    public bool IsReached()
    {
        return m_isReached;
    }

    public bool IsMoving()
    {
        return m_isMoving;
    }

    public void SetNodeDistance(float dist)
    {
        m_nodeDist = dist;
    }
}
