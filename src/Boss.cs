/*
 * Runs a boss that sways on a sine wave, keeps a ring of children around it and releases them on a
 * cooldown. Update waits for the level to start, reads hp from EnemyHealth each frame, turns
 * berserk below criticalHp and stops all behaviour for good once hp reaches zero. Otherwise
 * UpdateOrbs refills the ring and Movement sways the boss and releases children.
 */
using UnityEngine;

public class Boss : MonoBehaviour {

	public GameObject orb;
	public Material berserk;
	public float cooldown;
	public float orbsRechargeTimer;
	public float waveSpeed;
	public float rotateSpeed;
	public float movementSpeed;
	public float criticalHp;
	public GameObject bossDeathParticle;
	public AudioClip hitSound;
	public float explodeInterval;

	//boss
	private GameObject player;

	private GameObject cam;
	private float elapsedTime;
	private float cooldownTime;
	private float orbsRechargeTime;
	private float hp;
	private float EPSILON;

	private bool isBerserk;
	private bool isDead;

	// Use this for initialization
	void Start () {

		elapsedTime = 0.0f;
		EPSILON = 0.01f;
		cooldownTime = cooldown;
		orbsRechargeTime = orbsRechargeTimer;

		//ignore collisions between these layers
		Physics.IgnoreLayerCollision(10, 16);
		Physics.IgnoreLayerCollision(12, 16);
		Physics.IgnoreLayerCollision(16, 16);
	}

	// Update is called once per frame
	void Update () {

		if(!GameManager.instance.IsLevelStarted())	return;
	

		elapsedTime += Time.deltaTime;
		cooldownTime -= Time.deltaTime;

		EnemyHealth eh = GetComponent<EnemyHealth>();

		hp = eh.GetHP();

		//if boss is about to die - enter berserk state
		if(hp < criticalHp) 
		{
			// The gun is reconfigured only on the first frame below criticalHp, because isBerserk
			// stays true after that.
			if(!isBerserk) 
			{
				Enemy_Gun eg = GetComponent<Enemy_Gun>();

				eg.m_fireDelay = 5f;
				eg.m_vollysize = 3;
				eg.m_vollyInterval = 0.8f;
			}

			isBerserk = true;
		}

		//handle hp
		if(hp <= 0.0f)
		{
			isDead = true;
		}

		//if boss is dead , do nothing
		if(isDead)	return;

		UpdateOrbs();
		Movement();
	}

	private void UpdateOrbs() 
	{

		// Refilling waits until every child has been released, and the recharge countdown runs
		// only while the boss has no children.
		if(transform.childCount <= 0)
		{
			orbsRechargeTime -= Time.deltaTime;

			//renew the orbs
			if(orbsRechargeTime <= 0.0f) 
			{
				orbsRechargeTime = orbsRechargeTimer;

				// Random.Range with ints excludes the upper bound, so this gives 2 or 3 orbs
				// normally and 4 or 5 when berserk.
				int numOrbs = isBerserk ? Random.Range(4,6) : Random.Range(2,4);

				// The orbs are spaced evenly on a unit circle in the local XZ plane: 3 orbs sit
				// 120 degrees apart, at (1,0,0), (-0.5,0,0.866) and (-0.5,0,-0.866).
				float orbAngle = (360 / (float)(numOrbs))*Mathf.Deg2Rad;

				for(int i = 0; i < numOrbs; i++) 
				{
					float cosAngle  = Mathf.Cos(orbAngle*i);
					float sinAngle = Mathf.Sin(orbAngle*i);

					GameObject newOrb = Instantiate(orb) as GameObject;
					newOrb.transform.parent = transform;
					newOrb.transform.localRotation = Quaternion.identity;
					Vector3 p = new Vector3(cosAngle, 0.0f, sinAngle).normalized;
					newOrb.transform.localPosition = p;
				}
			}
		}
		
	}

	private void Movement() 
	{
		float wave = Mathf.Sin(elapsedTime*waveSpeed);

		//rotate with sine
		//accelerate with sine
		transform.RotateAround(transform.position,transform.up,rotateSpeed*wave*Time.deltaTime);
		transform.Translate(Vector3.right*movementSpeed*wave*Time.deltaTime);

		//calculate bees position
		foreach(Transform bee in transform) 
		{
			if(!bee.gameObject.CompareTag ("Enemy"))
			   continue;

			Vector3 dir = (transform.position - bee.position).normalized * Time.deltaTime;

			// Enemy-tagged children drift toward the centre at one unit per second while the wave
			// is positive and outward while it is negative.
			bee.position = wave > 0.0f ? bee.position + dir : bee.position - dir;
		}
		

		//calculate kamikaze
		if(cooldownTime <= 0.0f)
		{
			if(!isBerserk) 
			{
				cooldownTime = cooldown;

				// The player is looked up only after the first candidate is found, so without a
				// player the first Enemy child is the one released.
				Transform nearestTransform = null;

				foreach(Transform enemy in transform) 
				{
					if(!enemy.gameObject.CompareTag("Enemy"))
						continue;

					if(nearestTransform == null) 
					{
						nearestTransform = enemy;
						continue;
					}

					player = GameObject.FindGameObjectWithTag("Player");

					if(player) 
					{
						if(Vector3.SqrMagnitude(player.transform.position - enemy.position) 
						   < Vector3.SqrMagnitude(player.transform.position - nearestTransform.position)) 
						{
							nearestTransform = enemy;
						}
					}
				}

				if(nearestTransform)
				{
					nearestTransform.rotation = Quaternion.identity;
					nearestTransform.parent = null;
				}
			}
			else 
			{
				renderer.material = berserk;

				// In berserk mode the cooldown is reset only when the wave is within 0.01 of zero,
				// and at that moment every child is detached at once.
				if(wave <= EPSILON && wave >= -EPSILON) 
				{
					cooldownTime = cooldown;
					transform.DetachChildren();
				}
			}
		}

	}

	public bool GetIsDead()
	{
		return isDead;
	}
}
