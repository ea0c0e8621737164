using UnityEngine;

/// <summary>
/// Update also runs in the editor, so the object faces lookAtPoint while editing.
/// </summary>
[ExecuteInEditMode]
public class test : MonoBehaviour {
    public Vector3 lookAtPoint = new Vector3();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    gameObject.transform.LookAt(lookAtPoint);
	}
}
