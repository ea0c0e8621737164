/*
 * Sets this object's TextMesh to a greeting picked from the local hour, followed by the current
 * profile's user name.
 */
using UnityEngine;

public class MainMenuProfileButton : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
		System.DateTime currTime = System.DateTime.Now;
		string sGreeting = "Hello";
		
		// Checks run from the latest hour down: 20 to 23 gives Night, 17 to 19 Evening, 12 to 16
		// Afternoon, 3 to 11 Morning, and 0 to 2 keeps Hello; 14:00 gives Afternoon.
		if(currTime.Hour >= 20)
		{
			sGreeting = "Night";
		}
		
		else if(currTime.Hour >= 17)
		{
			sGreeting = "Evening";
		}
		
		else if(currTime.Hour >= 12)
		{
			sGreeting = "Afternoon";
		}
		
		else if(currTime.Hour >= 3)
		{
			sGreeting = "Morning";
		}
		
		gameObject.GetComponent<TextMesh>().text = sGreeting + ", " + MonoSingleton<ProfileManager>.instance.GetCurrentUserName() ;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
