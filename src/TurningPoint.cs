using UnityEngine;

/// <summary>
/// Objects tagged TurningPoint give FollowPlayer their forward and footprint. This component only
/// stores an id.
/// </summary>
public class TurningPoint : MonoBehaviour {

	public int id;
	
	public int GetID()
	{
		return id;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
