using UnityEngine;

/// <summary>
/// Single instance kept across scene loads.
/// </summary>
public class Game : MonoBehaviour {
	public static Game instance;

    void Awake()
    {
		// Make sure objects are not destroyed when loading from main menu to actual game scene
		DontDestroyOnLoad(gameObject);

        if ( Game.instance == null ) {
            Game.instance = this;
        } else {
			// A later copy removes its whole root object, so anything parented with it goes too.
			DestroyImmediate( gameObject.transform.root.gameObject );
		}
	
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {

	}


}
