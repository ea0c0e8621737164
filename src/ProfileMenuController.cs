using UnityEngine;
using static CompoundControls;

public class ProfileMenuController : MonoBehaviour {
	
	// Use this for initialization

    public ProfileMenuController()
    {
    }

	void Start () 
	{
	   
	}



	// Update is called once per frame
	void Update () {
	
	}

    /* UNITY LIFECYCLE FUNCTIONS **********************************************/
	void OnGUI()

	{

	}

    /* MY PUBLIC MEMBER FUNCTIONS *********************************************/
    public void ReadProfilesFromXML()
	{
		// Only logs the message. No profiles are read.
		Debug.Log("Attempting to read profiles from My Documents/MireRel/SolneDor/profiles.xml. Function not implemented");
	}
}
