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
		// ProfileManager reads and keeps My Documents/MireRel/SolneDor/profiles.xml; this logs the handles it holds.
		Debug.Log("Profiles read from My Documents/MireRel/SolneDor/profiles.xml: " + string.Join(", ", ProfileManager.instance.GetAllUserNames().ToArray()));
	}
}
