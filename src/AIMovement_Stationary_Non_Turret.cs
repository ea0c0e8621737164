using UnityEngine;

/// <summary>
/// Holds still and turns to face the player only while the gun is flagged as in range.
/// </summary>
public class AIMovement_Stationary_Non_Turret : MonoBehaviour 
{

    private Transform m_target;
    private Vector3 m_targetPos;
    private Transform m_trans;

    private Quaternion m_original_rot;
    private int m_rotSpeed;

    private bool m_isGunInRange;

    void Awake()
    {
        m_trans = transform;

        GameObject goTarget = GameObject.FindGameObjectWithTag("Player");
        if (goTarget)
            m_target = goTarget.transform;

        m_original_rot = m_trans.rotation;      //original rotation


        m_rotSpeed = 5;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The live player position overrides any value given through SetTarget on every frame
        // where a player exists.
        if (m_target)
            m_targetPos = m_target.position;

        //SLERP: Smoothly interpolates between the current rotation and the rotation direction spherically.
        if(m_isGunInRange)
            m_trans.rotation = Quaternion.Slerp(m_trans.rotation, Quaternion.LookRotation(m_targetPos - m_trans.position), m_rotSpeed * Time.deltaTime);
    }

    public void SetTarget(Vector3 targetPos)
    {
        m_targetPos = targetPos;
    }

    public void SetInRange(bool isGunInRange)
    {
        m_isGunInRange = isGunInRange;
    }
}
