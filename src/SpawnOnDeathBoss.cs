using UnityEngine;

public class SpawnOnDeathBoss : MonoBehaviour {

	public GameObject ThingToSpawn;        //prefab that will be spawned when the object is destroyed
	public int NumberToSpawn;              //number of things to be spawned
	public Vector3 offset;                 //spacing for the spawned object

    public AudioClip sound;                //sound to play on spawn (play at the point where spawned at)
    public float volume;                   //sound volume
    public GameObject particle;            //particle to spawn

	// Use this for initialization
	void Start () {
		// A negative count from the inspector is clamped so the loop spawns nothing.
		if( NumberToSpawn < 0 ) NumberToSpawn = 0;
	}

    //BOSS ONLY: the boss spawns enemies over the boss object when it dies.
	void HealthZero () {
		if( ThingToSpawn != null) {							//if the user wants to spawn something when this object is destroyed

			Vector3 spawnPosition = transform.position;
			
			for( int i = 0; i < NumberToSpawn; i++) //spawn multiple objects
            {
                //creates a new enemy that are spawned inside a sphere around the boss.
                Instantiate(ThingToSpawn, spawnPosition + Random.insideUnitSphere * 10.0f, Quaternion.Euler(new Vector3(0, 0, 0)));

                spawnPosition = spawnPosition + offset; //offset the new object
			}
		}
		
        //sound
        if (sound != null)
            AudioSource.PlayClipAtPoint(sound, transform.position, volume);
		
        //particle
        if (particle != null)
        {
            Object newParticle = Instantiate(particle, transform.position,
                                                 Quaternion.Euler(new Vector3(0, 0, 0)));
            // The effect copy is removed after 20 seconds; sound and effect play even without
            // spawns.
            Destroy(newParticle, 20.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
