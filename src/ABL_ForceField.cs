/*
 * Places a timed force field where the mouse ray hits, then holds back enemies and destroys enemy
 * bullets near it. Update counts the cooldown down, destroys the spawned field when the cooldown
 * reaches zero, spawns a new field on Fire1 and runs StopObjects every frame. The cooldown and the
 * field's 4 second life are the same value, so this component keeps at most one field of its own
 * alive.
 */
using UnityEngine;

public class ABL_ForceField : MonoBehaviour {

	public GameObject m_forcefield;

	float m_timer;
	float m_forcefieldTime = 4;

	GameObject forcefield;

	// Use this for initialization
	void Start () { 
	}
	
	// Update is called once per frame
	void Update () {

		if(m_timer > 0)
		{
			m_timer -= Time.deltaTime;
		}
		else
		{
			Destroy(forcefield);
		}


		if(InputController.GetButton("Fire1"))
		{
			GetMousePosition();
		}

		StopObjects();
	}


	void GetMousePosition()
	{

		if(m_timer > 0)
		{
			Debug.Log("Cooldown not done!");
			return;
		}

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit hit;

		// Any collider within 100 units counts as a hit; the Terrain tag only decides whether a
		// debug ray is drawn.
		if (Physics.Raycast(ray, out hit, 100))
		{
			if (hit.collider.gameObject.tag == "Terrain")
			{	
				Debug.DrawRay(transform.position, transform.position, Color.red);
			}
		}		
		else
			return;

		// Only a point the ray hits gets the field, and only then does the cooldown start.
		m_timer = m_forcefieldTime;
		Vector3 pos = hit.point;

		forcefield = Instantiate(m_forcefield, pos, transform.rotation) as GameObject;
	
	}

	void StopObjects()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject[] bullets = GameObject.FindGameObjectsWithTag("EnemyBullet");
		// FindGameObjectWithTag returns a single ForceField-tagged object, and it need not be the
		// one this component spawned.
		GameObject field = GameObject.FindGameObjectWithTag("ForceField");

		if(field)
		{
			Vector3 fieldPos = field.transform.position;

			foreach(GameObject enemy in enemies)
			{
				Vector3 dir = enemy.transform.position - fieldPos;

				// The field's x scale acts as its radius: with scale 5, an enemy 3 units away is
				// pushed back along its facing at its own move speed.
				if(dir.magnitude < field.transform.localScale.x)
				{
					enemy.transform.position += -enemy.transform.forward * enemy.GetComponent<AIMovement_Target>().GetMoveSpeed() * Time.deltaTime;
				}
			}

			foreach(GameObject bullet in bullets)
			{
				Vector3 dir = bullet.transform.position - fieldPos;
				
				if(dir.magnitude < field.transform.localScale.x)
				{
					Destroy(bullet);
				}
			}
		}
	}
}
