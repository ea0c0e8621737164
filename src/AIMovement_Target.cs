/*
 * Moves an object toward a waypoint set by SetTarget at constant speed along its own forward axis,
 * turning toward the waypoint unless blocked, firing or tagged Boss. The target's height is
 * flattened to the object's own, so both the 1-unit arrival test and the turn are horizontal.
 * Arrival is reported each frame through SetIsReached, and the audio component is switched on only
 * while moving.
 */
using UnityEngine;

public class AIMovement_Target : MonoBehaviour 
{

    private Transform m_target;
    private Vector3 m_targetPos;

    public float m_moveSpeed;
    private bool m_isReached;
    private bool m_onTarget;
    private bool m_isMoving;
    private bool m_isBlocked;
    private bool m_isFiring;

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
        m_isFiring = false;

        m_rotSpeed = 5;

        // Sends the inspector speed once at wake-up; later SetMoveSpeed changes are not
        // rebroadcast.
        gameObject.BroadcastMessage("SetVelocity", m_moveSpeed, SendMessageOptions.DontRequireReceiver);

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

        m_targetPos.y = m_trans.position.y;

        Vector3 vDist = m_targetPos - m_trans.position;
        float fDist = vDist.magnitude;

        if (fDist < 1.0f)
        {
            m_isReached = true;
            SendMessage("SetIsReached", m_isReached, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            m_isReached = false;
            SendMessage("SetIsReached", m_isReached, SendMessageOptions.DontRequireReceiver);
        }

        //SLERP: Smoothly interpolates between the current rotation and the rotation direction spherically.
        if (!m_isBlocked && !m_isFiring && gameObject.tag != "Boss")
            m_trans.rotation = Quaternion.Slerp(m_trans.rotation, Quaternion.LookRotation(vDist), m_rotSpeed * Time.deltaTime);

        //-----SIMPLE MOVE IN FORWARD DIRECTION-----
        if (!m_isReached && m_isMoving)
        {
            // With turning suppressed the object keeps moving along its last heading, so travel
            // while blocked or firing is a straight line.
            m_trans.position += transform.forward * m_moveSpeed * Time.deltaTime;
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
    
    /// <summary>
    /// Steering rotates about the world up axis by vel degrees at once, with no frame-time scaling.
    /// </summary>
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
}
