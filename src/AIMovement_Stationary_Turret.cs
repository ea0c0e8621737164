using UnityEngine;

/// <summary>
/// A turret that rises by its own height and tracks the player while popped up, then sinks back and
/// returns to its starting rotation.
/// </summary>
public class AIMovement_Stationary_Turret : MonoBehaviour 
{
    private bool m_isPopUp;

    private Transform m_target;
    private Vector3 m_targetPos;
    private Transform m_trans;

    private Vector3 m_original_pos;
    private Quaternion m_original_rot;
    private Vector3 m_popToPos;

    private Vector3 moveVel;

    private int m_rotSpeed;
    private float m_smoothTime;

    void Awake()
    {
        m_trans = transform;

        GameObject goTarget = GameObject.FindGameObjectWithTag("Player");
        if (goTarget)
            m_target = goTarget.transform;

        m_original_pos = m_trans.position;      //original position
        m_original_rot = m_trans.rotation;      //original rotation
        // The rise equals the object's local Y scale; a scale of 2 lifts the turret 2 units above
        // where it stood at Awake.
        m_popToPos = m_original_pos + Vector3.up * m_trans.localScale.y;      //new position, scaled up

        m_rotSpeed = 5;
        m_smoothTime = 0.1f;

        // The same velocity is shared by the rise and the drop, so switching pop state mid-move
        // carries the current speed into the reverse motion.
        moveVel = Vector3.zero;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // As with the other turrets, a found player replaces any SetTarget value every frame.
        if (m_target)
            m_targetPos = m_target.position;

        if (m_isPopUp)
        {
            //SLERP: Smoothly interpolates between the current rotation and the rotation direction spherically.
            m_trans.rotation = Quaternion.Slerp(m_trans.rotation, Quaternion.LookRotation(m_targetPos - m_trans.position), m_rotSpeed * Time.deltaTime);
            //Dampen the movement towards new position
            m_trans.position = Vector3.SmoothDamp(m_trans.position, m_popToPos, ref moveVel, m_smoothTime);
        }
        else
        {
            //Dampen the movement back towards the original position
            m_trans.position = Vector3.SmoothDamp(m_trans.position, m_original_pos, ref moveVel, m_smoothTime);
            //SLERP: Smoothly interpolates between the current rotation and the original rotation direction spherically.
            m_trans.rotation = Quaternion.Slerp(m_trans.rotation, m_original_rot, m_rotSpeed * Time.deltaTime);
        }
    }

    public void SetTarget(Vector3 targetPos)
    {
        m_targetPos = targetPos;
    }

    public void SetPopUp(bool isPopUp)
    {
        m_isPopUp = isPopUp;
    }

    public bool IsPopUp()
    {
        return m_isPopUp;
    }
}
