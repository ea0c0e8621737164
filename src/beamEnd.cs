/*
 * Once a child health component reports zero or less hp, the object moves along its forward axis
 * every frame.
 */
using UnityEngine;

public class beamEnd : MonoBehaviour
{
    private int deathState = 0;

    void Start()
    {

    }

    void Update()
    {
        
        if(transform.GetComponentInChildren<BossChildHealth>() != null && transform.GetComponentInChildren<BossChildHealth>().GetHp() <= 0)
        {
            deathState = 1;
        }

        // Because state 1 becomes 2 in the same frame, the movement starts at once and continues
        // even if hp later rises.
        if(deathState == 1)  //체력이 0일경우 
        {
            deathState = 2;
        }
        if (deathState == 2)  //하늘위로 올라가는  처치 모션
        {
            transform.position += transform.forward;
        }
    }
}
