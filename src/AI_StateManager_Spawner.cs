/*
 * Lays out the same outer and inner state structure as the boss manager, but nothing here assigns
 * its states, so CURRENT_STATE stays at INACTIVE, the enum's first member.
 */
using UnityEngine;

public class AI_StateManager_Spawner : MonoBehaviour 
{

    private enum STATES
    {
        INACTIVE,
        ACTIVE,
        SPAWN,
        MOVE_TO,
        IDLE,
    }

    private enum INNERSTATES
    {
        INNER_STATE_ON_ENTER,
        INNER_STATE_ON_UPDATE,
        INNER_STATE_ON_EXIT,
    }

    private STATES CURRENT_STATE;
    private STATES NEXT_STATE;

    private INNERSTATES INNER_STATE;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        switch (CURRENT_STATE)
        {
            // Only SPAWN has a branch, and its enter, update and exit steps take no action; every
            // other state passes through the switch unchanged.
            case STATES.SPAWN:
                switch (INNER_STATE)
                {
                    case INNERSTATES.INNER_STATE_ON_ENTER:
                        break;
                    case INNERSTATES.INNER_STATE_ON_UPDATE:
                        break;
                    case INNERSTATES.INNER_STATE_ON_EXIT:
                        break;
                }
                break;
        }

     
	}
}
