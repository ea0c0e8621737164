/*
 * Runs the boss fight as a per-frame state machine: it waits idle and invulnerable until woken,
 * then alternates left and right turret fire on a timer, and after a set number of waypoints stops
 * to charge and fire the main cannon before returning to the turrets. Each state has enter, update
 * and exit steps held in INNER_STATE, and an enter step runs once and hands over to update.
 * Transitions are written to NEXT_STATE together with INNER_STATE reset to enter, and take effect
 * at the top of the next Update. Movement and weapons are driven only through message names, and
 * progress arrives through SetAwake, SetCurrentNumNodesReached and SetDying.
 */
using UnityEngine;

public class AI_StateManager_Boss : MonoBehaviour 
{
    private enum INNERSTATES
    {
        INNER_STATE_ON_ENTER,
        INNER_STATE_ON_UPDATE,
        INNER_STATE_ON_EXIT,
    }

    private enum STATES
    {
        IDLE,
        FIRE_LEFT_TURRET,
        FIRE_RIGHT_TURRET,
        PREPARE_MAIN_CANNON,
        FIRE_MAIN_CANNON,
        DYING,
        DEAD,
    }

    /// <summary>
    /// NEXT_STATE and INNER_STATE start at their enums' first members, IDLE and enter, so the first
    /// frame runs the idle enter step.
    /// </summary>
    private STATES CURRENT_STATE;
    private STATES NEXT_STATE;

    private INNERSTATES INNER_STATE;

    public float m_turretDelay;
    /// <summary>
    /// Copies of the inspector values taken in Start; the countdowns consume the public fields and
    /// are refilled from these.
    /// </summary>
    private float m_cachedTurretDelay;

    public float m_cannonChargeTime;
    private float m_cachedCannonChargeTime;

    private GameObject m_leftTurret;
    private GameObject m_rightTurret;
    private GameObject m_cannon;

    /// <summary>
    /// Waypoint counts compared for equality with m_numNodesReached: the first ends turret fire,
    /// the second ends the cannon run.
    /// </summary>
    public int m_turretNumNodesReached;
    public int m_cannonNumNodesReached;

    /// <summary>
    /// Set only through SetCurrentNumNodesReached; this class never counts nodes itself and only
    /// asks for a reset with ResetNumNodesReached.
    /// </summary>
    private int m_numNodesReached;

    private bool m_isBossAwake;
    private bool m_isDying;
	// Use this for initialization
	void Start () 
    {
        CURRENT_STATE = STATES.IDLE;

        m_cachedTurretDelay = m_turretDelay;
        m_cachedCannonChargeTime = m_cannonChargeTime;

        // Found by exact object name anywhere in the scene; if one is missing the reference stays
        // null and every message to it is skipped.
        m_leftTurret = GameObject.Find("Turret 1");
        m_rightTurret = GameObject.Find("Turret 2");
        m_cannon = GameObject.Find("Cannon");

        m_numNodesReached = 0;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Applying the pending state first means a transition chosen in one frame runs its enter
        // step in the next frame.
        if (CURRENT_STATE != NEXT_STATE)
            CURRENT_STATE = NEXT_STATE;

        switch (CURRENT_STATE)
        {
            case STATES.IDLE:
                switch (INNER_STATE)
                {
                    case INNERSTATES.INNER_STATE_ON_ENTER:
                        //Set invul to true in the beginning
                        gameObject.BroadcastMessage("SetInvul", true, SendMessageOptions.DontRequireReceiver);
                        // Behaviour stays disabled for the whole wait; the exit step re-enables it
                        // together with damage.
                        gameObject.BroadcastMessage("SetBehaviourActive", false, SendMessageOptions.DontRequireReceiver);

                        INNER_STATE = INNERSTATES.INNER_STATE_ON_UPDATE;
                        break;
                    case INNERSTATES.INNER_STATE_ON_UPDATE:
                        // Waking comes from the comma key or from SetAwake; either one leads to
                        // the exit step on the same frame, which ends the invulnerability.
                        if (Input.GetKeyDown(KeyCode.Comma))
                        {
                            m_isBossAwake = true;
                        }

                        if (m_isBossAwake)
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_EXIT;
                        break;
                    case INNERSTATES.INNER_STATE_ON_EXIT:
                        gameObject.BroadcastMessage("SetInvul", false, SendMessageOptions.DontRequireReceiver);
                        gameObject.BroadcastMessage("SetBehaviourActive", true, SendMessageOptions.DontRequireReceiver);
                        NEXT_STATE = STATES.FIRE_LEFT_TURRET;
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        break;
                }

                break;
            case STATES.FIRE_LEFT_TURRET:
                switch (INNER_STATE)
                {
                    case INNERSTATES.INNER_STATE_ON_ENTER:
                        // Only the left turret's enter sets the slow cruise values; the right
                        // turret phase keeps them, and the cannon's exit comes back here so they
                        // replace the fast cannon values.
                        gameObject.SendMessage("SetBossMoveSpeed", 5.0f, SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossAcceleration", 0.05f, SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossDeceleration", 0.1f, SendMessageOptions.DontRequireReceiver);
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_UPDATE;
                        break;
                    case INNERSTATES.INNER_STATE_ON_UPDATE:
                        if (m_turretDelay > 0.0f)
                        {
                            if (m_leftTurret)
                                m_leftTurret.SendMessage("SetActive", true, SendMessageOptions.DontRequireReceiver);

                            // Example: a delay of 2 seconds keeps the left turret active for about
                            // 120 frames at 60 frames per second, then the countdown goes below
                            // zero and firing passes to the right turret.
                            m_turretDelay -= Time.deltaTime;
                        }

                        if (m_turretDelay < 0.0f)
                        {
                            if (m_leftTurret)
                                m_leftTurret.SendMessage("SetActive", false, SendMessageOptions.DontRequireReceiver);
                            m_turretDelay = m_cachedTurretDelay;
                            NEXT_STATE = STATES.FIRE_RIGHT_TURRET;
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        }

                        // These checks run after the delay check and each overwrites NEXT_STATE,
                        // so on a shared frame the waypoint count beats the turret swap and dying
                        // beats both.
                        if (m_numNodesReached == m_turretNumNodesReached)
                        {
                            if (m_leftTurret)
                                m_leftTurret.SendMessage("SetActive", false, SendMessageOptions.DontRequireReceiver);
                            // The turret delay is left part-used on this path; the cannon's exit
                            // refills it.
                            NEXT_STATE = STATES.PREPARE_MAIN_CANNON;
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        }

                        if (m_isDying)
                        {
                            NEXT_STATE = STATES.DYING;
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        }
                        break;
                    case INNERSTATES.INNER_STATE_ON_EXIT:
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        break;
                }

                break;
            case STATES.FIRE_RIGHT_TURRET:
                switch (INNER_STATE)
                {
                    case INNERSTATES.INNER_STATE_ON_ENTER:
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_UPDATE;
                        break;
                    case INNERSTATES.INNER_STATE_ON_UPDATE:
                        if (m_turretDelay > 0.0f)
                        {
                            if (m_rightTurret)
                                m_rightTurret.SendMessage("SetActive", true, SendMessageOptions.DontRequireReceiver);

                            m_turretDelay -= Time.deltaTime;
                        }

                        if (m_turretDelay < 0.0f)
                        {
                            if (m_rightTurret)
                                m_rightTurret.SendMessage("SetActive", false, SendMessageOptions.DontRequireReceiver);
                            
                            m_turretDelay = m_cachedTurretDelay;
                            NEXT_STATE = STATES.FIRE_LEFT_TURRET;
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        }

                        if (m_numNodesReached == m_turretNumNodesReached)
                        {
                            if (m_rightTurret)
                                m_rightTurret.SendMessage("SetActive", false, SendMessageOptions.DontRequireReceiver);
                            NEXT_STATE = STATES.PREPARE_MAIN_CANNON;
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        }

                        if (m_isDying)
                        {
                            NEXT_STATE = STATES.DYING;
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        }
                        break;
                    case INNERSTATES.INNER_STATE_ON_EXIT:
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        break;
                }

                break;
            case STATES.PREPARE_MAIN_CANNON:
                switch (INNER_STATE)
                {
                    case INNERSTATES.INNER_STATE_ON_ENTER:
                        // Zero speed, acceleration and deceleration stop the speed ramp in
                        // AIMovement_Boss, but its current speed is zeroed only on reaching a
                        // waypoint, so the boss coasts to its next node before standing still.
                        gameObject.SendMessage("ResetNumNodesReached", SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossMoveSpeed", 0.0f, SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossAcceleration", 0.0f, SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossDeceleration", 0.0f, SendMessageOptions.DontRequireReceiver);

                        // Children receive the same charge time this state counts down.
                        gameObject.BroadcastMessage("StartCharging", m_cannonChargeTime, SendMessageOptions.DontRequireReceiver);

                        INNER_STATE = INNERSTATES.INNER_STATE_ON_UPDATE;
                        break;
                    case INNERSTATES.INNER_STATE_ON_UPDATE:
                        m_cannonChargeTime -= Time.deltaTime;
                        // The exit step runs one frame later, so the cannon fires no sooner than
                        // the charge time plus a frame.
                        if (m_cannonChargeTime < 0.0f)
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_EXIT;

                        if (m_isDying)
                        {
                            NEXT_STATE = STATES.DYING;
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        }
                        break;
                    case INNERSTATES.INNER_STATE_ON_EXIT:
                        // Refilled before leaving so the next charge lasts the full inspector
                        // time.
                        m_cannonChargeTime = m_cachedCannonChargeTime;

                        NEXT_STATE = STATES.FIRE_MAIN_CANNON;
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        break;
                }

                break;
            case STATES.FIRE_MAIN_CANNON:
                switch (INNER_STATE)
                {
                    case INNERSTATES.INNER_STATE_ON_ENTER:
                        gameObject.SendMessage("ResetNumNodesReached", SendMessageOptions.DontRequireReceiver);
                        // The cannon run is three times the turret cruise speed with ten times the
                        // acceleration, so it reaches full speed in 30 frames instead of 100.
                        gameObject.SendMessage("SetBossMoveSpeed", 15.0f, SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossAcceleration", 0.5f, SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossDeceleration", 1.0f, SendMessageOptions.DontRequireReceiver);
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_UPDATE;
                        break;
                    case INNERSTATES.INNER_STATE_ON_UPDATE:

                        // The cannon is held active on every frame of the run until the node count
                        // reaches m_cannonNumNodesReached.
                        if (m_numNodesReached < m_cannonNumNodesReached)
                        {
                            if(m_cannon)
                                m_cannon.SendMessage("SetActive", true, SendMessageOptions.DontRequireReceiver);
                        }

                        if (m_numNodesReached == m_cannonNumNodesReached)
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_EXIT;

                        if (m_isDying)
                        {
                            NEXT_STATE = STATES.DYING;
                            INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        }
                        break;
                    case INNERSTATES.INNER_STATE_ON_EXIT:
                        gameObject.BroadcastMessage("StopCharging", SendMessageOptions.DontRequireReceiver);

                        if (m_cannon)
                            m_cannon.SendMessage("SetActive", false, SendMessageOptions.DontRequireReceiver);
                        // The turret phases count their nodes from here.
                        gameObject.SendMessage("ResetNumNodesReached", SendMessageOptions.DontRequireReceiver);
                        // Refills the turret delay that the waypoint exit left part-used.
                        m_turretDelay = m_cachedTurretDelay;
                        NEXT_STATE = STATES.FIRE_LEFT_TURRET;
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        break;
                }

                break;
            case STATES.DYING:
                switch (INNER_STATE)
                {
                    case INNERSTATES.INNER_STATE_ON_ENTER:
                        gameObject.SendMessage("ResetNumNodesReached", SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossMoveSpeed", 0.0f, SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossAcceleration", 0.0f, SendMessageOptions.DontRequireReceiver);
                        gameObject.SendMessage("SetBossDeceleration", 0.0f, SendMessageOptions.DontRequireReceiver);
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_UPDATE;
                        break;
                    case INNERSTATES.INNER_STATE_ON_UPDATE:
                        // Sent again on every frame while dying; this class never leaves DYING.
                        gameObject.SendMessage("StartExploding", SendMessageOptions.DontRequireReceiver);
                        break;
                    case INNERSTATES.INNER_STATE_ON_EXIT:
                        NEXT_STATE = STATES.IDLE;
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_ENTER;
                        break;
                }
                break;
            case STATES.DEAD:
                switch (INNER_STATE)
                {
                    case INNERSTATES.INNER_STATE_ON_ENTER:
                        INNER_STATE = INNERSTATES.INNER_STATE_ON_UPDATE;
                        break;
                    case INNERSTATES.INNER_STATE_ON_UPDATE:
                        break;
                    case INNERSTATES.INNER_STATE_ON_EXIT:
                        break;
                }
                break;
        }
	}

    /// <summary>
    /// Waking also happens when the comma key is pressed in IDLE; either way the flag is read only
    /// there.
    /// </summary>
    public void SetAwake(bool isAwake)
    {
        m_isBossAwake = isAwake;
    }

    public void SetCurrentNumNodesReached(int numNodesReached)
    {
        m_numNodesReached = numNodesReached;
    }

    /// <summary>
    /// Checked in every firing and charging update; IDLE does not read it, so a death before waking
    /// is acted on only after the boss wakes.
    /// </summary>
    public void SetDying(bool isDying)
    {
        m_isDying = isDying;
    }
}
