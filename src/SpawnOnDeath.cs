using UnityEngine;

public class SpawnOnDeath : MonoBehaviour 
{

	public GameObject ThingToSpawn;        //prefab that will be spawned when the object is destroyed
	public int NumberToSpawn;              //number of things to be spawned
	public Vector3 offset;                 //spacing for the spawned object

    public AudioClip sound;                //sound to play on spawn (play at the point where spawned at)
    public float volume;                   //sound volume
    public GameObject particle;            //particle to spawn

	// Use this for initialization
	void Start () {
		// A negative count from the inspector is clamped so the loop simply spawns nothing.
		if( NumberToSpawn < 0 ) NumberToSpawn = 0;
	}

    //Same as the spawn on death for the boss, but spawns the objects in a row without the random spread.
	void HealthZero () {
		if( ThingToSpawn != null) {							//if the user wants to spawn something when this object is destroyed

			Vector3 spawnPosition = transform.position;
			
			// Spawns are placed in a line, each one offset further from the last, e.g. offset
			// (2,0,0) with 3 spawns gives x+0, x+2, x+4.
			for( int i = 0; i < NumberToSpawn; i++) //spawn multiple objects
            {
                Instantiate(ThingToSpawn, spawnPosition, Quaternion.Euler(new Vector3(0, 0, 0)));

                spawnPosition = spawnPosition + offset; //offset the new object
			}
		}

        //sound
        if (sound != null)
            AudioSource.PlayClipAtPoint(sound, transform.position, volume);

        //particle
        if (particle != null)
        {
            // The effect copy is removed after 20 seconds; sound and effect play even when nothing
            // is spawned.
            Object newParticle = Instantiate(particle, transform.position,
                                                     Quaternion.Euler(new Vector3(0, 0, 0)));
            Destroy(newParticle, 20.0f);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
