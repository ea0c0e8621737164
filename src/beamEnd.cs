using UnityEngine;

public class beamEnd : MonoBehaviour
{
    private int isDeath = 0;

    void Start()
    {

    }

    void Update()
    {
        
        // Once hp reaches zero the state stays at 2 and nothing resets it, so the piece keeps
        // moving forward one unit per frame even if health changes.
        if(transform.GetComponentInChildren<BossChildHealth>() != null && transform.GetComponentInChildren<BossChildHealth>().GetHp() <= 0)
        {
            isDeath = 1;
        }

        if(isDeath == 1)  //체력이 0일경우 
        {
            isDeath = 2;
        }
        if (isDeath == 2)  //하늘위로 올라가는  처치 모션
        {
            transform.position += transform.forward;
        }
    }
}
