/*
 * Turns the object slowly about its y axis by starting an iTween RotateBy every frame.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour {

	private float startMX;
	private float startMY;
	public Texture2D bg;

	private float posX;
	// Use this for initialization
	void Start () {
	
		startMX = 255;
		startMY = -1100;
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// The amount is in full turns: with fixedDeltaTime 0.02, each call adds 0.6 degrees over
		// one second.
		iTween.RotateBy(gameObject, iTween.Hash("y", Time.fixedDeltaTime*30f/360f, "easetype", iTween.EaseType.linear,
		                                        "time", 1f));
	}

	void OnGUI()
	{

		float offsetX = Screen.width/(float)bg.width/bg.width;
		float offsetY = Screen.height/(float)bg.height;
		float aspectRatio = Screen.width/(float)Screen.height;

		posX = posX + offsetX;
	}
}
