/*
 * Turns a turret horizontally toward the position given by SetTarget while InRange has marked it
 * in range and it is not spawning, and otherwise turns it back to its parent's rotation. Only
 * rotation changes; the turret never moves.
 */
using UnityEngine;

public class AIMovement_Turret : MonoBehaviour 
{

    private Transform m_target;
    private Vector3 m_targetPos;
    private Transform m_trans;

    private int m_rotSpeed;

    private bool m_isInRange;

    private bool m_isSpawning;

    void Awake()
    {
        m_trans = transform;

        GameObject goTarget = GameObject.FindGameObjectWithTag("Player");
        if (goTarget)
            m_target = goTarget.transform;


        // Slerp clamps its blend to 1, so at 100 per second any frame longer than 0.01 seconds
        // snaps to the goal rotation; at 60 frames per second the blend is about 1.67.
        m_rotSpeed = 100;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isInRange && !m_isSpawning)
        {
            Vector3 flatTarget = m_targetPos;
            Vector3 pos = m_trans.position;

            flatTarget.y = pos.y;

            //SLERP: Smoothly interpolates between the turret's current rotation and the rotation direction spherically.
            m_trans.rotation = Quaternion.Slerp(m_trans.rotation, Quaternion.LookRotation(flatTarget - pos), m_rotSpeed * Time.deltaTime);
        }
        else
        {
            // A parent transform is needed here; its rotation is the rest pose.
            m_trans.rotation = Quaternion.Slerp(m_trans.rotation, m_trans.parent.rotation, m_rotSpeed * Time.deltaTime);
        }
    }

    public void SetTarget(Vector3 targetPos)
    {
        m_targetPos = targetPos;
    }

    public void InRange(bool isInRange)
    {
        m_isInRange = isInRange;
    }

    /// <summary>
    /// Private, so it can only be reached by message name, such as through SendMessage.
    /// </summary>
    void SetIsSpawning(bool isSpawning)
    {
        m_isSpawning = isSpawning;
    }
}
