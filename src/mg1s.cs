using UnityEngine;


/// <summary>
/// Holds no fields or logic; the empty Start and Update do nothing.
/// </summary>
public class mg1s : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
