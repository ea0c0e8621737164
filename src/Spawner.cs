using UnityEngine;

/// <summary>
/// On an object tagged "Spawn". It turns on when the player first comes within triggerRange and
/// then puts a copy of its enemy into the level every spawnDelay seconds, up to maxSpawns, while
/// it stays active, sending each copy the player's position as its waypoint. OpenDoor, WallUp and
/// GlassDestory watch it by m_spawnerID and turn it off.
/// </summary>
public class Spawner : MonoBehaviour
{
	public int m_spawnerID;
	public GameObject enemy;
	public float triggerRange = 15.0f;
	public float spawnDelay = 2.0f;
	public int maxSpawns = 5;

	bool isActive;
	bool wasTriggered;
	int spawned;
	float timer;

	public void SetActive(bool active)
	{
		isActive = active;
	}

	public bool IsActive()
	{
		return isActive;
	}

	void Update()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (!wasTriggered && player != null && Vector3.Distance(player.transform.position, transform.position) < triggerRange)
		{
			wasTriggered = true;
			isActive = true;
		}

		if (!isActive || enemy == null || spawned >= maxSpawns)
		{
			return;
		}

		timer -= Time.deltaTime;
		if (timer <= 0.0f)
		{
			timer = spawnDelay;
			spawned++;
			GameObject copy = (GameObject)Instantiate(enemy, transform.position, transform.rotation);
			copy.BroadcastMessage("SetTarget", player.transform.position, SendMessageOptions.DontRequireReceiver);
		}
	}
}
