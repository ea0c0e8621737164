/*
 * Draws a text box at the top left whose width tracks current over max health. Every frame, Update
 * clamps currHealth into 0..maxHealth and recomputes the width that OnGUI then draws.
 */
using UnityEngine;

public class HUD : MonoBehaviour {
  public int maxHealth;
  public int currHealth;
  public Vector2 screenPos = new Vector2(10, 10);
  public float healthBarLength;
  public GUISkin guiSkin;
  
  // Use this for initialization
  void Start() {
    healthBarLength = Screen.width / 2f;
    // Keeps the later division by maxHealth from dividing by zero.
    if (maxHealth < 1) {
      maxHealth = 1;
    }
  }
  
  // Update is called once per frame
  void Update() {
    AdjustCurrentHealth(0);
  }
  
  void OnGUI() {
    GUISkin oldSkin = GUI.skin;
    GUI.skin = guiSkin;
    GUI.Box(new Rect(screenPos.x, screenPos.y, healthBarLength, 20),
            currHealth + "/" + maxHealth);
    GUI.skin = oldSkin;
 }

	void OnDisable() {
		Debug.Log("HUD was removed");
	}
	
  private void AdjustCurrentHealth(int deltaHealth) {
    currHealth += deltaHealth;
    
    currHealth = Mathf.Min(maxHealth, Mathf.Max(currHealth,0));
    
    // Example: on an 800-pixel-wide screen with 50 of 100 health, the width is 400 * 0.5 = 200.
    healthBarLength = (Screen.width / 2f) * ((float)currHealth / (float)maxHealth);
  }
}
