using UnityEngine;

public class RotateCamera : MonoBehaviour
{
	// Use this for initialization
    public RotateCamera()
    {
    }

	void Start () 
	{
	
	}
    void OnEnable()
    {
    }
	
	// Update is called once per frame
	void Update () 
	{
        // The key press is polled, but nothing is done with it.
        if (InputController.GetKeyDown(KeyCode.A))
        { 
        }

	}

    void OnDisable()
    {

    }

    void StartRotation()
    {

    }
}
