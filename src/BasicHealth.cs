using UnityEngine;

//NOTE:  Baiscially, I coded this so that if you want the object to be destroyed just check the
//           destroyObject box in the inspector, otherwise, you can do whatever you want with the
//           object (like play the "zero health" animation and then destroy the object).

public class BasicHealth : MonoBehaviour
{

    public int hp = 0;                      //current hit points
    int maxHp;                              //maximum amount of hit point (just used to guarentee hp isn't over max, unused most the time)
    public bool flashIfHPBelowZero = false; //if hp already below 0 should the object still flash when hit?
    bool isDead = false;

    public bool destroyObject = true;

    public int GetHp()
    {
        return this.hp;
    }

    public int GetMaxHp()
    {
        return this.maxHp;
    }

    void Start()
    {
        // A zero or negative starting value would count as dead on the first frame, so it is
        // raised to 1 before becoming the maximum.
        if (hp <= 0)
            hp = 1;

        maxHp = hp;
    }

    void Update()
    {
        //the tank does not get destroyed bc its made up of 3 parts
        if (hp <= 0 && !isDead)
        {
            // Sent once, before isDead is set, so spawn-on-death handlers fire exactly once per
            // death.
            this.gameObject.BroadcastMessage("HealthZero", SendMessageOptions.DontRequireReceiver);

            if (destroyObject)
            {
                // Tanks are matched by object name and never destroyed here; they score, and only
                // their turret and turret movement are switched off. Renaming the prefab changes
                // which branch runs.
                if (this.gameObject.name == "Tank" || this.gameObject.name == "Tank(Clone)" ||
                    this.gameObject.name == "Tank Explode (Clone)")
                {
                    //Disable the turret when the tank dies bc it isn't destroyed normally because it is a child of enemy
                    Tank_Gun turretScript = this.gameObject.GetComponentInChildren<Tank_Gun>();
                    turretScript.enabled = false;

                    AIMovement_Turret moveScript = this.gameObject.GetComponentInChildren<AIMovement_Turret>();
                    moveScript.enabled = false;

                    GameObject tankPlayer = GameObject.FindGameObjectWithTag("Player");
                    if (tankPlayer)
                        tankPlayer.SendMessage("AddScore", 300);
                }
                else
                {
                    GameObject player = GameObject.FindGameObjectWithTag("Player");
                    if (player)
                    {
						// Score depends on the exact object name, clones included; any other name
						// scores nothing.
						if (this.gameObject.name == "Basic Enemy" || this.gameObject.name == "Basic Enemy(Clone)") {
                            player.SendMessage("AddScore", 100);
			            } else if (this.gameObject.name == "Enemy Homing Missile" ||
						           this.gameObject.name == "Enemy Homing Missile(Clone)") {
						    player.SendMessage("AddScore", 200);
						} else if (this.gameObject.name == "Suicide_Bomber" ||
						           this.gameObject.name == "Suicide_Bomber(Clone)") {
						    player.SendMessage("AddScore", 150);
						} else if (this.gameObject.name == "Tank" ||
						           this.gameObject.name == "Tank(Clone)") {
						    player.SendMessage("AddScore", 300);
					    } else {
						    // Don't score points
					    }
                    }

                    // The short delay leaves time for HealthZero receivers and flashing to run
                    // before the object goes.
                    Destroy(this.gameObject, 0.3f);
                }

                //just in case you couldn't destroy the object, have it stop rotating and moving
                this.SendMessage("SetMoveSpeed", 0.0f, SendMessageOptions.DontRequireReceiver);
                this.SendMessage("SetRotSpeed", 0, SendMessageOptions.DontRequireReceiver);
            }

            // Set whether or not the object is destroyed, so this block and HealthZero run once.
            isDead = true;
        }
    }

    /// <summary>
    /// Ignored once dead. Damage can push hp below zero, and flashing starts while hp is still
    /// above zero, or at any hp with flashIfHPBelowZero set.
    /// </summary>
    public void Hit(int damage)
    {
        //if dead... just return
        if (isDead)
            return;

        HitWithoutFlash(damage);

        //flash when hp > 0, or at any hp if flashing below zero is enabled
        if (hp > 0 || flashIfHPBelowZero)
            this.gameObject.BroadcastMessage("StartFlashing", SendMessageOptions.DontRequireReceiver);
    }
    void HitWithoutFlash(int damage)
    {
        hp = hp - damage;
    }

}
