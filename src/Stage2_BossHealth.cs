/*
 * Holds integer hit points and runs a two-step death. While hp is zero and SetRealDead has not
 * arrived, it broadcasts SetDying every frame. Once that flag is set, death is handled a single
 * time, guarded by isDead. Hits are ignored while invulnerable or really dead.
 */
using UnityEngine;

public class Stage2_BossHealth : MonoBehaviour
{
    public int hp;
    private int maxHp;
    public bool flashIfHPBelowZero;
	public bool destroyObject = true;
    private bool m_isInvul;
	private bool m_isRealDead;
	private bool isDead;

	public int GetHp()
	{
		return hp;
	}

    public int GetMaxHp()
    {
        return maxHp;
    }
	
	// Use this for initialization
	void Start ()
	{
        // A starting value of zero or below becomes 1, so maxHp, and with it GetMaxHp, is always
        // at least 1.
        if ( hp <= 0 )
        {
            hp = 1;
        }
        maxHp = hp;
	}
	
	// Update is called once per frame
	void Update () 
	{			
		if (hp <= 0 && !m_isRealDead)
		{
			this.gameObject.BroadcastMessage("SetDying", true, SendMessageOptions.DontRequireReceiver);
		}
		else if (hp <= 0 && m_isRealDead && !isDead)
		{
			this.gameObject.BroadcastMessage("HealthZero", SendMessageOptions.DontRequireReceiver);
			if (destroyObject)
			{
				// Tanks are neither scored nor destroyed here: only the Tank_Gun and
				// AIMovement_Turret in their children are disabled. Every other object gives the
				// player 500 points and is destroyed 1.5 seconds later.
				if (this.gameObject.name == "Tank" || this.gameObject.name == "Tank(Clone)" || this.gameObject.name == "Tank Explode (Clone)")
				{
					Tank_Gun tankgun = this.gameObject.GetComponentInChildren<Tank_Gun>();
					tankgun.enabled = false;
					AIMovement_Turret turretMovement = this.gameObject.GetComponentInChildren<AIMovement_Turret>();
					turretMovement.enabled = false;
				}
				else
				{
					GameObject player = GameObject.FindGameObjectWithTag("Player");
					if(player)
					{
						player.SendMessage("AddScore", 500);
					}
					Destroy(this.gameObject, 1.5f);
				}
				//This will stop the enemys from moving when the explotion occur
				this.SendMessage("SetMoveSpeed", 0.0f, SendMessageOptions.DontRequireReceiver);
				this.SendMessage("SetRotSpeed", 0, SendMessageOptions.DontRequireReceiver);
			}
			isDead = true;
		}
	}
   
    public void Hit (int damage)
    {
		if (m_isRealDead || m_isInvul)
		{
			return;
		}

        HitWithoutFlash(damage);
        // Flashes while hp is still above zero, or at any hp with flashIfHPBelowZero set.
        if (hp > 0 || flashIfHPBelowZero)
        {
            this.gameObject.BroadcastMessage("StartFlashing", SendMessageOptions.DontRequireReceiver);
        }
    }
    private void HitWithoutFlash (int damage)
	{
        Debug.Log("hit tio " + damage);
        hp -= damage;
        // Clamped at zero, so a 30-damage hit on 20 hp leaves 0, not -10, matching the hp <= 0
        // checks in Update.
        if (hp < 0)
        {
            hp = 0;
        }
    }
	
    private void SetInvul(bool isInvul)
    {
        m_isInvul = isInvul;
    }
	
	private void SetRealDead(bool isRealDead)
	{
		m_isRealDead = isRealDead;
	}
}
