using UnityEngine;

public class ChangeColor : MonoBehaviour {

	public Color color0 = Color.white;
	public Color color1 = new Color(1.0f, 0.5f, 0);
	public float duration = 15.0f;
	public Color lerpedColor = Color.white;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

			// Colour goes from color0 to color1 and back every 2*(duration+5) seconds, which is 40
			// at the default.
			var t = Mathf.PingPong(Time.time, duration+5) / (duration+5);
			light.color = Color.Lerp(color0, color1, t);

			var rotateAmt = Time.deltaTime * 180f;
			rotateAmt /= duration;
	
	}
	
	
	
}
