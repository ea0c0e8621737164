using UnityEngine;

public class ReflectionHUD : AbilityHUD {
	float abilityTimer = 10f;
	float cooldownTime = 10f;

	// Use this for initialization
	void Start () {

		m_showOnScreen = true;

		GameObject mainCam = GameObject.Find("");

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected override void OnEnable() {
		Messenger<bool>.AddListener("reflection ability hud update", ToggleOnOff);
		Messenger<float, float>.AddListener("reflection ability hud time left", UpdateTimeLeft);
	}

	protected override void OnDisable() {
		Messenger<bool>.RemoveListener("reflection ability hud update", ToggleOnOff);
		Messenger<float, float>.RemoveListener("reflection ability hud time left", UpdateTimeLeft);
	}

	/// <summary>
	/// Clamps the time to the range 0 to rechargeTime so the filled part never drops below empty or
	/// grows past the full icon. For example, 12 with a recharge time of 10 is stored as 10.
	/// </summary>
	void UpdateTimeLeft(float timeLeft, float rechargeTime) {
		if (timeLeft < 0) timeLeft = 0;
		if (timeLeft > rechargeTime) timeLeft = rechargeTime;

		abilityTimer = timeLeft;
		cooldownTime = rechargeTime;
	}

	void ToggleOnOff(bool showOnScreen) {
		base.ToggleOnOff(showOnScreen);
	}

	void OnGUI() {

		if(MonoSingleton<GameManager>.instance.isGamePaused) {
			return;
		}

		// OnGUI runs several times per frame for layout and input. Drawing only in the Repaint
		// pass avoids drawing the icon more than once.
		if(Event.current.type.Equals(EventType.Repaint)) {
			if(!MonoSingleton<GameManager>.instance.IsGameLevelEnded() && MonoSingleton<GameManager>.instance.IsLevelStarted()) {
				// show with transparency when the ability is hidden
				float colorVal = 1;
				if(!m_showOnScreen) {
					colorVal = 0.2f;
				}
				Color vColor  = new Color(1,1,1,colorVal);

				// percentage time left, used to determine how much of this alpha circle should fill
				float timePercent = abilityTimer/cooldownTime;
				if(InputController.GetKeyDown(KeyCode.Q))
					vColor = new Color(1,1,1,1);
				// This is the width of the filled part. With tileSize 64, scale 0 and timePercent
				// 0.5 it is 32 pixels, and the source rect below crops the texture to that same
				// left half.
				float dist = (tileSize + scale) * timePercent;

				int windowWidth = 1024;
				int windowHeight = 768;
				
				Matrix4x4 originalMatrix = GUI.matrix;
				// Layout is written for a 1024x768 screen and scaled to the real one. On 2048x1536
				// every rect is doubled.
				Matrix4x4 scaledMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((1.0f*Screen.width)/windowWidth, (1.0f*Screen.height)/windowHeight, 1.0f));
				
				GUI.matrix = scaledMatrix;
				
				// Draws an image on the 2d scene.
				Graphics.DrawTexture( new Rect( tilePosition.x, tilePosition.y, tileSize + scale, tileSize + scale), image,
				                     new Rect( 0f, 0f, 1f, 1f ),
				                     0,  // leftBorder
				                     0,  // rightBorder
				                     0,  // topBorder
				                     0,  // bottomBorder
				                     new Color(1.0f, 1.0f, 1.0f, 0.2f)
				                     );
				
				// draw the second circle of reflection ability icon that fills up as reflection ability recharges
				Graphics.DrawTexture( new Rect( tilePosition.x, tilePosition.y, dist, tileSize + scale), image,
				                     new Rect( 0f, 0f, timePercent, 1f ),
				                     0,  // leftBorder
				                     0,  // rightBorder
				                     0,  // topBorder
				                     0,  // bottomBorder
				                     vColor
				                     );
				// Restoring the matrix keeps later OnGUI drawing unscaled.
				GUI.matrix = originalMatrix;
			}
		}
	}
}
